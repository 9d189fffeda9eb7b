using System;
using System.Collections.Generic;
using System.Linq;
using JalleTra;
using JalleTra.Math;
using JalleTra.Minigame;
using JalleTra.Minigame.WinRules.PositionRule;
using JalleTra.Minigame.WinRules.RotationRule;
using JalleTra.Minigame.WinRules.StateRule;
using UnityEngine;
using Xunit;
using Side = UIChangeLocationButtonController.ChangeLocationButtonType;

namespace Tests
{
    /// <summary>Builds a level under an inactive UI root, as a scene load does, then plays it.</summary>
    public abstract class LevelTest : EngineTest
    {
        protected GameObject Root;

        protected LevelTest()
        {
            Root = new GameObject("UI Root");
            Root.SetActive(false);
        }

        /// <summary>
        /// A null parent puts the node directly under Root, so everything stays inactive until
        /// Play.
        /// </summary>
        protected GameObject Node(string name, Component parent = null)
        {
            var go = new GameObject(name);
            go.transform.parent = parent == null ? Root.transform : parent.transform;
            return go;
        }

        /// <summary>
        /// Returns the target so calls chain, as Game does to fill two private fields in one
        /// expression.
        /// </summary>
        protected static T Set<T>(T target, string field, object value)
        {
            Host.SetField(target, field, value);
            return target;
        }

        protected GameLocation Room(string name, bool isRoot = false, params LocationOperation[] ops)
        {
            var room = Set(Node(name).AddComponent<GameLocation>(), "operationsList", ops.ToList());
            room.IsRoot = isRoot;
            return room;
        }

        protected Minigame Game(string name, Component parent, WinRule rule, params MinigameOperation[] ops)
        {
            return Set(Set(Node(name, parent).AddComponent<Minigame>(), "_minigameOperations", ops.ToList()), "_winRule", rule);
        }

        /// <summary>
        /// The sprite comes first so that NGUITools.AddWidgetCollider can size a collider to it
        /// before the GameplayObject is added.
        /// </summary>
        protected GameplayObject Obj(string name, Component parent)
        {
            var go = Node(name, parent);
            go.AddComponent<UISprite>();
            NGUITools.AddWidgetCollider(go);
            return go.AddComponent<GameplayObject>();
        }

        protected InventoryObject Item(string name)
        {
            var go = Node(name);
            go.AddComponent<UISprite>();
            NGUITools.AddWidgetCollider(go);
            return go.AddComponent<InventoryObject>();
        }

        protected static void Ops(InteractiveObject o, params GameplayOperation[] ops)
        {
            Set(o, "operationsList", ops.ToList());
        }

        /// <summary>
        /// Each action gets its own node under Root, named after its type, and set fills its fields
        /// while that node is still inactive.
        /// </summary>
        protected T Act<T>(Action<T> set = null) where T : GameplayAction
        {
            var action = Node(typeof(T).Name).AddComponent<T>();
            set?.Invoke(action);
            return action;
        }

        /// <summary>
        /// Moves along the first axis only; several tests use such moves as counters, reading
        /// Position.x to see how often an event ran.
        /// </summary>
        protected GameplayAction MoveBy(GameplayObject o, int x)
        {
            return Act<ChangeGameplayObjectPositionByAction>(a => { a.ActionObject = o; a.Position = new Vector2i(x, 0); });
        }

        /// <summary>
        /// once sets IsOnlyOnce; the tests expect such an operation to run the first time and then
        /// be dropped.
        /// </summary>
        protected static LocationOperation On(LocationEvent e, GameplayAction a, bool once = false)
        {
            return new LocationOperation { LocationEvent = e, LocationAction = a, IsOnlyOnce = once };
        }

        /// <summary>
        /// with is stored as the operation's InventoryObject; the item test passes the key here for
        /// its once-only hide.
        /// </summary>
        protected static GameplayOperation On(GameplayEvent e, GameplayAction a, bool once = false, InventoryObject with = null)
        {
            return new GameplayOperation { GameplayEvent = e, GameplayAction = a, IsOnlyOnce = once, InventoryObject = with };
        }

