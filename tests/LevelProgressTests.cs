using JalleTra;
using JalleTra.Math;
using JalleTra.Minigame;
using JalleTra.Minigame.WinRules.PositionRule;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class LevelProgressTests : LevelTest
    {
        private GameplayObject box, ball, tile;
        private Minigame game;
        private InventoryObject key, coin;

        /// <summary>Loads the scene "Level1" and builds the same level in it each time.</summary>
        private void LoadLevel()
        {
            Host.LoadSceneNow("Level1");
            Root = new GameObject("UI Root");
            Root.SetActive(false);
            var hall = Room("Hall", true);
            box = Obj("Box", hall);
            Ops(box, On(GameplayEvent.SimpleClick, MoveBy(box, 5), true),
                On(GameplayEvent.NotFirstClick, Act<HideAction>(a => a.ActionObject = box)));
            ball = Obj("Ball", hall);
            Ops(ball, On(GameplayEvent.SimpleClick, Act<RemoveAction>(a => a.ActionObject = ball)));
            var rule = ScriptableObject.CreateInstance<PositionRule>();
            game = Game("Game", hall, rule);
            tile = Obj("Tile", game);
            Ops(tile, On(GameplayEvent.SimpleClick, MoveBy(tile, 1)));
            rule.PositionBlocks = new[] { new PositionBlock { gameplayObject = tile, positions = new[] { new Vector2i(9, 9) } } };
            key = Item("Key");
            coin = Item("Coin");
            Ops(coin, On(GameplayEvent.FirstClick, Act<RemoveAction>(a => a.ActionObject = coin)));
            Ops(key, On(GameplayEvent.FirstClick, Act<AddObjectToInventory>(a => a.ActionObject = key)));
            Play();
        }

        [Fact]
        public void ProgressComesBackAfterTheLevelIsLoadedAgain()
        {
            LoadLevel();
            foreach (var clicked in new Component[] { box, ball, tile, coin, key })
            {
                UICamera.Click(clicked.gameObject);
            }
            Host.Step();
            var handler = new LevelSettingsHandler();
            handler.SaveMinigameData();
            handler.SaveGameplayObjectsData();
            handler.SaveInventoryData();

            LoadLevel();
            handler.LoadMinigamesData();
            handler.LoadGameplayObjectData();
            handler.LoadInventoryData();
            Host.Step();

            Assert.True(ball == null && coin == null);
            Assert.False(game == null || game.IsWin);
            Assert.Equal(new Vector2i(0, 0), tile.Position);
            Assert.Equal(new[] { key }, Inventory.Instance.AddedInventoryObjects);
            Assert.Equal(new Vector2i(5, 0), box.Position);
            UICamera.Click(box.gameObject);
            Assert.False(box.IsVisible);
            Assert.Equal(new Vector2i(5, 0), box.Position);
        }
    }
}
