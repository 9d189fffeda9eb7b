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

        protected GameObject Node(string name, Component parent = null)
        {
            var go = new GameObject(name);
            go.transform.parent = parent == null ? Root.transform : parent.transform;
            return go;
        }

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

        protected Minigame Game(string name, Component parent, params MinigameOperation[] ops)
        {
            return Set(Node(name, parent).AddComponent<Minigame>(), "_minigameOperations", ops.ToList());
        }

        protected GameplayObject Obj(string name, Component parent, params GameplayOperation[] ops)
        {
            var go = Node(name, parent);
            go.AddComponent<UISprite>();
            NGUITools.AddWidgetCollider(go);
            return Set(go.AddComponent<GameplayObject>(), "operationsList", ops.ToList());
        }

        protected T Act<T>(Action<T> set = null) where T : GameplayAction
        {
            var action = Node(typeof(T).Name).AddComponent<T>();
            set?.Invoke(action);
            return action;
        }

        protected static LocationOperation On(LocationEvent e, GameplayAction a, bool once = false)
        {
            return new LocationOperation { LocationEvent = e, LocationAction = a, IsOnlyOnce = once };
        }

        protected static MinigameOperation On(MinigameEvent e, GameplayAction a, bool once = false)
        {
            return new MinigameOperation { MinigameEvent = e, MinigameAction = a, IsOnlyOnce = once };
        }

        protected static GameplayOperation On(GameplayEvent e, GameplayAction a, bool once = false, InventoryObject with = null)
        {
            return new GameplayOperation { GameplayEvent = e, GameplayAction = a, IsOnlyOnce = once, InventoryObject = with };
        }

        protected UIChangeLocationButtonController Button(Side type)
        {
            var go = Node(type.ToString());
            go.AddComponent<UIWidget>();
            NGUITools.AddWidgetCollider(go);
            Node("Background", go.transform).AddComponent<UISprite>();
            var button = go.AddComponent<UIChangeLocationButtonController>();
            button.buttonType = type;
            return button;
        }

        protected static LocationTransitionController Transitions(Location from, GameLocation right)
        {
            var ltc = from.gameObject.AddComponent<LocationTransitionController>();
            Set(ltc, "isRightButtonUsed", true);
            return Set(ltc, "rightButtonTransition", right.gameObject);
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
            Assert.True(hall.IsActive && !shelf.IsActive && right.gameObject.activeSelf && !left.gameObject.activeSelf);

            UICamera.Click(right.gameObject);
            Assert.Same(shelf, switched);
            Assert.True(shelf.IsActive && !hall.IsActive && !lamp.IsVisible);
            Assert.True(left.gameObject.activeSelf && !right.gameObject.activeSelf);

            UICamera.Click(left.gameObject);
            Assert.Same(hall, manager.currentLocation);
            Assert.True(hall.IsActive && !shelf.IsActive && lamp.IsVisible);
            Assert.True(right.gameObject.activeSelf && !left.gameObject.activeSelf);

            UICamera.Click(right.gameObject);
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
            Set(box, "operationsList", new List<GameplayOperation>
            {
                On(GameplayEvent.SimpleClick, Act<ChangeGameplayObjectPositionByAction>(a => { a.ActionObject = box; a.Position = new Vector2i(1, 2); }), true),
                On(GameplayEvent.FirstClick, Act<HideAndDeactivateAction>(a => { a.IsGroupAction = true; a.GroupName = "keys"; a.LevelGroupManager = groups; })),
                On(GameplayEvent.NotFirstClick, Act<ChangeGameplayObjectRotationByAction>(a => { a.ActionObject = box; a.RotationDegrees = 270; })),
            });
            Play();

            UICamera.Click(box.gameObject);
            Assert.Equal(new Vector2i(1, 2), box.Position);
            Assert.All(keys, key => Assert.False(key.IsVisible || key.IsActive));
            Assert.Equal(0, box.Rotation);
            Assert.False(UICamera.Click(keys[0].gameObject));

            UICamera.Click(box.gameObject);
            UICamera.Click(box.gameObject);
            Assert.Equal(new Vector2i(1, 2), box.Position);
            Assert.Equal(180, box.Rotation);
        }

        [Fact]
        public void EnteringRunsTheActionsOnTheirObjects()
        {
            var hall = Room("Hall", true);
            var a = Obj("A", hall);
            var b = Obj("B", hall);
            var game = Game("Game", Room("Attic"));
            var piece = Obj("Piece", game);
            Set(game, "_winRule", ScriptableObject.CreateInstance<StateRule>());
            ((StateRule)game.WinRule).StateBlocks = new[] { new StateBlock { gameplayObject = piece } };
            var smoke = a.gameObject.AddComponent<ParticleSystem>();
            var tunnelGo = Node("Tunnel", hall);
            tunnelGo.AddComponent<UIWidget>();
            var tunnel = tunnelGo.AddComponent<TouchTonnelObject>();
            b.Position = new Vector2i(4, 4);
            Set(hall, "operationsList", new List<LocationOperation>
            {
                On(LocationEvent.EnterLocation, Act<ExchangePosition>(x => x.ActionObject1 = a)),
                On(LocationEvent.EnterLocation, Act<ChangeGameplayObjectColorAction>(x => { x.ActionObject = a; x.Colour = Color.red; })),
                On(LocationEvent.EnterLocation, Act<HideParticle>(x => { x.ActionObject = a; x.HideImmediatly = true; })),
                On(LocationEvent.EnterLocation, Act<DeactivateTouchTonnel>(x => x.ActionObject = tunnel)),
                On(LocationEvent.EnterLocation, Act<ActivateInverseCameraTouches>()),
                On(LocationEvent.EnterLocation, Act<HideAndDeactivateAllGameplayObjectsInMinigameAction>(x => x.Minigame = game)),
                On(LocationEvent.EnterLocation, Act<ChangeGameplayObjectRotationToAction>(x => { x.ActionObject = b; x.RotationDegrees = -90; })),
                On(LocationEvent.EnterLocation, Act<PlaySoundAction>(x => x.audioName = "Door")),
            });
            hall.SelectedObject = b;
            Play();

            Assert.Equal(new Vector2i(4, 4), a.Position);
            Assert.Equal(new Vector2i(0, 0), b.Position);
            Assert.Equal(Color.red, a.GetComponent<UIWidget>().color);
            Assert.False(smoke.isPlaying || smoke.enableEmission);
            Assert.False(tunnel.IsActive);
            Assert.True(UICamera.IsInverseTouchActive);
            Assert.False(piece.IsActive || piece.IsVisible);
            Assert.Equal(270, b.Rotation);
            Assert.Contains("Sound: Door", Host.TakeLog());
            UICamera.IsInverseTouchActive = false;
        }

        [Fact]
        public void PopupMinigameStartsLeavesAndClosesOnItsWin()
        {
            var hall = Room("Hall", true);
            var lamp = Obj("Lamp", hall);
            var popup = Room("Popup");
            popup.IsPopup = true;
            var game = Game("Game", popup);
            game.IsPopup = true;
            game.showContentAfterWin = false;
            var tile = Obj("Tile", game);
            Set(tile, "operationsList", new List<GameplayOperation> { On(GameplayEvent.SimpleClick,
                Act<ChangeGameplayObjectPositionByAction>(a => { a.ActionObject = tile; a.Position = new Vector2i(3, 0); })) });
            var rule = ScriptableObject.CreateInstance<PositionRule>();
            rule.PositionBlocks = new[] { new PositionBlock { gameplayObject = tile, positions = new[] { new Vector2i(6, 0) } } };
            Set(game, "_winRule", rule);
            var counts = new Dictionary<MinigameEvent, GameplayObject>();
            foreach (MinigameEvent e in Enum.GetValues(typeof(MinigameEvent)))
            {
                var marker = counts[e] = Obj(e.ToString(), hall);
                ((List<MinigameOperation>)typeof(Minigame).GetField("_minigameOperations", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(game))
                    .Add(On(e, Act<ChangeGameplayObjectPositionByAction>(a => { a.ActionObject = marker; a.Position = new Vector2i(1, 0); })));
            }
            Transitions(hall, popup);
            var left = Button(Side.LeftButton);
            var right = Button(Side.RightButton);
            var manager = Play();
            Func<MinigameEvent, int> ran = e => counts[e].Position.x;

            UICamera.Click(right.gameObject);
            UICamera.Click(tile.gameObject);
            Assert.Equal(2, ran(MinigameEvent.RunMiniGameFirstTime) + ran(MinigameEvent.RunMiniGame));
            UICamera.Click(left.gameObject);
            Assert.Equal(1, ran(MinigameEvent.LeaveMinigame));
            Assert.False(game.IsActive);

            UICamera.Click(right.gameObject);
            Assert.True(game.IsActive);
            Assert.Equal(new Vector2i(0, 0), tile.Position);
            Assert.Equal(1, ran(MinigameEvent.RunMiniGameNotFirstTime));
            UICamera.Click(tile.gameObject);
            UICamera.Click(tile.gameObject);
            Assert.True(game.IsWin);
            Assert.Equal(1, ran(MinigameEvent.WinMinigame));
            Assert.Same(hall, manager.currentLocation);
            Assert.False(popup.IsActive || game.IsActive);
            Assert.Equal(1, ran(MinigameEvent.LeaveMinigame));
        }

        [Fact]
        public void RotationRuleWaitsForTheAnimationToEnd()
        {
            var hall = Room("Hall", true);
            var game = Game("Game", hall);
            var wheel = Obj("Wheel", game);
            wheel.Rotation = 90;
            var spin = Act<PlayAnimationAction>(a => { a.ActionObject = wheel; a.AnimationClip = new AnimationClip { name = "Spin", length = 0.2f }; });
            Set(wheel, "operationsList", new List<GameplayOperation> { On(GameplayEvent.SimpleClick, spin) });
            var rule = ScriptableObject.CreateInstance<RotationRule>();
            rule.RotationBlocks = new[] { new RotationBlock { gameplayObject = wheel, angles = new[] { 90 } } };
            Set(game, "_winRule", rule);
            Play();

            UICamera.Click(wheel.gameObject);
            Host.Step();
            Assert.True(wheel.AnimationIsPlaying);
            Assert.False(game.IsWin);
            Host.Advance(0.5f);
            Assert.True(game.IsWin);
        }

        [Fact]
        public void SequenceMinigameResetsAfterAWrongOrderAndWinsInOrder()
        {
            var hall = Room("Hall", true);
            var game = Game("Game", hall);
            var first = Obj("First", game);
            var second = Obj("Second", game);
            foreach (var o in new[] { first, second })
            {
                Set(o, "operationsList", new List<GameplayOperation> { On(GameplayEvent.SimpleClick, Act<HideAction>(a => a.ActionObject = o)) });
            }
            var rule = ScriptableObject.CreateInstance<SequenceStateRule>();
            rule.StateBlocks = new[] { new StateBlock { gameplayObject = first, isVisible = false }, new StateBlock { gameplayObject = second, isVisible = false } };
            rule.FailGameplayObject = new GameplayObject[0];
            Set(game, "_winRule", rule);
            game.gameObject.AddComponent<SequenceMinigameAddition>();
            Play();

            UICamera.Click(second.gameObject);
            Assert.True(second.IsVisible);
            UICamera.Click(first.gameObject);
            Assert.False(game.IsWin);
            UICamera.Click(second.gameObject);
            Assert.True(game.IsWin);
        }
    }
}
