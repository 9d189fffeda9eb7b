/*
 * Exercises the level-pack progress model and the scenes built on it, with every scene assembled
 * by hand from bare game objects and driven through clicks, frame steps and time advances. All the
 * progress tests read and change the one shared PackConfigManager instance, and they check what
 * lands in the user settings. The select-level tests page a row of cards and start levels. The
 * item tests run the collect action, then the sign's flight, then the counters and status screens
 * that react to it. Helpers keep objects inactive while private fields are wired, then activate
 * them.
 */
using System.Collections.Generic;
using JalleTra;
using JalleTra.UILogic;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Progress through the packs, choosing a level, collecting the special items.
    /// </summary>
    public class PacksTests : EngineTest
    {
        private static PackConfigManager Packs
        {
            get { return PackConfigManager.Instance; }
        }

        /// <summary>
        /// Reads the live entry in the flat list of all levels, so the result shows any change
        /// CompleteLevel or UnlockPack has just made.
        /// </summary>
        private static LevelState State(int fullIndex)
        {
            return Packs.GetFullLevelList()[fullIndex].CurrentLevelState;
        }

        /// <summary>
        /// Sets both the actual pack and the actual level from one flat index, because
        /// CompleteLevel needs both and logs an index error when they are unset.
        /// </summary>
        private static void Play(int fullIndex)
        {
            Packs.SetActualPackByFullIndex(fullIndex);
            Packs.SetActualIndexByFull(fullIndex);
        }

        /// <summary>
        /// Makes a bare widget on its own object to fill a controller's sprite or label field.
        /// </summary>
        private static T Ui<T>(string name) where T : UIWidget
        {
            return new GameObject(name).AddComponent<T>();
        }

        /// <summary>A level card as the select-level scene holds it.</summary>
        private static GameObject Card(float x)
        {
            var card = new GameObject("Card");
            card.transform.localPosition = new Vector3(x, 0f, 0f);
            card.AddComponent<BoxCollider>();
            card.AddComponent<LevelUIClickController>();
            var ui = card.AddComponent<LevelUIController>();
            // The card's controller draws into these four widgets, and the tests read them back to
            // check which level a card shows.
            Host.SetField(ui, "backgroundSprite", Ui<UISprite>("Background"));
            Host.SetField(ui, "levelImageSprite", Ui<UISprite>("Picture"));
            Host.SetField(ui, "stateSprite", Ui<UISprite>("State"));
            Host.SetField(ui, "captionLabel", Ui<UILabel>("Caption"));
            return card;
        }

        private static T Field<T>(object owner, string name)
        {
            // Walks from the runtime type up through its base types, because a private field
            // declared on a base class is not returned by GetField on the derived type. The loop
            // only ends on a match, so the name must be declared somewhere in the hierarchy.
            var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            for (var type = owner.GetType(); ; type = type.BaseType)
            {
                var field = type.GetField(name, flags);
                if (field != null)
                {
                    return (T)field.GetValue(owner);
                }
            }
        }

        private static string Picture(GameObject card)
        {
            // The sprite name is the level's picture: "Level1" for flat index 0.
            return Field<UISprite>(card.GetComponent<LevelUIController>(), "levelImageSprite").spriteName;
        }

        /// <summary>The select-level scene: its menu, three cards and a spare, the arrows.</summary>
        private static SelectLevelMenuController SelectLevelScene(bool animate, out GameObject[] cards)
        {
            // Three cards 250 units apart. The spare card at 500 sits just right of the row, ready
            // to slide in when the row pages.
            cards = new[] { Card(-250f), Card(0f), Card(250f) };
            var root = new GameObject("SelectLevelMenu");
            // Components added to an inactive object do not wake until it is activated, so every
            // field below is in place before the menu and prefab controllers first run.
            root.SetActive(false);
            var prefabs = root.AddComponent<SelectLevelPrefabsController>();
            // The controller gets its own copy of the array, so it can reorder its row while the
            // test's cards array keeps the original order.
            Host.SetField(prefabs, "prefabLevelList", cards.Clone());
            Host.SetField(prefabs, "additionalLevelPrefab", Card(500f));
            Host.SetField(prefabs, "useAnimation", animate);
            var menu = root.AddComponent<SelectLevelMenuController>();
            menu.levelUIController = prefabs;
            menu.leftButton = new GameObject("Left");
            menu.rightButton = new GameObject("Right");
            root.SetActive(true);
            Host.Step();
            return menu;
        }

        [Fact]
        public void CompletingLevelsOpensTheNextAndABoughtPackOpensItsFirstLevel()
        {
            // Twenty-four levels in all. Only pack 0 starts open, and only its first level is
            // playable.
            Assert.Equal(24, Packs.GetFullLevelList().Count);
            Assert.True(Packs.GetPackByIndex(0).IsPackOpen);
            Assert.False(Packs.GetPackByIndex(1).IsPackOpen);
            Assert.Equal(LevelState.Level_Open, State(0));
            Assert.Same(Packs.GetFullLevelList()[1], Packs.GetLevelByIndex(1));
            Assert.Null(Packs.GetLevelByIndex(-1));

            // Completing level 0 marks it complete and opens level 1 of the same pack.
            Play(0);
            Packs.CompleteLevel();
            Assert.Equal(LevelState.Level_Complete, State(0));
            Assert.Equal(LevelState.Level_Open, State(1));

            // The last level of pack 0 opens pack 1 only once it is bought.
            Play(7);
            // Choosing a level also saves its flat index in the user data.
            Assert.Equal(7, ((UserData)SettingsSystem.UserSettings.Get(typeof(UserData))).SavedLevelIndex);
            Packs.CompleteLevel();
            Assert.Equal(LevelState.Level_Complete, State(7));
            // Level 8 is the first of pack 1, which is still closed, so it stays unknown after its
            // predecessor is completed.
            Assert.Equal(LevelState.Level_UnKnown, State(8));
            Packs.UnlockPack(PurchaseIDType.Pack1);
            Assert.True(Packs.GetPackByIndex(1).IsPackOpen);
            Assert.Equal(LevelState.Level_Open, State(8));
            Assert.Equal(LevelState.Level_Close, State(9));
            Packs.CompleteLevel();
            // The actual level is still 7. Completing it again leaves level 8 open, so a repeated
            // completion does not push the next level any further.
            Assert.Equal(LevelState.Level_Open, State(8));

            // The progress is kept in the user settings.
            var saved = (GamePacks)SettingsSystem.UserSettings.Get(typeof(GamePacks));
            Assert.True(saved.Packs[1].IsPackOpen);
            Assert.Equal(LevelState.Level_Complete, saved.Packs[0].GetLevelByIndex(0).CurrentLevelState);
        }

        [Fact]
        public void FullIndexesFollowThePacksSizes()
        {
            // Pack 0 holds eight levels, so pack 1 starts at 8. From 15 = 12 + 3, pack 2 starts at
            // 12, which leaves pack 1 with four levels.
            Assert.Equal(8, Packs.GetFullIndex(1, 0));
            Assert.Equal(15, Packs.GetFullIndex(2, 3));
            Assert.Equal(2, Packs.GetPackIndexByFullIndex(15));
            Assert.Equal(3, Packs.GetLevelIndexByFullIndex(15));
            Assert.Same(Packs.GetPackByIndex(2), Packs.GetPackByFullIndex(15));
            Assert.Equal(7, Packs.GetFullIndexBySceneName("Level8"));
            // Past the last level everything falls back to the first pack.
            Assert.Equal(0, Packs.GetPackIndexByFullIndex(24));
            Assert.Equal(0, Packs.GetLevelIndexByFullIndex(24));
            Assert.Same(Packs.GetPackByIndex(0), Packs.GetPackByFullIndex(24));

            // Flat 13 is 12 + 1, so it is pack 2, level 1.
            Play(13);
            Assert.Equal(2, Packs.ActualPackIndex);
            Assert.Equal(1, Packs.ActualLevelIndex);
            Assert.Same(Packs.GetFullLevelList()[13], Packs.GetActualLevel());
            // Any negative level index is stored as -1, meaning no level is chosen, and then there
            // is no actual level.
            Packs.ActualLevelIndex = -5;
            Assert.Equal(-1, Packs.ActualLevelIndex);
            Assert.Null(Packs.GetActualLevel());
        }

        [Fact]
        public void CompletingNeverMovesALevelBackAndNeedsBothIndexes()
        {
            // No level has been chosen yet in this test, so completing fails with a logged message
            // instead of changing any state.
            Packs.CompleteLevel();
            Assert.Contains("Error: not correct indexes", Host.TakeLog());

            // Level 1 is completed before level 0. Completing level 0 afterwards must leave level
            // 1 complete rather than reopening it.
            Play(1);
            Packs.CompleteLevel();
            Play(0);
            Packs.CompleteLevel();
            Assert.Equal(LevelState.Level_Complete, State(1));
            Assert.Equal(LevelState.Level_Open, State(2));

            // Unlocking changes only unknown levels, and an open pack not at all.
            Packs.UnlockPack(4);
            // Levels 20 to 23 belong to pack 4, which the first unlock opened. Level 23 can be
            // completed even though 21 and 22 were never finished.
            Play(20);
            Packs.CompleteLevel();
            Play(23);
            Packs.CompleteLevel();
            // Pack 4 is already open, so this second unlock must leave every state alone.
            Packs.UnlockPack(4);
            Assert.Equal(LevelState.Level_Complete, State(20));
            Assert.Equal(LevelState.Level_Open, State(21));
            Assert.Equal(LevelState.Level_Complete, State(23));
        }

        [Fact]
        public void SelectLevelMenuPagesCardsAndStartsAnOpenLevel()
        {
            GameObject[] cards;
            var menu = SelectLevelScene(false, out cards);
            Assert.Equal(LevelState.Level_Open, State(0));
            // Level 0 is open, so its card is an open item. Level 1 is not yet reached, so its
            // card shows as closed.
            Assert.Equal(UIScrollItemState.item_Open, cards[0].GetComponent<LevelUIController>().GetItemState());
            Assert.Equal(UIScrollItemState.item_Close, cards[1].GetComponent<LevelUIController>().GetItemState());
            Assert.Equal("Level1", Picture(cards[0]));
            Assert.Equal("Level 2", Field<UILabel>(cards[1].GetComponent<LevelUIController>(), "captionLabel").text);
            // The first page has no earlier page, so only the right arrow shows.
            Assert.False(menu.leftButton.activeSelf);
            Assert.True(menu.rightButton.activeSelf);

            // Paging moves the row by one level. The first card now shows level index 1, and the
            // third card's click target becomes flat index 3.
            menu.OnRightButtonClick();
            Assert.Equal(1, menu.levelUIController.StartPrefabIndex);
            Assert.Equal("Level2", Picture(cards[0]));
            Assert.Equal(3, cards[2].GetComponent<LevelUIClickController>().CurrentLevelIndex);
            Assert.True(menu.leftButton.activeSelf);
            menu.OnLeftButtonClick();
            Assert.Equal("Level1", Picture(cards[0]));

            // Clicking an open card loads its scene and chooses its pack and level.
            Assert.True(UICamera.Click(cards[0]));
            Host.Step();
            Assert.Equal("Level1", Host.ActiveScene);
            Assert.Equal(0, Packs.ActualPackIndex);
            Assert.Equal(0, Packs.ActualLevelIndex);
        }

        [Fact]
        public void AnimatedPagingSlidesTheSpareCardIn()
        {
            GameObject[] cards;
            var menu = SelectLevelScene(true, out cards);
            // The second click comes while the first slide is still running, and it is dropped:
            // the start index moves only to 1.
            menu.OnRightButtonClick();
            menu.OnRightButtonClick();
            Assert.Equal(1, menu.levelUIController.StartPrefabIndex);
            // Half a second is enough to finish the slide. The row is then rotated, with the old
            // second card first and each card back at the -250, 0, 250 slots.
            Host.Advance(0.5f);
            Host.Step();
            var row = Field<GameObject[]>(menu.levelUIController, "prefabLevelList");
            Assert.Same(cards[1], row[0]);
            Assert.Equal(new[] { -250f, 0f, 250f }, System.Array.ConvertAll(row, c => c.transform.localPosition.x));
            // The last slot now shows level index 3, the one the page needed.
            Assert.Equal("Level4", Picture(row[2]));
            Assert.Equal(3, row[2].GetComponent<LevelUIClickController>().CurrentLevelIndex);
        }

        [Theory]
        [InlineData(10, LevelState.Level_UnKnown, "BonusMenu", TransitionMenuType.transition_Bonus, "SelectLevelMenu")]
        [InlineData(1, LevelState.Level_Hidden, "ItemCollectionStatus", TransitionMenuType.transition_SecretRoom, "SelectLevelMenu")]
        [InlineData(1, LevelState.Level_Close, "SelectLevelMenu", TransitionMenuType.transition_Bonus, "StartMenu")]
        public void OtherCardsLeadWhereTheMenusLead(int level, LevelState state, string scene, TransitionMenuType back, string backTo)
        {
            // Overriding the level's state and forcing it as the first shown level puts that card
            // in slot 0.
            Packs.GetFullLevelList()[level].CurrentLevelState = state;
            GameManager.Instance.forcedUIStartLevelIndex = level;
            // Loading the menu scene first makes it the scene the transition records as its way
            // back.
            Host.LoadSceneNow("SelectLevelMenu");
            GameObject[] cards;
            SelectLevelScene(false, out cards);
            UICamera.Click(cards[0]);
            Host.Step();
            // Unknown cards lead to the bonus menu and hidden cards to the item status screen, and
            // each records the select menu as the way back. A closed card stays in the select
            // menu, and the bonus entry there reads StartMenu.
            Assert.Equal(scene, Host.ActiveScene);
            Assert.Equal(backTo, GameManager.Instance.lastTransition[back]);
            // None of these cards chooses a level, so the actual level index stays -1.
            Assert.Equal(-1, Packs.ActualLevelIndex);
        }

        [Fact]
        public void PackItemOpensOnlyAnOpenPack()
        {
            var pack = new GameObject("Pack");
            pack.SetActive(false);
            var item = pack.AddComponent<UIPackItemController>();
            item.ribbonSprite = Ui<UISprite>("Ribbon");
            item.ribbonCloseCrossSprite = Ui<UISprite>("Cross");
            item.circleMaskSprite = Ui<UISprite>("Mask");
            pack.AddComponent<BoxCollider>();
            pack.SetActive(true);
            // Pack 1 starts closed, so the first click must leave the actual pack unset.
            item.PackIndex = 1;
            UICamera.Click(pack);
            Host.Step();
            Assert.Equal(-1, Packs.ActualPackIndex);
            // After unlocking, the same click opens the select menu on pack 1.
            Packs.UnlockPack(1);
            UICamera.Click(pack);
            Host.Step();
            Assert.Equal("SelectLevelMenu", Host.ActiveScene);
            Assert.Equal(1, Packs.ActualPackIndex);
        }
        private static int SavedCount
        {
            // The count of collected items as saved in the user data, which rises as soon as the
            // collect action runs.
            get { return ((UserData)SettingsSystem.UserSettings.Get(typeof(UserData))).CollectedItems; }
        }

        /// <summary>A special item of a level and the action that collects it.</summary>
        private static AddItemAndRemoveObject Item(string name)
        {
            // The sprite gives the item something to show, and its position is where its sign
            // starts.
            var item = new GameObject(name).AddComponent<GameplayObject>();
            item.gameObject.AddComponent<UISprite>();
            item.transform.localPosition = new Vector3(10f, 20f, 0f);
            var holder = new GameObject(name + "Action");
            // The holder stays inactive until ActionObject is set, so the action wakes up already
            // knowing its item.
            holder.SetActive(false);
            var collect = holder.AddComponent<AddItemAndRemoveObject>();
            collect.ActionObject = item;
            holder.SetActive(true);
            return collect;
        }

        [Fact]
        public void CollectingAnItemRecordsItOnceFliesItsSignAndCountsIt()
        {
            Host.LoadSceneNow("Level1");
            // The sign is built from this registered prefab, so the collect step can create it
            // without a real asset.
            Host.RegisterPrefab(GameConstants.ItemSignPrefabPath, sign => sign.AddComponent<UISprite>());
            var panel = new GameObject("Panel");
            // The sign is parented to the panel that holds the inventory-tagged object, not to the
            // inventory itself.
            new GameObject("Inventory") { tag = "Inventory" }.transform.parent = panel.transform;
            new GameObject("ItemsButton") { tag = "CollectedItemsButton" }.transform.localPosition = new Vector3(300f, 200f, 0f);
            var caption = new GameObject("ItemsCount").AddComponent<UILabel>();
            caption.gameObject.AddComponent<UIItemsCountCaptionController>();
            var bar = new GameObject("CollectedItems");
            bar.SetActive(false);
            var slots = new List<CollectedItem>();
            for (int i = 0; i < 5; i++)
            {
                slots.Add(new GameObject("Slot").AddComponent<CollectedItem>());
            }
            // Five slots, each hidden at alpha 0 until the count reaches it.
            Host.SetField(bar.AddComponent<CollectedItemsUI>(), "items", slots);
            bar.SetActive(true);
            var collect = Item("Key");
            Host.Step();
            Assert.Equal("0", caption.text);
            Assert.Equal(0f, slots[0].GetComponent<UISprite>().alpha);

            var key = collect.ActionObject;
            // The item's id is what the settings record, and it is read before the item is
            // destroyed.
            int id = key.ID.ID;
            // Collecting succeeds at once: the id is saved and the saved count goes up before any
            // animation.
            Assert.True(collect.Invoke());
            Assert.True(((ItemSettings)SettingsSystem.UserSettings.Get(typeof(ItemSettings))).Contains(id));
            Assert.Equal(1, SavedCount);
            var sign = GameObject.Find("ItemSign(Clone)");
            Assert.Same(panel.transform, sign.transform.parent);
            // One frame later the item itself is gone, but the caption still shows 0 because the
            // game count waits for the sign.
            Host.Step();
            Assert.True(key == null);
            Assert.Equal("0", caption.text);

            // After 1.1 seconds the sign has finished. Only then do the game count, the caption
            // and the first slot update.
            Host.Advance(1.1f);
            Assert.True(sign == null);
            Assert.Equal(1, GameManager.Instance.CollectedItemsCount);
            Assert.Equal("1", caption.text);
            Assert.Equal(1f, slots[0].GetComponent<UISprite>().alpha);
            Assert.Equal(0f, slots[1].GetComponent<UISprite>().alpha);

            // Back in the level, the collected item is gone at once and counts no more.
            Host.LoadSceneNow("Level1");
            collect = Item("Key");
            key = collect.ActionObject;
            Host.Step();
            Assert.True(key == null);
            Assert.Equal(1, SavedCount);
        }

        [Fact]
        public void EveryItemIsRemovedOnceAllAreCounted()
        {
            var collect = Item("Ring");
            Host.Step();
            // An item not yet collected stays in place while the count is below the maximum.
            Assert.False(collect.ActionObject == null);
            // With the count at its maximum, a reloaded level removes every item whether or not
            // its own id was recorded.
            GameManager.Instance.CollectedItemsCount = GameManager.Instance.MaxItemsCount;
            Host.LoadSceneNow("Level1");
            collect = Item("Ring");
            Host.Step();
            Assert.True(collect.ActionObject == null);
        }

        [Fact]
        public void ItemsStatusOpensTheCollectedSlots()
        {
            // Two collected items should open exactly the first two slots.
            GameManager.Instance.CollectedItemsCount = 2;
            var screen = new GameObject("ItemCollectionStatus");
            screen.SetActive(false);
            var slots = new ItemController[5];
            for (int i = 0; i < slots.Length; i++)
            {
                slots[i] = new GameObject("Slot").AddComponent<ItemController>();
                Host.SetField(slots[i], "ownItemSprite", Ui<UISprite>("Token"));
                Host.SetField(slots[i], "signItemSprite", Ui<UISprite>("Sign"));
            }
            Host.SetField(screen.AddComponent<ItemsOpeningUIController>(), "itemsMas", slots);
            var caption = screen.AddComponent<UILabel>();
            screen.AddComponent<ItemsMenuCaptionController>();
            screen.SetActive(true);
            Assert.Equal(new[] { true, true, false, false, false }, System.Array.ConvertAll(slots, s => s.GetSignItemSprite().enabled));
            // Below the maximum the caption asks the player to buy the rest.
            Assert.Equal("Buy to unlock", caption.text);

            GameManager.Instance.CollectedItemsCount = GameManager.Instance.MaxItemsCount;
            // Turning the screen off and on again makes it read the count anew, since it refreshes
            // only when activated.
            screen.SetActive(false);
            screen.SetActive(true);
            Assert.True(System.Array.TrueForAll(slots, s => s.GetSignItemSprite().enabled));
            Assert.Equal("All items collected!", caption.text);
        }
    }
}