        /// <summary>
        /// An arrow button for the given side, built the way the ads layout test builds one: a
        /// widget with a collider and a Background sprite child.
        /// </summary>
        protected GameObject Button(Side type)
        {
            var go = Node(type.ToString());
            go.AddComponent<UIWidget>();
            NGUITools.AddWidgetCollider(go);
            Node("Background", go.transform).AddComponent<UISprite>();
            go.AddComponent<UIChangeLocationButtonController>().buttonType = type;
            return go;
        }

        /// <summary>
        /// Only a right-button transition is set, to the given room; the tests still come back with
        /// the left button.
        /// </summary>
        protected static void Transitions(Location from, GameLocation right)
        {
            var ltc = Set(from.gameObject.AddComponent<LocationTransitionController>(), "isRightButtonUsed", true);
            Set(ltc, "rightButtonTransition", right.gameObject);
        }

        protected LocationManager Play()
        {
            Root.SetActive(true);
            var manager = LocationManager.Instance;
            Host.Step();
            return manager;
        }
    }

    public class GameplayTests : LevelTest
    {
        [Fact]
        public void ButtonsMoveBetweenLocationsThatRunTheirOperations()
        {
            var hall = Room("Hall", true);
            var lamp = Obj("Lamp", hall);
            // Entering Shelf hides the lamp, once only; leaving it shows the lamp again.
            var shelf = Room("Shelf", false,
                On(LocationEvent.EnterLocation, Act<HideAction>(a => a.ActionObject = lamp), true),
                On(LocationEvent.LeaveLocation, Act<ShowAction>(a => a.ActionObject = lamp)));
            Transitions(hall, shelf);
            var left = Button(Side.LeftButton);
            var right = Button(Side.RightButton);
            var manager = Play();
            Location switched = null;
            manager.OnSwitchLocationEvent += location => switched = location;
            Assert.Same(hall, manager.rootLocation);
            Assert.True(hall.IsActive && !shelf.IsActive && right.activeSelf && !left.activeSelf);

            // Going right switches to Shelf, raises the switch event, hides the lamp and swaps
            // which arrow is shown; going left returns to Hall, where the leave operation has
            // shown the lamp.
            UICamera.Click(right);
            Assert.Same(shelf, switched);
            Assert.True(shelf.IsActive && !hall.IsActive && !lamp.IsVisible && left.activeSelf && !right.activeSelf);

            UICamera.Click(left);
            Assert.Same(hall, manager.currentLocation);
            Assert.True(hall.IsActive && !shelf.IsActive && lamp.IsVisible && right.activeSelf && !left.activeSelf);

            // The hide was dropped after its first run, so entering Shelf again leaves the lamp
            // visible.
            UICamera.Click(right);
            Assert.True(lamp.IsVisible);
        }

