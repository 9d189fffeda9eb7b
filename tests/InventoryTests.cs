/*
 * Drives the inventory bar through fixtures built the way a level's scene holds them. BuildLevel
 * wires an inactive Inventory object with its cell builder, objects manager and a mentor by
 * setting their serialized fields, adds any preloaded items and runs one frame, which leaves the
 * built cells in the cells array. Item, SceneObject, Action and On make the gameplay pieces whose
 * operation lists the clicks trigger. Each test clicks through UICamera, steps frames or advances
 * time, then checks item positions, cell states, sprite names and the inventory's selection. The
 * fields are set only by BuildLevel, so every test calls it before reading them.
 */
using System.Collections.Generic;
using JalleTra;
using JalleTra.UILogic;
using UnityEngine;
using Xunit;
using State = JalleTra.UILogic.UICellItemController.CellVisualState;

namespace Tests
{
    public class InventoryTests : EngineTest
    {
        /// <summary>
        /// Set by BuildLevel. The tests index cells in the order GetComponentsInChildren returns
        /// them and treat that order as the bar's slot order.
        /// </summary>
        private Inventory inventory;
        private UICellItemController[] cells;
        /// <summary>
        /// Kept so the full-inventory test can check that the mentor's message was shown and hidden
        /// again.
        /// </summary>
        private GameObject mentorWindow;
        private UILabel mentorLabel;

        /// <summary>
        /// The level's inventory as its scene holds it: the Inventory with its bar (a cell builder
        /// and the objects manager) and the mentor; the first frame builds the cells.
        /// </summary>
        private void BuildLevel(params InventoryObject[] loaded)
        {
            var bar = new GameObject("Inventory");
            // The bar stays inactive while its components are added, so Unity does not start them
            // until their serialized fields below are filled in.
            bar.SetActive(false);
            inventory = bar.AddComponent<Inventory>();
            var builder = bar.AddComponent<InventoryCellBuilder>();
            var manager = bar.AddComponent<InventoryObjectsManager>();
            var background = new GameObject("Background").AddComponent<UISprite>();
            background.height = 640;
            // The prefab the builder instantiates for each cell: a sprite whose spriteName Look
            // reads, a collider for clicks, and a UICellItemController pointed at that sprite.
            var cell = Host.RegisterPrefab("Cell", go =>
            {
                var sprite = go.AddComponent<UISprite>();
                go.AddComponent<BoxCollider>();
                Host.SetField(go.AddComponent<UICellItemController>(), "cellSprite", sprite);
            });
            // Private fields are set by name, so renaming any of these fields in the components
            // breaks the fixture.
            Host.SetField(builder, "backgroundPanel", background);
            Host.SetField(builder, "topCaption", new GameObject("Caption").AddComponent<UILabel>());
            Host.SetField(builder, "cellPrefab", cell);
            Host.SetField(manager, "_inventory", inventory);
            Host.SetField(manager, "_cellBuilder", builder);
            // Activating the bar now starts its components with every reference already in place.
            bar.SetActive(true);

            // The mentor window starts inactive; the full-inventory test expects it to be
            // activated with the localized message.
            var mentor = new GameObject("Mentor").AddComponent<MentorController>();
            mentorWindow = new GameObject("MentorWindow");
            mentorWindow.transform.parent = mentor.transform;
            mentorLabel = mentorWindow.AddComponent<UILabel>();
            mentorWindow.SetActive(false);
            Host.SetField(mentor, "mentorWindow", mentorWindow);
            Host.SetField(mentor, "mentorLabel", mentorLabel);

            // As LevelSettingsHandler.LoadInventoryData does before the bar's first frame.
            foreach (var item in loaded)
            {
                // Items go in through the singleton before any frame has run, so they are already
                // held when the bar builds its cells.
                Inventory.Instance.AddObject(item, null);
            }
            // The cells exist only after this frame, so they must be collected afterwards.
            Host.Step();
            cells = bar.GetComponentsInChildren<UICellItemController>();
        }

        /// <summary>An inventory item: a widget hidden until it is picked up.</summary>
        private static InventoryObject Item(string name, params GameplayOperation[] operations)
        {
            var go = new GameObject(name);
            // The operations list is set and the widget disabled while the object is inactive, so
            // the item's own start-up sees both once it is activated.
            go.SetActive(false);
            go.AddComponent<UIWidget>().enabled = false;
            var item = go.AddComponent<InventoryObject>();
            Host.SetField(item, "operationsList", new List<GameplayOperation>(operations));
            go.SetActive(true);
            return item;
        }

        private static GameplayObject SceneObject(string name, params GameplayOperation[] operations)
        {
            var go = new GameObject(name);
            // Placed away from the origin so the fly-in test can tell the item's start point, the
            // shelf's position, apart from the cell's.
            go.transform.position = new Vector3(300, 200, 0);
            go.AddComponent<UIWidget>();
            go.AddComponent<BoxCollider>();
            var sceneObject = go.AddComponent<GameplayObject>();
            Host.SetField(sceneObject, "operationsList", new List<GameplayOperation>(operations));
            return sceneObject;
        }

