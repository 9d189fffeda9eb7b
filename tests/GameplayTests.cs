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
    }
}