        [Fact]
        public void ClickRunsItsClickEventsAndDropsOnceOnlyOperations()
        {
            var hall = Room("Hall", true);
            var box = Obj("Box", hall);
            var keys = new[] { Obj("Key1", hall), Obj("Key2", hall) };
            var groups = Set(Node("Groups").AddComponent<GroupManager>(), "groups",
                new List<Group> { new Group { Name = "keys", Members = keys.ToList() } });
            // Key2 starts at (0,3) so the exchange can be seen: Key1 should end there.
            keys[1].Position = new Vector2i(0, 3);
            Ops(box, On(GameplayEvent.SimpleClick, MoveBy(box, 1), true),
                On(GameplayEvent.FirstClick, Act<HideAndDeactivateAction>(a => { a.IsGroupAction = true; a.GroupName = "keys"; a.LevelGroupManager = groups; })),
                On(GameplayEvent.FirstClick, Act<ExchangePosition>(a => { a.ActionObject1 = keys[0]; a.ActionObject2 = keys[1]; })),
                On(GameplayEvent.NotFirstClick, Act<ChangeGameplayObjectRotationByAction>(a => { a.ActionObject = box; a.RotationDegrees = 270; })));
            Play();

            // The first click moves the box to (1,0) and drops that once-only move. Its FirstClick
            // operations hide and deactivate the keys group and swap the keys. NotFirstClick does
            // not run, so the rotation stays 0.
            UICamera.Click(box.gameObject);
            Assert.Equal(new Vector2i(1, 0), box.Position);
            Assert.Equal(new Vector2i(0, 3), keys[0].Position);
            Assert.All(keys, key => Assert.False(key.IsVisible || key.IsActive));
            Assert.Equal(0, box.Rotation);
            // A hidden, deactivated key no longer takes a click, so Click returns false.
            Assert.False(UICamera.Click(keys[0].gameObject));

            // Two more clicks leave x at 1 and run NotFirstClick twice: 270 + 270 = 540 degrees,
            // read back as 180.
            UICamera.Click(box.gameObject);
            UICamera.Click(box.gameObject);
            Assert.Equal(new Vector2i(1, 0), box.Position);
            Assert.Equal(180, box.Rotation);
        }

        [Fact]
        public void ClickWithASelectedItemRunsTheItemsOperationsInstead()
        {
            var door = Obj("Door", Room("Hall", true));
            var key = Item("Key");
            var coin = Item("Coin");
            Ops(door, On(GameplayEvent.ClickWithGameplayObject, Act<HideAction>(a => a.ActionObject = door), true, key),
                On(GameplayEvent.ClickWithInventoryObject, MoveBy(door, 1)),
                On(GameplayEvent.SimpleClick, Act<ChangeGameplayObjectRotationByAction>(a => { a.ActionObject = door; a.RotationDegrees = 90; })));
            Play();
            Inventory.Instance.AddObject(coin, null);
            Inventory.Instance.AddObject(key, null);

            // Trace: with the coin selected only the general item operation runs, giving x 1. With
            // the key the once-only hide also runs, giving x 2. After the door is shown again the
            // hide is gone, giving x 3, and no click has rotated it.
            coin.IsSelected = true;
            UICamera.Click(door.gameObject);
            Assert.True(door.IsVisible);
            key.IsSelected = true;
            UICamera.Click(door.gameObject);
            Assert.False(door.IsVisible);
            door.IsVisible = true;
            UICamera.Click(door.gameObject);
            Assert.True(door.IsVisible && door.Position.x == 3 && door.Rotation == 0);
            key.IsSelected = false;
            // With no item selected the click falls back to SimpleClick and turns the door 90
            // degrees; the test expects selecting the key to have left the coin unselected.
            UICamera.Click(door.gameObject);
            Assert.Equal(90, door.Rotation);
        }

        [Fact]
        public void EnteringRunsTheActionsOnTheirObjects()
        {
            var hall = Room("Hall", true);
            var a = Obj("A", hall);
            var b = Obj("B", hall);
            var rule = ScriptableObject.CreateInstance<StateRule>();
            var game = Game("Game", Room("Attic"), rule);
            var piece = Obj("Piece", game);
            rule.StateBlocks = new[] { new StateBlock { gameplayObject = piece } };
            // The particle system on A is what HideParticle is checked against: not playing and
            // emission off.
            var smoke = a.gameObject.AddComponent<ParticleSystem>();
            b.Position = new Vector2i(4, 4);
            Set(hall, "operationsList", new GameplayAction[]
            {
                Act<ExchangePosition>(x => x.ActionObject1 = a),
                Act<ChangeGameplayObjectColorAction>(x => { x.ActionObject = a; x.Colour = Color.red; }),
                Act<HideParticle>(x => { x.ActionObject = a; x.HideImmediatly = true; }),
                Act<HideAndDeactivateAllGameplayObjectsInMinigameAction>(x => x.Minigame = game),
                Act<ChangeGameplayObjectRotationToAction>(x => { x.ActionObject = b; x.RotationDegrees = -90; }),
                Act<PlaySoundAction>(x => x.audioName = "Tap the screen"),
            }.Select(action => On(LocationEvent.EnterLocation, action)).ToList());
            // B is the hall's selected object; the exchange names only A, and the check expects A
            // and B to trade places, A to (4,4) and B to (0,0).
            hall.SelectedObject = b;
            Play();

            Assert.True(a.Position == new Vector2i(4, 4) && b.Position == new Vector2i(0, 0));
            Assert.Equal(Color.red, a.GetComponent<UIWidget>().color);
            Assert.False(smoke.isPlaying || smoke.enableEmission || piece.IsActive || piece.IsVisible);
            // The turn to -90 degrees is read back as 270.
            Assert.Equal(270, b.Rotation);
            Assert.Contains("Sound: Tap the screen", Host.TakeLog());
        }

