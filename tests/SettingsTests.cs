/*
 * Checks the two settings stores through their Get and Set calls. User settings start from the
 * shipped defaults, and changes survive Host.Reset because Set writes them as XML under the
 * persistent data path. Application settings ship with the game and throw for a type they hold no
 * file for.
 */
using System;
using System.IO;
using JalleTra;
using Storage;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SettingsTests : EngineTest
    {
        [Fact]
        public void UserSettingsStartFromShippedDefaultsAndSurviveARestart()
        {
            // Get returns object, so each read is cast to the requested type. A change counts only
            // once the object is passed back to Set.
            var packs = (GamePacks)SettingsSystem.UserSettings.Get(typeof(GamePacks));
            Assert.True(packs.Packs[0].IsPackOpen);
            Assert.Equal(LevelState.Level_Open, packs.Packs[0].GetLevelByIndex(0).CurrentLevelState);
            packs.Packs[0].GetLevelByIndex(1).CurrentLevelState = LevelState.Level_Open;
            SettingsSystem.UserSettings.Set(packs);

            var items = (ItemSettings)SettingsSystem.UserSettings.Get(typeof(ItemSettings));
            items.AddID(42);
            SettingsSystem.UserSettings.Set(items);

            // Everything read after the reset must come from what Set stored before it.
            Host.Reset();

            packs = (GamePacks)SettingsSystem.UserSettings.Get(typeof(GamePacks));
            Assert.Equal(LevelState.Level_Open, packs.Packs[0].GetLevelByIndex(1).CurrentLevelState);
            Assert.True(((ItemSettings)SettingsSystem.UserSettings.Get(typeof(ItemSettings))).Contains(42));
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Settings", "GamePacks.xml")));
        }

        [Fact]
        public void ApplicationSettingsShipWithTheGame()
        {
            var app = (AppSettings)SettingsSystem.ApplicationSettings.Get(typeof(AppSettings));
            var links = (WalkthroughLinks)SettingsSystem.ApplicationSettings.Get(typeof(WalkthroughLinks));
            var packs = (GamePacks)SettingsSystem.UserSettings.Get(typeof(GamePacks));

            Assert.Equal(6, app.GetCellsInInventoryCount());
            // The walkthrough links list is expected to hold one entry per level across all packs,
            // plus one.
            Assert.Equal(LevelCount(packs) + 1, links.Links.Count);
            // UserPrefs has no shipped application file, so asking the application store for it
            // throws.
            Assert.Throws<FileNotFoundException>(() => SettingsSystem.ApplicationSettings.Get(typeof(UserPrefs)));

            links.Links.Clear();
            SettingsSystem.ApplicationSettings.Set(links);
            Assert.Empty(((WalkthroughLinks)SettingsSystem.ApplicationSettings.Get(typeof(WalkthroughLinks))).Links);
        }

        /// <summary>
        /// Sums GetLevelsCount over every pack; an empty pack list gives zero.
        /// </summary>
        private static int LevelCount(GamePacks packs)
        {
            int count = 0;
            foreach (var pack in packs.Packs)
            {
                count += pack.GetLevelsCount();
            }
            return count;
        }
    }
}