        private static T Action<T>() where T : GameplayAction
        {
            return new GameObject(typeof(T).Name).AddComponent<T>();
        }

        private static GameplayOperation On(GameplayEvent e, GameplayAction action, InventoryObject with = null)
        {
            // with names the item that an item-on-item event matches, as in the
            // ClickWithGameplayObject case; operations built here are never once-only, so the
            // full-inventory test writes its own.
            return new GameplayOperation { GameplayEvent = e, GameplayAction = action, InventoryObject = with };
        }

        private static float AnimationTime(bool inInventory)
        {
            // The durations come from the application settings: false gives the flight into the
            // bar, and true gives a move between cells, which the compaction test waits for.
            var settings = (AppSettings)SettingsSystem.ApplicationSettings.Get(typeof(AppSettings));
            return inInventory ? settings.GetAnimationInInventoryTime() : settings.GetAnimationToInventoryTime();
        }

        private static string Look(UICellItemController cell)
        {
            // The controller shows a cell's state through this sprite name, such as cell_empty,
            // cell_full or cell_selected.
            return cell.GetComponent<UISprite>().spriteName;
        }

        /// <summary>
        /// Until the cell is clicked, the first cell is locked but still looks empty, and the key
        /// is shown at the shelf's position; clicking the cell starts the flight, which ends after
        /// the to-inventory animation time with the key unselected.
        /// </summary>
        [Fact]
        public void ClickingASceneObjectFliesTheItemFromItIntoTheFirstCell()
        {
            BuildLevel();
            var key = Item("Key");
            var add = Action<AddObjectToInventory>();
            add.ActionObject = key;
            var shelf = SceneObject("Shelf", On(GameplayEvent.FirstClick, add));

            UICamera.Click(shelf.gameObject);

            Assert.Equal(new[] { key }, inventory.AddedInventoryObjects);
            Assert.True(key.IsVisible);
            Assert.Equal(shelf.transform.position, key.transform.position);
            Assert.Equal(State.cell_lock, cells[0].GetCellState());
            Assert.Equal("cell_empty", Look(cells[0]));
            // One frame after the cell is clicked, the key is between the shelf and the cell.
            UICamera.Click(cells[0].gameObject);
            Host.Step();
            Assert.NotEqual(shelf.transform.position, key.transform.position);
            Assert.NotEqual(cells[0].transform.position, key.transform.position);

            Host.Advance(AnimationTime(false));
            Assert.Equal(cells[0].transform.position, key.transform.position);
            Assert.Equal("cell_full", Look(cells[0]));
            Assert.False(key.IsSelected);
        }

        [Fact]
        public void AFullInventoryShowsTheMentorAndLeavesTheSceneObjectUntilAnItemIsUsedUp()
        {
            var held = new List<InventoryObject>();
            // Every configured cell is filled, so the next add has no free place.
            int cellsCount = ((AppSettings)SettingsSystem.ApplicationSettings.Get(typeof(AppSettings))).GetCellsInInventoryCount();
            for (int i = 0; i < cellsCount; i++)
            {
                held.Add(Item("Item" + i));
            }
            BuildLevel(held.ToArray());
            var key = Item("Key");
            var take = Action<RemoveObjectAndAddObjectToInventory>();
            take.AddObject = key;
            take.needAnimation = false;
            take.selectWhenFinish = true;
            // The operation is once-only, yet the refused click below does not spend it.
            var box = SceneObject("Box", new GameplayOperation { GameplayEvent = GameplayEvent.FirstClick, GameplayAction = take, IsOnlyOnce = true });
            take.RemoveObject = box;

            // With no free cell, the mentor shows the inventory-full text, and both the box and
            // the key stay where they were.
            UICamera.Click(box.gameObject);
            Host.Step();
            Assert.True(mentorWindow.activeSelf);
            Assert.Equal(Localization.Get("mentor_inventory_full"), mentorLabel.text);
            Assert.False(box.IsNull());
            Assert.DoesNotContain(key, inventory.AddedInventoryObjects);
            Action<HideMentor>().Invoke();
            Assert.False(mentorWindow.activeSelf);

            // An item used up by a RemoveAction frees its place: the once-only click gives the key
            // now, the box goes, the key lands at once in the freed cell and is selected.
            var use = Action<RemoveAction>();
            // held[2] sits in the third cell, so using it up frees cells[2] for the key.
            use.ActionObject = held[2];
            use.Invoke();
            Host.Step();
            UICamera.Click(box.gameObject);
            Host.Step();
            Assert.True(box.IsNull());
            Assert.False(mentorWindow.activeSelf);
            Assert.Equal(cells[2].transform.position, key.transform.position);
            Assert.Same(key, cells[2].GetObjectFromCell());
            Assert.Equal("cell_selected", Look(cells[2]));
            Assert.Same(key, inventory.SelectedObject);

            // Only then: compaction moves it up unselected.
            key.IsSelected = false;
            // Removing held[0] shifts the later items up by one, so the key moves from cells[2] to
            // cells[1].
            inventory.RemoveObject(held[0]);
            Host.Advance(0.2f);
            Assert.Same(key, cells[1].GetObjectFromCell());
            Assert.False(key.IsSelected);
        }