        [Fact]
        public void PopupMinigameStartsLeavesAndClosesOnItsWin()
        {
            var hall = Room("Hall", true);
            var popup = Room("Popup");
            var rule = ScriptableObject.CreateInstance<PositionRule>();
            // One marker object per MinigameEvent, each moved by 1 when its event runs, so a
            // marker's Position.x counts that event's runs.
            var markers = Enum.GetValues(typeof(MinigameEvent)).Cast<MinigameEvent>().ToDictionary(e => e, e => Obj(e.ToString(), hall));
            var game = Game("Game", popup, rule, markers.Select(m => new MinigameOperation { MinigameEvent = m.Key, MinigameAction = MoveBy(m.Value, 1) }).ToArray());
            popup.IsPopup = game.IsPopup = true;
            game.showContentAfterWin = false;
            var tile = Obj("Tile", game);
            Ops(tile, On(GameplayEvent.SimpleClick, MoveBy(tile, 3)));
            // Each click moves the tile by 3 and the rule wants x 6, so two clicks in one session
            // win.
            rule.PositionBlocks = new[] { new PositionBlock { gameplayObject = tile, positions = new[] { new Vector2i(6, 0) } } };
            Transitions(hall, popup);
            var left = Button(Side.LeftButton);
            var right = Button(Side.RightButton);
            var manager = Play();
            Func<MinigameEvent, int> ran = e => markers[e].Position.x;

            UICamera.Click(right);
            UICamera.Click(tile.gameObject);
            // The first entry runs RunMiniGameFirstTime and RunMiniGame, two runs between them.
            Assert.Equal(2, ran(MinigameEvent.RunMiniGameFirstTime) + ran(MinigameEvent.RunMiniGame));
            UICamera.Click(left);
            Assert.Equal(1, ran(MinigameEvent.LeaveMinigame));
            Assert.False(game.IsActive);

            UICamera.Click(right);
            // Re-entering finds the tile back at x 0 and runs RunMiniGameNotFirstTime.
            Assert.True(game.IsActive && tile.Position.x == 0 && ran(MinigameEvent.RunMiniGameNotFirstTime) == 1);
            UICamera.Click(tile.gameObject);
            UICamera.Click(tile.gameObject);
            // Two clicks reach x 6: the win runs once, and the popup closes back to Hall without a
            // second LeaveMinigame.
            Assert.True(game.IsWin && ran(MinigameEvent.WinMinigame) == 1 && ran(MinigameEvent.LeaveMinigame) == 1);
            Assert.Same(hall, manager.currentLocation);
            Assert.False(popup.IsActive || game.IsActive);
        }

