/*
 * Checks the GameManager singleton under a fresh engine. The first test creates it, checks its
 * transition table and sound output, sets the SFX mute and turns ads off, then resets the host and
 * expects a new instance that keeps both switches and stays silent. The second follows the
 * item-count and all-collected events as the count reaches the maximum.
 */
using System;
using JalleTra;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class GameManagerTests : EngineTest
    {
        [Fact]
        public void ComesUpOnFirstUseAndKeepsTheSwitchesAcrossRuns()
        {
            var manager = GameManager.Instance;
            foreach (TransitionMenuType transition in Enum.GetValues(typeof(TransitionMenuType)))
            {
                Assert.True(manager.lastTransition.ContainsKey(transition));
            }
            manager.AudioManager.PlaySound("Tap the screen");
            Assert.Contains("Sound: Tap the screen", Host.TakeLog());

            int adChanges = 0;
            manager.OnAdChanged += () => adChanges++;
            manager.AudioManager.MuteSFX = true;
            manager.bIsAdsEnabled = false;
            // Setting ads off a second time is expected not to raise OnAdChanged again.
            manager.bIsAdsEnabled = false;
            Assert.Equal(1, adChanges);

            Host.Reset();

            Assert.NotSame(manager, GameManager.Instance);
            Assert.True(GameManager.Instance.AudioManager.MuteSFX);
            Assert.False(GameManager.Instance.bIsAdsEnabled);
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            Assert.DoesNotContain("Sound: Tap the screen", Host.TakeLog());
        }

        [Fact]
        public void TellsWhenEveryItemIsCollected()
        {
            var manager = GameManager.Instance;
            int shown = -1, collected = 0;
            manager.onItemsCountChanged += count => shown = count;
            manager.onItemsCollected += () => collected++;

            manager.CollectedItemsCount = manager.MaxItemsCount - 1;
            Assert.Equal(manager.MaxItemsCount - 1, shown);
            Assert.False(manager.IsItemCollected);
            Assert.Equal(0, collected);

            // Only reaching MaxItemsCount raises onItemsCollected; one below it only updates the
            // shown count.
            manager.CollectedItemsCount = manager.MaxItemsCount;
            Assert.True(manager.IsItemCollected);
            Assert.Equal(1, collected);
        }
    }
}
