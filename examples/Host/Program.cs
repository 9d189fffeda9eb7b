using System;
using System.Globalization;
using System.IO;
using System.Linq;
using JalleTra;
using JalleTra.Minigame;
using JalleTra.Minigame.WinRules.StateRule;
using JalleTra.UILogic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Side = UIChangeLocationButtonController.ChangeLocationButtonType;

namespace Example
{
    /// <summary>
    /// The host's part of the start, which the engine does for a Unity game: it builds the level's
    /// scene when the engine loads it and plays it from typed lines.
    /// </summary>
    public static class Program
    {
        private const string Help = "Commands: look, click <object>, key <KeyCode>, wait <seconds>, pause, resume, load <scene>, quit";

        /// <summary>Saved data goes to the folder given as the first argument, else the engine's default.</summary>
        public static int Main(string[] args)
        {
            if (args.Length > 0)
            {
                Host.PersistentDataPath = args[0];
            }
            Run(Console.In, Console.Out);
            return 0;
        }

        /// <summary>Starts the game at Level1, then runs one line at a time, each followed by a frame.</summary>
        public static void Run(TextReader input, TextWriter output)
        {
            output.WriteLine("Saved data: " + Application.persistentDataPath);
            output.WriteLine(Help);
            Prefabs();
            // Subscribed before the game starts, so the scene is built before the level helper
            // restores its saved progress.
            SceneManager.sceneLoaded += (scene, mode) =>
            {
                if (scene.name == "Level1")
                {
                    BuildLevel();
                }
            };
            GameStart.StartLevel(0);
            Frame(output);

            string line;
            while ((line = input.ReadLine()) != null)
            {
                output.WriteLine("> " + line);
                string[] words = line.Trim().Split(new[] { ' ' }, 2);
                string argument = words.Length > 1 ? words[1].Trim() : "";
                switch (words[0])
                {
                    case "look":
                        string[] seen = Clickable();
                        output.WriteLine("You see: " + (seen.Length == 0 ? "nothing" : string.Join(", ", seen)));
                        break;
                    case "click":
                        if (!UICamera.Click(GameObject.Find(argument)))
                        {
                            output.WriteLine("Nothing to click named " + argument);
                        }
                        break;
                    case "key":
                        KeyCode key;
                        if (Enum.TryParse(argument, true, out key))
                        {
                            Input.PressKey(key);
                        }
                        break;
                    case "wait":
                        float seconds;
                        if (float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                        {
                            Host.Advance(seconds);
                        }
                        break;
                    case "pause":
                    case "resume":
                        Host.Pause(words[0] == "pause");
                        break;
                    case "load":
                        Application.LoadLevel(argument);
                        break;
                    case "quit":
                        Host.Quit();
                        Print(output);
                        return;
                    case "":
                        break;
                    default:
                        output.WriteLine(Help);
                        break;
                }
                Frame(output);
            }
        }

        private static void Frame(TextWriter output)
        {
            Host.Step();
            Print(output);
        }

        private static void Print(TextWriter output)
        {
            foreach (string log in Host.TakeLog())
            {
                output.WriteLine("  " + log);
            }
        }

        /// <summary>The names of the shown objects that take a click (an inventory cell is clicked through its item).</summary>
        private static string[] Clickable()
        {
            return ((Collider[])Resources.FindObjectsOfTypeAll(typeof(Collider)))
                .Where(c => c.enabled && c.gameObject.activeInHierarchy && c.GetComponent<UIWidget>().enabled && c.GetComponent<UICellItemController>() == null)
                .Select(c =>
                {
                    var item = c.GetComponent<InventoryObject>();
                    return item != null && item.IsSelected ? c.name + " (selected)" : c.name;
                }).ToArray();
        }

        // ------------------------------------------------------------ the level's scene

        /// <summary>
        /// Level1: the hall's door opens with the key; the study's panel is won by switching off its
        /// red and blue switches, which shows the drawer that holds the key. The scene is built under
        /// an inactive root, as a scene load gives its scripts their fields before Awake.
        /// </summary>
        private static void BuildLevel()
        {
            var root = new GameObject("UI Root");
            root.SetActive(false);
            Node("Camera", root).AddComponent<Camera>();

            var hall = Node("Hall", root).AddComponent<GameLocation>();
            hall.IsRoot = true;
            var study = Node("Study", root).AddComponent<GameLocation>();
            var toStudy = hall.gameObject.AddComponent<LocationTransitionController>();
            Host.SetField(toStudy, "isRightButtonUsed", true);
            Host.SetField(toStudy, "rightButtonTransition", study.gameObject);

            var bar = Node("Inventory", root);
            var key = Sprite("Key", bar).AddComponent<InventoryObject>();
            key.GetComponent<UIWidget>().enabled = false;

            var door = Obj("Door", hall);
            Ops(door, On(GameplayEvent.SimpleClick, Act<PlaySoundAction>(door, a => a.audioName = "Door is locked")),
                On(GameplayEvent.ClickWithGameplayObject, Act<RemoveObjectFromInventory>(door, a => a.ActionObject = key), key),
                On(GameplayEvent.ClickWithGameplayObject, Act<LoadLevelAction>(door, a => a.LevelName = "[Next Level]"), key));

            var drawer = Obj("Drawer", study);
            drawer.IsVisible = drawer.IsActive = false;
            Ops(drawer, On(GameplayEvent.FirstClick, Act<AddObjectToInventory>(drawer, a => a.ActionObject = key), once: true));

            var panel = Node("Panel", study.gameObject).AddComponent<Minigame>();
            var rule = ScriptableObject.CreateInstance<StateRule>();
            rule.StateBlocks = new[] { Switch("Red", panel), Switch("Blue", panel) };
            Host.SetField(panel, "_winRule", rule);
            Host.SetField(panel, "_minigameOperations", new[]
            {
                new MinigameOperation { MinigameEvent = MinigameEvent.WinMinigame, MinigameAction = Act<ShowAction>(panel, a => a.ActionObject = drawer) },
                new MinigameOperation { MinigameEvent = MinigameEvent.WinMinigame, MinigameAction = Act<ActivateInteractiveObjectAction>(panel, a => a.ActionObject = drawer) },
            }.ToList());

            InventoryBar(bar);
            ChangeLocationButton("Left", Side.LeftButton, root);
            ChangeLocationButton("Right", Side.RightButton, root);
            Menus(root);
            Node("GameStart", root).AddComponent<GameStart>();
            root.SetActive(true);
        }

        /// <summary>A switch of the panel: a click switches it off (hidden and deactivated), which the rule asks of it.</summary>
        private static StateBlock Switch(string name, Minigame panel)
        {
            var button = Obj(name, panel);
            Ops(button, On(GameplayEvent.SimpleClick, Act<HideAndDeactivateAction>(button, a => a.ActionObject = button)));
            return new StateBlock { gameplayObject = button, isActive = false, isVisible = false };
        }

        /// <summary>The inventory's bar: its cells are built from the cell prefab on the first frame.</summary>
        private static void InventoryBar(GameObject bar)
        {
            var inventory = bar.AddComponent<Inventory>();
            var builder = bar.AddComponent<InventoryCellBuilder>();
            var manager = bar.AddComponent<InventoryObjectsManager>();
            var background = Node("Background", bar).AddComponent<UISprite>();
            background.height = 640;
            Host.SetField(builder, "backgroundPanel", background);
            Host.SetField(builder, "topCaption", Node("Caption", bar).AddComponent<UILabel>());
            Host.SetField(builder, "cellPrefab", Resources.Load("UI/Cell", typeof(GameObject)));
            Host.SetField(manager, "_inventory", inventory);
            Host.SetField(manager, "_cellBuilder", builder);
        }

        private static void ChangeLocationButton(string name, Side side, GameObject root)
        {
            var button = Node(name, root);
            button.AddComponent<UIWidget>();
            NGUITools.AddWidgetCollider(button);
            Node("Background", button).AddComponent<UISprite>();
            button.AddComponent<UIChangeLocationButtonController>().buttonType = side;
        }

        /// <summary>
        /// The gameplay panel's Settings and Hint buttons open the options and help menus over the
        /// level; Back and Later close them.
        /// </summary>
        private static void Menus(GameObject root)
        {
            var panel = Node("GamePlayPanel", root).AddComponent<UIGamePlayPanelController>();
            Button("Settings", panel.gameObject, panel.OnSettingsButtonClick);
            Button("Hint", panel.gameObject, panel.OnHintButtonClick);

            var menu = Node("InGameMenu", root).AddComponent<InGameMenuController>();
            Host.SetField(menu, "backgroundPanel", Panel("MenuBackground", menu));
            menu.gameplayOptionsMenu = Panel("OptionsMenu", menu);
            var options = menu.gameplayOptionsMenu.gameObject.AddComponent<GameplayOptionsMenuController>();
            Button("Back", options.gameObject, options.OnButtonBackClick);
            Button("Music", options.gameObject, options.OnMusicButtonClick);
            menu.helpMenuPanel = Panel("HelpMenu", menu);
            var help = menu.helpMenuPanel.gameObject.AddComponent<HelpMenuController>();
            Button("Later", help.gameObject, help.OnLaterButtonClick);
        }

        private static UIPanel Panel(string name, Component menu)
        {
            var panel = Node(name, menu.gameObject);
            panel.SetActive(false);
            return panel.AddComponent<UIPanel>();
        }

        /// <summary>The prefabs the game loads: an inventory cell, the alert (the loading screen) and its blackout.</summary>
        private static void Prefabs()
        {
            Host.RegisterPrefab("UI/Cell", go =>
            {
                go.AddComponent<BoxCollider>();
                Host.SetField(go.AddComponent<UICellItemController>(), "cellSprite", go.AddComponent<UISprite>());
            });
            Host.RegisterPrefab("UI/BlackoutPanel", go => Node("Blackout", go).AddComponent<UISprite>());
            Host.RegisterPrefab(GameConstants.AlertPrefabName, go =>
            {
                var alert = go.AddComponent<AlertUIController>();
                Host.SetField(alert, "resultCaption", Node("Caption", go).AddComponent<UILabel>());
                Host.SetField(alert, "text", Node("Text", go).AddComponent<UILabel>());
                Host.SetField(alert, "titleBackground", Node("Title", go).AddComponent<UISprite>());
            });
        }

        // ------------------------------------------------------------ builders

        private static GameObject Node(string name, GameObject parent)
        {
            var go = new GameObject(name);
            go.transform.parent = parent.transform;
            return go;
        }

        /// <summary>A shown widget that takes clicks.</summary>
        private static GameObject Sprite(string name, GameObject parent)
        {
            var go = Node(name, parent);
            go.AddComponent<UISprite>();
            NGUITools.AddWidgetCollider(go);
            return go;
        }

        private static GameplayObject Obj(string name, Component location)
        {
            return Sprite(name, location.gameObject).AddComponent<GameplayObject>();
        }

        private static void Ops(InteractiveObject target, params GameplayOperation[] operations)
        {
            Host.SetField(target, "operationsList", operations.ToList());
        }

        private static T Act<T>(Component owner, Action<T> set) where T : GameplayAction
        {
            var action = owner.gameObject.AddComponent<T>();
            set(action);
            return action;
        }

        private static GameplayOperation On(GameplayEvent gameplayEvent, GameplayAction action, InventoryObject key = null, bool once = false)
        {
            return new GameplayOperation { GameplayEvent = gameplayEvent, GameplayAction = action, InventoryObject = key, IsOnlyOnce = once };
        }

        /// <summary>A button as NGUI's UIButton makes it: a click calls the handler the scene gives it.</summary>
        private static void Button(string name, GameObject parent, Action onClick)
        {
            Sprite(name, parent).AddComponent<ButtonClick>().onClick = onClick;
        }
    }

    /// <summary>What NGUI's UIButton does with its onClick handler: calls it when clicked.</summary>
    public class ButtonClick : MonoBehaviour
    {
        public Action onClick;

        private void OnClick()
        {
            onClick();
        }
    }
}