        [Fact]
        public void ASelectedItemIsUsedByTheNextClickInsteadOfItsClickEvents()
        {
            var key = Item("Key");
            // The coin's only operation fires when the key is used on it, and that operation
            // deselects.
            var coin = Item("Coin", On(GameplayEvent.ClickWithGameplayObject, Action<DeselectObjectInInventory>(), key));
            BuildLevel(key, coin);
            var open = Action<RemoveObjectFromInventory>();
            open.ActionObject = key;
            var selectCoin = Action<SelectObjectInInventory>();
            selectCoin.ActionObject = coin;
            // The door has a with-item operation that takes the key and a FirstClick that would
            // select the coin.
            var door = SceneObject("Door", On(GameplayEvent.ClickWithInventoryObject, open), On(GameplayEvent.FirstClick, selectCoin));

            // With nothing selected, clicking a cell selects its item.
            UICamera.Click(cells[0].gameObject);
            Assert.True(key.IsSelected);
            Assert.Same(key, inventory.SelectedObject);
            Assert.Equal("cell_selected", Look(cells[0]));

            // One selection at a time, then a second click on the selected item deselects it.
            selectCoin.Invoke();
            Assert.False(key.IsSelected);
            Assert.Equal("cell_full", Look(cells[0]));
            Assert.Equal("cell_selected", Look(cells[1]));
            UICamera.Click(cells[1].gameObject);
            Assert.False(coin.IsSelected);
            Assert.Null(inventory.SelectedObject);

            // Another item clicked with the key runs its operations for the key (here a deselect)
            // and is not selected itself.
            UICamera.Click(cells[0].gameObject);
            UICamera.Click(cells[1].gameObject);
            Assert.False(key.IsSelected);
            Assert.False(coin.IsSelected);

            // The door used with an item takes it, and its FirstClick does not run.
            UICamera.Click(cells[0].gameObject);
            // If the door's FirstClick had run, the coin would end up selected; the last assertion
            // checks that it did not.
            UICamera.Click(door.gameObject);
            Assert.DoesNotContain(key, inventory.AddedInventoryObjects);
            Assert.Null(inventory.SelectedObject);
            Assert.False(key.IsVisible);
            Assert.False(coin.IsSelected);
        }

        [Fact]
        public void TheBarShowsLoadedItemsAndCompactsItsCellsAfterARemoval()
        {
            var a = Item("A");
            var b = Item("B");
            BuildLevel(a, b);
            var c = Item("C");
            // Only C carries a MoveHelper, and it is the item that moves between cells in this
            // test.
            c.gameObject.AddComponent<MoveHelper>();
            // Added after the first frame, so it takes the next free cell, the third.
            inventory.AddObject(c, null);

            // The test expects six cells whatever the number of loaded items, with each cell sized
            // from the fixture's background panel.
            Assert.Equal(6, cells.Length);
            Assert.Equal(91, cells[0].GetComponent<UISprite>().height);
            // Cells run downward: the first sits higher than the second.
            Assert.True(cells[0].transform.position.y > cells[1].transform.position.y);
            Assert.Equal(new[] { a, b, c }, new[] { cells[0].GetObjectFromCell(), cells[1].GetObjectFromCell(), cells[2].GetObjectFromCell() });

            // Removal hides B and empties its cell at once; shortly afterwards the cell is locked
            // for the incoming C. After the in-inventory animation, C sits in cells[1] and
            // cells[2] is empty.
            inventory.RemoveObject(b);
            Assert.False(b.IsVisible);
            Assert.Equal("cell_empty", Look(cells[1]));
            Host.Advance(0.15f);
            Assert.Equal(State.cell_lock, cells[1].GetCellState());
            Host.Advance(AnimationTime(true));
            Assert.Same(c, cells[1].GetObjectFromCell());
            Assert.Equal(cells[1].transform.position, c.transform.position);
            Assert.Equal("cell_full", Look(cells[1]));
            Assert.Equal("cell_empty", Look(cells[2]));
        }

        [Fact]
        public void AnItemPutAtOnceWhileSortingIsAskedForKeepsItsCellAndTheOthersTheirs()
        {
            var a = Item("A");
            var b = Item("B");
            var x = Item("X");
            BuildLevel(a, b, x);
            // A combination asks for sorting; a removal then waits for the next add to compact.
            inventory.NeedSorting = true;
            inventory.RemoveObject(b);
            Host.Advance(0.2f);
            // With sorting requested, the removal leaves a gap, and X stays in the third cell.
            Assert.Same(x, cells[2].GetObjectFromCell());

            var n = Item("N");
            // The new item fills the gap at cells[1] instead of being appended, and X keeps both
            // its cell and its position.
            inventory.AddObject(n, null);
            Host.Advance(0.5f);
            Assert.Same(n, cells[1].GetObjectFromCell());
            Assert.Same(x, cells[2].GetObjectFromCell());
            Assert.Equal(cells[2].transform.position, x.transform.position);
        }
    }
}
