/*
 * Builds menu scenes by hand and checks the options menus, where a finished level leads, the
 * rating prompt, leaving and re-entering a level through menu scenes, and the online rate and
 * more-games flows. Level creates the in-game menu with one inactive panel for each UIPanel field
 * found by reflection, stored in panels under the field name. Shown reports which panels are
 * active and whether the room is, and most assertions compare that string. AlertScene registers
 * the prefabs the loading alert is built from, and Alert finds the alert afterwards. The network
 * tests point the settings at a local HttpListener or at a port with no listener, then poll frames
 * with StepUntil.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using JalleTra;
using JalleTra.UILogic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>
    /// The options menus, finishing a level, the in-game menus, rate and more games.
    /// </summary>
    public class MenuTests : EngineTest
    {
        /// <summary>
        /// Filled by Level and keyed by the InGameMenuController field name; a second Level call in
        /// one test overwrites the entries.
        /// </summary>
        private readonly Dictionary<string, GameObject> panels = new Dictionary<string, GameObject>();
        /// <summary>
        /// The location made by Level; Shown reports whether it is active.
        /// </summary>
        private Location room;

        private static GameManager Manager
        {
            get { return GameManager.Instance; }
        }

        private static PackConfigManager Packs
        {
            get { return PackConfigManager.Instance; }
        }

        /// <summary>
        /// Makes fullIndex both the actual pack and the actual level. The index counts across all
        /// packs: the door test plays 0 as Level1 and finds 1 as Level2.
        /// </summary>
        private static void Play(int fullIndex)
        {
            Packs.SetActualPackByFullIndex(fullIndex);
            Packs.SetActualIndexByFull(fullIndex);
        }

        /// <summary>
        /// Components added to an object that starts inactive do not start until it is activated.
        /// </summary>
        private static GameObject Inactive(string name)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            return go;
        }

        private static T Child<T>(GameObject parent, string name = "Child") where T : Component
        {
            var go = new GameObject(name);
            go.transform.parent = parent.transform;
            return go.AddComponent<T>();
        }

        /// <summary>A menu label as the options scenes hold it, pointed at its menu.</summary>
        private static UILabel Label<T>(MonoBehaviour menu) where T : MonoBehaviour
        {
            // The label's controller gets its menu before activation, so the menu is set when the
            // controller starts.
            var go = Inactive(typeof(T).Name);
            var label = go.AddComponent<UILabel>();
            Host.SetField(go.AddComponent<T>(), "optMenuController", menu);
            go.SetActive(true);
            return label;
        }

        /// <summary>The camera, the UI root and the prefabs the loading alert needs.</summary>
        private static void AlertScene()
        {
            // The camera under a UI Root, plus the blackout panel and alert prefabs, whose alert
            // has its caption, text and title sprite set by field name.
            new GameObject("Camera", typeof(Camera)).transform.parent = new GameObject("UI Root").transform;
            Host.RegisterPrefab("UI/BlackoutPanel", root => Child<UISprite>(root));
            Host.RegisterPrefab(GameConstants.AlertPrefabName, root =>
            {
                var alert = root.AddComponent<AlertUIController>();
                Host.SetField(alert, "resultCaption", Child<UILabel>(root));
                Host.SetField(alert, "text", Child<UILabel>(root));
                Host.SetField(alert, "titleBackground", Child<UISprite>(root));
            });
        }

        /// <summary>The loading alert, shown or hidden; null before one was made.</summary>
        private static GameObject Alert()
        {
            // FindObjectsOfTypeAll also returns inactive objects, so a hidden alert is found too.
            var alerts = Resources.FindObjectsOfTypeAll(typeof(AlertUIController));
            return alerts.Length == 0 ? null : ((AlertUIController)alerts[0]).gameObject;
        }

        private static LoadLevelAction Door(string levelName)
        {
            var door = new GameObject("Door").AddComponent<LoadLevelAction>();
            door.LevelName = levelName;
            return door;
        }

        /// <summary>A level: its location, the in-game menus over their panels, the gameplay panel.</summary>
        private UIGamePlayPanelController Level()
        {
            room = new GameObject("Room").AddComponent<Location>();
            room.IsRoot = true;
            var menu = Inactive("InGameMenu").AddComponent<InGameMenuController>();
            // Every UIPanel field, public or private, gets its own inactive panel, so Shown lists
            // exactly these field names; renaming a field changes the keys the assertions use.
            foreach (var field in typeof(InGameMenuController).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (field.FieldType == typeof(UIPanel))
                {
                    panels[field.Name] = Inactive(field.Name);
                    field.SetValue(menu, panels[field.Name].AddComponent<UIPanel>());
                }
            }
            // Controllers go on the panels the tests open; both rateMenu and blackRateMenu carry a
            // RateMenuController.
            panels["helpMenuPanel"].AddComponent<HelpMenuController>();
            panels["gameplayOptionsMenu"].AddComponent<GameplayOptionsMenuController>();
            panels["howToPlayMenu"].AddComponent<HowToPlayMenuController>();
            panels["moreGamesMenu"].AddComponent<MoreGamesMenuController>();
            panels["rateMenu"].AddComponent<RateMenuController>();
            panels["blackRateMenu"].AddComponent<RateMenuController>();
            menu.gameObject.SetActive(true);
            // Its static LastRatedLevel and WasRate are what the rate tests read.
            return new GameObject("GamePlayPanel").AddComponent<UIGamePlayPanelControllerWithRate>();
        }

        private T Menu<T>(string field) where T : Component
        {
            return panels[field].GetComponent<T>();
        }

        /// <summary>Which of the level's menu panels are shown, and whether the location is.</summary>
        private string Shown()
        {
            // Active panels are listed in the order the dictionary enumerates them, followed by
            // room or no room. For example, with the help menu and its background open the result
            // is "backgroundPanel helpMenuPanel no room".
            var shown = panels.Where(pair => pair.Value.activeSelf).Select(pair => pair.Key);
            return string.Join(" ", shown.Concat(new[] { room.gameObject.activeSelf ? "room" : "no room" }));
        }

        private static void StepUntil(Func<bool> done)
        {
            // Polls at most 300 frames with 10 ms sleeps, about three seconds, so background work
            // such as a web request can finish. It returns quietly if done never turns true, and
            // the assertions that follow report the failure.
            for (int i = 0; i < 300 && !done(); i++)
            {
                Host.Step();
                Thread.Sleep(10);
            }
        }

        private static string FreeUrl()
        {
            // Binding to port 0 lets the system pick a free port, which is released at once, so
            // nothing listens at the returned URL unless Serve claims it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return "http://127.0.0.1:" + port + "/";
        }

        /// <summary>Serves the body to every request on 127.0.0.1 at a free port.</summary>
        private static HttpListener Serve(string body, out string url)
        {
            url = FreeUrl();
            var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            var bytes = Encoding.UTF8.GetBytes(body);
            // The background loop answers each request with the same body and ends when GetContext
            // throws HttpListenerException.
            Task.Run(() =>
            {
                try
                {
                    while (true)
                    {
                        var context = listener.GetContext();
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        context.Response.Close();
                    }
                }
                catch (HttpListenerException)
                {
                }
            });
            return listener;
        }

        private static void InternetAt(string url)
        {
            // The settings are read, changed and stored back, so the internet check uses this URL.
            var app = (AppSettings)SettingsSystem.ApplicationSettings.Get(typeof(AppSettings));
            app.internetCheckURL = url;
            SettingsSystem.ApplicationSettings.Set(app);
        }

        [Fact]
        public void OptionsMenusSwitchMusicAndSoundAndTheirLabelsFollow()
        {
            var options = new GameObject("OptionsMenu").AddComponent<OptionsMenuController>();
            var labels = new[] { Label<OptionsMenuMusicLabelController>(options), Label<OptionsMenuSoundLabelController>(options) };
            // The first frame lets the labels read the current state, with both on.
            Host.Step();
            Assert.Equal("Music: on Sound: on", labels[0].text + " " + labels[1].text);
            Assert.Contains("Sound: Music plays looping", Host.TakeLog());
            options.OnMuteMusicButtonClick();
            // The exact match shows that TakeLog left only the messages logged since it was last
            // called.
            Assert.Equal(new[] { "Sound: Tap the screen", "Sound: Music muted" }, Host.TakeLog());
            options.OnMuteSFXButtonClick();
            Assert.True(Manager.AudioManager.MuteMusic && Manager.AudioManager.MuteSFX);
            Assert.Equal("Music: off Sound: off", labels[0].text + " " + labels[1].text);

            // These labels start from the muted state the first menu left behind.
            var gameplay = new GameObject("GameplayOptionsMenu").AddComponent<GameplayOptionsMenuController>();
            labels = new[] { Label<GameplayMusicLabelController>(gameplay), Label<GameplaySoundLabelController>(gameplay) };
            Host.Step();
            Assert.Equal("Music: off Sound: off", labels[0].text + " " + labels[1].text);
            gameplay.OnMusicButtonClick();
            Assert.Contains("Sound: Music unmuted", Host.Log);
            gameplay.OnSoundButtonClick();
            Assert.False(Manager.AudioManager.MuteMusic || Manager.AudioManager.MuteSFX);
            Assert.Equal("Music: on Sound: on", labels[0].text + " " + labels[1].text);
        }

        [Fact]
        public void WinningALevelOpensAndLoadsTheNextBehindTheLoadingAlert()
        {
            AlertScene();
            Play(0);
            var door = Door("[Next Level]");

            // Invoke returns true for the next-level door.
            Assert.True(door.Invoke());

            Assert.Contains("MoPub interstitial shown", Host.Log);
            // Finishing index 0 marks it complete and opens index 1; the alert shows Loading...,
            // and the next frame loads Level2 with index 1 actual.
            Assert.Equal(LevelState.Level_Complete, Packs.GetFullLevelList()[0].CurrentLevelState);
            Assert.Equal(LevelState.Level_Open, Packs.GetFullLevelList()[1].CurrentLevelState);
            Assert.Contains(Alert().GetComponentsInChildren<UILabel>(), label => label.text == "Loading...");
            Host.Step();
            Assert.Equal("Level2", Host.ActiveScene);
            Assert.Equal(1, Packs.ActualLevelIndex);

            // A door of Level2 that names a level makes it the actual one.
            AlertScene();
            Door("Level1").Invoke();
            Host.Step();
            Assert.Equal("Level1", Host.ActiveScene);
            Assert.Equal(0, Packs.ActualLevelIndex);
        }

        [Theory]
        [InlineData("[Next Level]", 7, "lockNextLevelMenu no room")]
        [InlineData("[Next Level]", 23, "winGameMenu no room")]
        [InlineData("[Win all Game]", 2, "winGameMenu no room")]
        [InlineData("Level9", 2, "lockNextLevelMenu no room")]
        [InlineData("Level5", 2, "StartMenu")]
        public void AFinishedLevelLeadsToTheLockTheWinOrTheStart(string levelName, int played, string expected)
        {
            AlertScene();
            Level();
            Play(played);
            var door = Door(levelName);

            door.Invoke();
            // The alert already exists for these outcomes but is hidden.
            Assert.False(Alert().activeSelf);
            Host.Step();

            Assert.Equal(expected, expected == "StartMenu" ? Host.ActiveScene : Shown());
        }

        [Fact]
        public void ARatingIsAskedBeforeTheNextLevelLoadsOnlyUntilTheLevelWasRated()
        {
            AlertScene();
            Level();
            Play(3);
            Host.Step();
            // Playing index 3 makes the manager ask for a rating.
            Assert.True(Manager.NeedRate);
            var door = Door("[Next Level]");

            // The door opens the black rate menu instead of loading, records 3 as the last rated
            // level, and no alert exists yet.
            door.Invoke();
            Assert.Equal("backgroundPanel blackRateMenu no room", Shown());
            Assert.Equal(3, UIGamePlayPanelControllerWithRate.LastRatedLevel);
            Assert.Null(Alert());

            // Escape closes the rating and the load goes ahead behind the alert, reaching Level5,
            // the scene for index 4.
            Input.PressKey(KeyCode.Escape);
            Host.Step();
            Assert.Equal("room", Shown());
            Assert.True(Alert().activeSelf);
            Host.Step();
            Assert.Equal("Level5", Host.ActiveScene);

            // Coming back to the same level, the manager no longer asks.
            Level();
            Play(3);
            Host.Step();
            Assert.False(Manager.NeedRate);
        }

        private static GameplayObject Box()
        {
            // The re-entry test's scene holds a single GameplayObject.
            return Object.FindObjectOfType<GameplayObject>();
        }

        /// <summary>
        /// Without a menu controller the menus are scenes of their own; the level is left for them
        /// and entered again.
        /// </summary>
        [Fact]
        public void ALevelLeftForTheMenuScenesOrPausedIsRestoredWhenEnteredAgainUntilItIsWon()
        {
            var menus = new Dictionary<string, Type>
            {
                { "GameplayOptionsMenu", typeof(GameplayOptionsMenuController) }, { "HowToPlayMenu", typeof(HowToPlayMenuController) }
            };
            var visited = new List<string>();
            // Menu scenes get just their controller. Every other scene gets a room with one
            // GameplayObject and one InventoryObject, each with a collider and a widget, plus a
            // gameplay panel.
            SceneManager.sceneLoaded += (scene, mode) =>
            {
                visited.Add(scene.name);
                if (menus.ContainsKey(scene.name))
                {
                    new GameObject(scene.name, menus[scene.name]);
                    return;
                }
                var room = new GameObject("Room");
                foreach (var type in new[] { typeof(GameplayObject), typeof(InventoryObject) })
                {
                    Child<BoxCollider>(room, type.Name).gameObject.AddComponent<UIWidget>().gameObject.AddComponent(type);
                }
                new GameObject("GamePlayPanel").AddComponent<UIGamePlayPanelController>();
            };
            Play(0);
            Application.LoadLevel("Level1");
            Host.Step();
            // The state that must come back: the box hidden and the item held in the inventory.
            Box().HideObject();
            Inventory.Instance.AddObject(Object.FindObjectOfType<InventoryObject>(), null);

            Object.FindObjectOfType<UIGamePlayPanelController>().OnSettingsButtonClick();
            Host.Step();
            Object.FindObjectOfType<GameplayOptionsMenuController>().OnHowToPlayButtonClick();
            // Two rounds of Escape lead back from how-to-play to the options and from the options
            // to the level.
            for (int i = 0; i < 2; i++)
            {
                Host.Step();
                Input.PressKey(KeyCode.Escape);
                Host.Step();
            }
            Host.Step();
            Assert.Equal(new[] { "Level1", "GameplayOptionsMenu", "HowToPlayMenu", "GameplayOptionsMenu", "Level1" }, visited);
            Assert.False(Box().IsVisible);
            Assert.Single(Inventory.Instance.AddedInventoryObjects);

            // After a pause, the reload restores the box's shown state as well.
            Box().ShowObject();
            Host.Pause(true);
            Application.LoadLevel("Level1");
            Host.Step();
            Assert.True(Box().IsVisible);

            // Once the level is won, loading Level2 gives a visible box and an empty inventory.
            Manager.LevelHelper.WinLevel();
            Play(1);
            Application.LoadLevel("Level2");
            Host.Step();
            Assert.True(Box() != null && Box().IsVisible);
            Assert.Empty(Inventory.Instance.AddedInventoryObjects);
        }

        [Fact]
        public void TheGameplayPanelOpensTheMenusOverTheLevelAndTheirButtonsGoBack()
        {
            var panel = Level();
            Host.Step();

            // Each menu opens over backgroundPanel and hides the room; Escape or a back button
            // returns to the room or to the menu that opened it.
            panel.OnHintButtonClick();
            Assert.Equal("backgroundPanel helpMenuPanel no room", Shown());
            Input.PressKey(KeyCode.Escape);
            Host.Step();
            Assert.Equal("room", Shown());

            var options = Menu<GameplayOptionsMenuController>("gameplayOptionsMenu");
            var moreGames = Menu<MoreGamesMenuController>("moreGamesMenu");
            panel.OnSettingsButtonClick();
            options.OnHowToPlayButtonClick();
            Assert.Equal("backgroundPanel howToPlayMenu no room", Shown());
            Menu<HowToPlayMenuController>("howToPlayMenu").OnBackButtonClick();
            options.OnMoreGamesButtonClick();
            moreGames.OnRateButtonClick();
            Assert.Equal("backgroundPanel rateMenu no room", Shown());
            Menu<RateMenuController>("rateMenu").OnSkipButtonClick();
            moreGames.OnBackButtonClick();
            Assert.Equal("backgroundPanel gameplayOptionsMenu no room", Shown());
            Input.PressKey(KeyCode.Escape);
            Host.Step();
            Assert.Equal("room", Shown());

            panel.OnMoreGamesButtonClick();
            Assert.Equal("backgroundPanel moreGamesMenu no room", Shown());
            moreGames.OnBackButtonClick();
            // The item button opens scarabsStatus, and the test closes it through CloseItemsMenu.
            panel.OnItemButtonClick();
            Assert.Equal("backgroundPanel scarabsStatus no room", Shown());
            Manager.GameMenuController.CloseItemsMenu();
            Assert.Equal("room", Shown());
        }

        [Fact]
        public void RateOpensTheStorePageWhenOnlineAndIsRemembered()
        {
            var rate = new GameObject("RateMenu").AddComponent<RateMenuController>();
            // A free port with no listener makes the internet check fail, so no page opens and
            // WasRate stays false.
            InternetAt(FreeUrl());
            rate.OnRateButtonClick();
            StepUntil(() => Host.Log.Exists(line => line.StartsWith("Internet is not available")));
            Assert.Empty(Host.OpenedUrls);
            Assert.False(UIGamePlayPanelControllerWithRate.WasRate);

            string url;
            // A local server answering with an empty body counts as online: the store page opens
            // and WasRate is set.
            using (Serve("", out url))
            {
                InternetAt(url);
                rate.OnRateButtonClick();
                StepUntil(() => Host.OpenedUrls.Count > 0);
            }
            Assert.Equal(new[] { "market://details?id=com.escape.game" }, Host.OpenedUrls);
            Assert.True(UIGamePlayPanelControllerWithRate.WasRate);
        }

        [Fact]
        public void MoreGamesDownloadOpensThePromotedGameOfTheFeed()
        {
            string url;
            // The feed lists two promotions; the loader is set to the second feature, so the
            // download button opens that promotion's URL.
            using (Serve("<promotions><promotion feature=\"MoreGamesFirstFeature\" url=\"market://first\"/>" +
                "<promotion feature=\"MoreGamesSecondFeature\" url=\"market://second\"/></promotions>", out url))
            {
                SettingsSystem.ApplicationSettings.Set(new CustomPromotionSettings { XmlURL = url + "promotion.xml" });
                var loader = new GameObject("MoreGamesMenu").AddComponent<LoadCustomPromo>();
                loader.featureType = CustomPromotion.FeatureType.MoreGamesSecondFeature;
                var menu = loader.gameObject.AddComponent<MoreGamesMenuController>();
                Host.SetField(menu, "moreGamesLoader", loader);

                Host.Step();
                // The test polls until the WWWLoading object is gone and takes that as the feed
                // having loaded.
                StepUntil(() => GameObject.Find("WWWLoading") == null);
                menu.OnDownloadButtonClick();
            }
            Assert.Equal(new[] { "market://second" }, Host.OpenedUrls);
        }
    }
}