        [Fact]
        public void AReplayableMinigameWonByItsStartOperationsRunsThemAllAndStartsAgain()
        {
            var hall = Room("Hall", true);
            var side = Room("Side");
            var rule = ScriptableObject.CreateInstance<PositionRule>();
            var won = Obj("Won", hall);
            var after = Obj("After", hall);
            var game = Game("Game", side, rule);
            var tile = Obj("Tile", game);
            // The first RunMiniGame operation puts the tile on its winning place as the game
            // starts; the second, listed after it, counts starts on After.
            Set(game, "_minigameOperations", new List<MinigameOperation> {
                new MinigameOperation { MinigameEvent = MinigameEvent.WinMinigame, MinigameAction = MoveBy(won, 1), IsOnlyOnce = true },
                new MinigameOperation { MinigameEvent = MinigameEvent.RunMiniGame, MinigameAction = MoveBy(tile, 6) },
                new MinigameOperation { MinigameEvent = MinigameEvent.RunMiniGame, MinigameAction = MoveBy(after, 1) } });
            game.canStartAfterWin = true;
            game.workOnlyInCurrentLocation = false;
            rule.PositionBlocks = new[] { new PositionBlock { gameplayObject = tile, positions = new[] { new Vector2i(6, 0) } } };
            Transitions(hall, side);
            var left = Button(Side.LeftButton);
            var right = Button(Side.RightButton);
            Play();

            UICamera.Click(right);
            // Entering Side wins at once, and both the win move on Won and the second start
            // operation still run.
            Assert.True(game.IsWin && won.Position.x == 1 && after.Position.x == 1);
            UICamera.Click(left);
            UICamera.Click(right);
            // canStartAfterWin lets the won game start again: After reaches 2, while the once-only
            // win move leaves Won at 1.
            Assert.True(game.IsWin && won.Position.x == 1 && after.Position.x == 2);
        }

        [Fact]
        public void RotationRuleWaitsForTheAnimationToEnd()
        {
            var rule = ScriptableObject.CreateInstance<RotationRule>();
            var game = Game("Game", Room("Hall", true), rule);
            var wheel = Obj("Wheel", game);
            // The wheel already sits at its target angle of 90, so only the running animation
            // keeps the rule from reporting a win.
            wheel.Rotation = 90;
            Ops(wheel, On(GameplayEvent.SimpleClick, Act<PlayAnimationAction>(a => { a.ActionObject = wheel; a.AnimationClip = new AnimationClip { name = "Spin", length = 0.2f }; })));
            rule.RotationBlocks = new[] { new RotationBlock { gameplayObject = wheel, angles = new[] { 90 } } };
            Play();

            UICamera.Click(wheel.gameObject);
            Host.Step();
            Assert.True(wheel.AnimationIsPlaying && !game.IsWin);
            // Half a second passes the end of the 0.2 s clip, and the win is then found.
            Host.Advance(0.5f);
            Assert.True(game.IsWin);
        }

        [Fact]
        public void SequenceMinigameResetsAfterAWrongOrderAndWinsInOrder()
        {
            var rule = ScriptableObject.CreateInstance<SequenceStateRule>();
            var game = Game("Game", Room("Hall", true), rule);
            var first = Obj("First", game);
            var second = Obj("Second", game);
            Ops(first, On(GameplayEvent.SimpleClick, Act<HideAction>(a => a.ActionObject = first)));
            Ops(second, On(GameplayEvent.SimpleClick, Act<HideAction>(a => a.ActionObject = second)));
            // The rule wants First and then Second hidden, in that order.
            rule.StateBlocks = new[] { new StateBlock { gameplayObject = first, isVisible = false }, new StateBlock { gameplayObject = second, isVisible = false } };
            rule.FailGameplayObject = new GameplayObject[0];
            game.gameObject.AddComponent<SequenceMinigameAddition>();
            Play();

            // Hiding Second first breaks the order, so it is shown again; hiding First and then
            // Second wins.
            UICamera.Click(second.gameObject);
            Assert.True(second.IsVisible);
            UICamera.Click(first.gameObject);
            Assert.False(game.IsWin);
            UICamera.Click(second.gameObject);
            Assert.True(game.IsWin);
        }
    }
}
