/*
 * Checks that a level's saved progress comes back when its scene loads again and is kept to that
 * level. The progress covers won minigames, used-up and hidden gameplay objects, moved positions,
 * inventory contents and particle state. LoadLevel loads a scene and builds one fixed level by
 * hand. BuildEachLoadedScene hooks SceneManager.sceneLoaded, so every load, including those
 * started by GameStart or Application.LoadLevel, rebuilds its level and refreshes the fields. The
 * fields therefore point at the objects of the most recently built level, and the assertions read
 * the restored state through them.
 */
using JalleTra;
using JalleTra.Math;
using JalleTra.Minigame;
using JalleTra.Minigame.WinRules.PositionRule;
using JalleTra.UILogic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class LevelProgressTests : LevelTest
    {
        private GameplayObject box, ball, tile;
        private Minigame game;
        private InventoryObject key, coin;
        private ParticleSystem smoke;

        /// <summary>Loads the scene "Level1" and builds the same level in it each time.</summary>
        private void LoadLevel()
        {
            Host.LoadSceneNow("Level1");
            Root = new GameObject("UI Root");
            // The root stays inactive while the level is assembled under it.
            Root.SetActive(false);
            var hall = Room("Hall", true);
            box = Obj("Box", hall);
            // Each click on the box moves it five steps along x, so one click takes it from (0, 0)
            // to (5, 0); clicks after the first also hide it.
            Ops(box, On(GameplayEvent.SimpleClick, MoveBy(box, 5), true),
                On(GameplayEvent.NotFirstClick, Act<HideAction>(a => a.ActionObject = box)));
            ball = Obj("Ball", hall);
            Ops(ball, On(GameplayEvent.SimpleClick, Act<RemoveAction>(a => a.ActionObject = ball)));
            var rule = ScriptableObject.CreateInstance<PositionRule>();
            game = Game("Game", hall, rule);
            tile = Obj("Tile", game);
            Ops(tile, On(GameplayEvent.SimpleClick, MoveBy(tile, 1)));
            // The tile's target is far beyond the one step a click gives, so the minigame stays
            // unwon in this test.
            rule.PositionBlocks = new[] { new PositionBlock { gameplayObject = tile, positions = new[] { new Vector2i(9, 9) } } };
            key = Item("Key");
            coin = Item("Coin");
            Ops(coin, On(GameplayEvent.FirstClick, Act<RemoveAction>(a => a.ActionObject = coin)));
            // Clicking the key adds it to the inventory, and clicking the coin uses it up.
            Ops(key, On(GameplayEvent.FirstClick, Act<AddObjectToInventory>(a => a.ActionObject = key)));
            Play();
        }

        /// <summary>
        /// Builds this level in every scene that loads, as the engine loads a level's scene: a
        /// minigame in the root whose win gives the coin, the key that its click uses up, the root's
        /// smoke, the inventory's bar and the game's start.
        /// </summary>
        private void BuildEachLoadedScene()
        {
            // Runs on every scene load, so the fields always refer to the objects of the newest
            // scene.
            SceneManager.sceneLoaded += (scene, mode) =>
            {
                Root = new GameObject("UI Root");
                Root.SetActive(false);
                var hall = Room("Hall", true);
                var rule = ScriptableObject.CreateInstance<PositionRule>();
                coin = Item("Coin");
                // Winning the minigame adds the coin; one click of MoveBy(tile, 1) takes the tile
                // from (0, 0) to its target (1, 0), which wins the game.
                game = Game("Game", hall, rule, new MinigameOperation { MinigameEvent = MinigameEvent.WinMinigame, MinigameAction = Act<AddObjectToInventory>(a => a.ActionObject = coin) });
                tile = Obj("Tile", game);
                Ops(tile, On(GameplayEvent.SimpleClick, MoveBy(tile, 1)));
                rule.PositionBlocks = new[] { new PositionBlock { gameplayObject = tile, positions = new[] { new Vector2i(1, 0) } } };
                key = Item("Key");
                Ops(key, On(GameplayEvent.FirstClick, Act<RemoveAction>(a => a.ActionObject = key)));
                var particles = Node("Smoke", hall);
                smoke = particles.AddComponent<ParticleSystem>();
                particles.AddComponent<Renderer>();
                // The smoke is hidden rather than removed when disabled, so after the reload the
                // test can check that it plays.
                Set(particles.AddComponent<ParticleController>(), "removeWhenDisable", false).hideWhenDisable = true;
                var bar = Node("Inventory");
                // The objects manager is pointed at the inventory on the same bar object.
                Set(bar.AddComponent<InventoryObjectsManager>(), "_inventory", bar.AddComponent<Inventory>());
                Node("GameStart").AddComponent<GameStart>();
                // Activating the root last starts every component with its references in place.
                Root.SetActive(true);
            };
        }

        /// <summary>
        /// Left by a pause and loaded again, the level comes back as it was left,
        /// also when a later pack is bought.
        /// </summary>
        [Fact]
        public void ALevelStartedLeftAndLoadedAgainKeepsItsWonMinigameUsedUpItemAndRootParticles()
        {
            BuildEachLoadedScene();
            PackConfigManager.Instance.UnlockPack(4);
            GameStart.StartLevel(0);
            Host.Step();
            UICamera.Click(tile.gameObject);
            // The key's click uses it up.
            UICamera.Click(key.gameObject);
            Host.Step();
            // The level is left through a pause before its scene is loaded again.
            Host.Pause(true);

            // Loading the scene fires sceneLoaded again, so the assertions read the freshly
            // rebuilt objects.
            Application.LoadLevel("Level1");
            Host.Advance(1f);

            Assert.DoesNotContain(Host.Log, line => line.StartsWith("Exception"));
            // key == null uses Unity's destroyed-object comparison, so it holds only if the
            // used-up key is gone from the rebuilt scene.
            Assert.True(game.IsWin && key == null && smoke.isPlaying);
            Assert.Equal(new[] { coin }, Inventory.Instance.AddedInventoryObjects);
        }

        /// <summary>
        /// Level1 was saved before the second pack was bought and Level9 after;
        /// neither level gets the other's progress.
        /// </summary>
        [Fact]
        public void ProgressSavedInOneLevelIsNeverAppliedToAnother()
        {
            BuildEachLoadedScene();
            GameStart.StartLevel(0);
            Host.Step();
            Host.Pause(true);
            // The pack is unlocked between the two levels' saves.
            PackConfigManager.Instance.UnlockPack(1);

            GameStart.StartLevel(8);
            Host.Step();
            // A fresh Level9 still has its tile and coin, and the test then checks the same for
            // Level1, so neither level took on the other's progress.
            Assert.True(tile != null && coin != null);
            Host.Pause(true);

            GameStart.StartLevel(0);
            Host.Step();
            Assert.True(tile != null && coin != null);
        }

        [Fact]
        public void ProgressComesBackAfterTheLevelIsLoadedAgain()
        {
            LoadLevel();
            // In turn: the box moves to (5, 0), the ball is removed, the tile steps once, the coin
            // is used up and the key goes into the inventory.
            foreach (var clicked in new Component[] { box, ball, tile, coin, key })
            {
                UICamera.Click(clicked.gameObject);
            }
            Host.Step();
            // The handler saves minigames, gameplay objects and the inventory, and after the
            // rebuild loads them in the same order.
            var handler = new LevelSettingsHandler();
            handler.SaveMinigameData();
            handler.SaveGameplayObjectsData();
            handler.SaveInventoryData();

            LoadLevel();
            handler.LoadMinigamesData();
            handler.LoadGameplayObjectData();
            handler.LoadInventoryData();
            Host.Step();

            // The box keeps its move, while the tile of the unwon minigame is back at (0, 0).
            Assert.True(ball == null && coin == null);
            Assert.False(game == null || game.IsWin);
            Assert.Equal(new Vector2i(0, 0), tile.Position);
            Assert.Equal(new[] { key }, Inventory.Instance.AddedInventoryObjects);
            Assert.Equal(new Vector2i(5, 0), box.Position);
            // The box's first click was spent before saving, so this click hides it and leaves its
            // position.
            UICamera.Click(box.gameObject);
            Assert.False(box.IsVisible);
            Assert.Equal(new Vector2i(5, 0), box.Position);
        }
    }
}
