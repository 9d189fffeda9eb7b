/*
 * Tests of the ad switch, the VideoAd helper and the walkthrough screens, each starting from
 * EngineTest's reset host. The constructor starts a local HTTP listener that answers every request
 * and points the app's internet check at it. It also hooks scene loading so that loading
 * WatchVideoMenu builds a WatchVideoController wired to a VideoAdController. Helpers build
 * walkthrough cards and a walkthroughs menu under an inactive root, then activate it and run a
 * frame. The tests click or call the UI, step the host until the expected scene is active, and
 * check the log, the opened URLs, the music mute and layout values.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using JalleTra;
using JalleTra.UILogic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Ads on and off, watching a walkthrough, paging the walkthrough cards.
    /// </summary>
    public class AdsTests : EngineTest, IDisposable
    {
        private const string Prefix = GameConstants.kYouTubePrefix;
        /// <summary>
        /// Stands in for the internet: each request gets an empty response with the default status
        /// 200, so the internet check gets a reply without leaving the machine.
        /// </summary>
        private readonly HttpListener internet = new HttpListener();

        public AdsTests()
        {
            // The internet check asks a server of this test on 127.0.0.1.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            // Port 0 makes the system choose a free port; the probe is stopped once the number is
            // known so the HttpListener can bind that port.
            probe.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            internet.Prefixes.Add(url);
            internet.Start();
            // GetContext blocks until each request comes; the loop ends only on an
            // HttpListenerException, as when Dispose closes the listener.
            new Thread(() =>
            {
                try { while (true) { internet.GetContext().Response.Close(); } }
                catch (HttpListenerException) { }
            }) { IsBackground = true }.Start();
            var app = (AppSettings)SettingsSystem.ApplicationSettings.Get(typeof(AppSettings));
            app.internetCheckURL = url;
            SettingsSystem.ApplicationSettings.Set(app);

            // When WatchVideoMenu loads, its controller object is built here and kept inactive
            // while the VideoAdController is put into the private videoController field, so both
            // components start already wired.
            SceneManager.sceneLoaded += (scene, mode) =>
            {
                if (scene.name == "WatchVideoMenu")
                {
                    var go = new GameObject("WatchVideo");
                    go.SetActive(false);
                    Host.SetField(go.AddComponent<WatchVideoController>(), "videoController", go.AddComponent<VideoAdController>());
                    go.SetActive(true);
                }
            };
        }

        /// <summary>
        /// The class lists IDisposable again, so calls through that interface reach this method
        /// rather than EngineTest's; the listener is closed before the base cleanup runs.
        /// </summary>
        public new void Dispose()
        {
            internet.Close();
            base.Dispose();
        }

        private static GameManager Manager
        {
            get { return GameManager.Instance; }
        }

        /// <summary>
        /// Runs at most 300 frames with a 10 ms sleep after each, about three seconds, so other
        /// threads can work between frames; at the limit it returns quietly and the caller's
        /// assertions report the failure.
        /// </summary>
        private static void StepUntil(Func<bool> done)
        {
            for (int i = 0; i < 300 && !done(); i++)
            {
                Host.Step();
                Thread.Sleep(10);
            }
        }

        private static T Ui<T>(GameObject parent, string name) where T : Component
        {
            var go = new GameObject(name);
            go.transform.parent = parent == null ? null : parent.transform;
            return go.AddComponent<T>();
        }

        private static GameObject Card()
        {
            var card = new GameObject("Card");
            card.AddComponent<BoxCollider>();
            card.AddComponent<WalkthroughsUIClickController>();
            var ui = card.AddComponent<WalkthroughsUIController>();
            foreach (var sprite in new[] { "backgroundSprite", "levelImageSprite", "stateSprite" })
            {
                Host.SetField(ui, sprite, Ui<UISprite>(card, sprite));
            }
            Host.SetField(ui, "captionLabel", Ui<UILabel>(card, "Caption"));
            return card;
        }

        private static string Picture(GameObject card)
        {
            // Card makes its children in a fixed order, so child 1 is the levelImageSprite and
            // child 3, read in the paging test, is the caption.
            return card.transform.GetChild(1).GetComponent<UISprite>().spriteName;
        }

        /// <summary>The walkthroughs scene: its menu, three cards and the arrows.</summary>
        private static WalkthroughsMenuController WalkthroughsScene(bool secretRoom, out GameObject[] cards)
        {
            cards = new[] { Card(), Card(), Card() };
            var root = new GameObject("WalkthroughsMenu");
            // The root is inactive while the cards and arrows are wired in, so activating it
            // starts both controllers with their fields set; one Step then runs the first frame.
            root.SetActive(false);
            var prefabs = root.AddComponent<WalkthroughsPrefabsController>();
            Host.SetField(prefabs, "prefabLevelList", cards);
            prefabs.isSecretRoom = secretRoom;
            var menu = root.AddComponent<WalkthroughsMenuController>();
            menu.walkUIController = prefabs;
            menu.leftButton = new GameObject("Left");
            menu.rightButton = new GameObject("Right");
            root.SetActive(true);
            Host.Step();
            return menu;
        }

        [Fact]
        public void AdsOnAndOffLayOutTheScreensAndTheServicesGetTheSettingsKeys()
        {
            Assert.True(Manager.bIsAdsEnabled);
            Assert.Equal("interstitial-ad-unit", MoPubController.InterstitialAdUnitId);
            Assert.True(AdColony.IsVideoAvailable("adcolony-zone"));

            // The panel and the button are also built inactive and switched on once their fields
            // and children are in place; the single Step then lets every controller lay out for
            // ads.
            var panel = new GameObject("AdPanel");
            panel.SetActive(false);
            var banner = Ui<UISprite>(panel, "Banner");
            panel.AddComponent<AdPanelController>().adBanerBG = banner;
            panel.SetActive(true);
            var scaled = new GameObject("Scaled").AddComponent<UISizeWithAdController>();
            var button = new GameObject("Right");
            button.SetActive(false);
            button.AddComponent<UIWidget>();
            Ui<UISprite>(button, "Background").height = 60;
            button.AddComponent<UIChangeLocationButtonController>();
            button.SetActive(true);
            Host.Step();

            Assert.True(banner.enabled);
            Assert.Contains("MoPub banner banner-ad-unit shown at BottomCenter", Host.Log);
            Assert.Equal(98, banner.topAnchor.absolute);
            Assert.Equal(0.9f, scaled.transform.localScale.x, 3);
            Assert.Equal(50f, scaled.transform.localPosition.y, 3);
            Assert.Equal(70, button.GetComponent<UIWidget>().topAnchor.absolute);

            // Turning ads off must take effect without a Step: the banner hides, the service
            // removes it, and the anchor, scale and offset return to their ad-free values; turning
            // ads on again restores the offset at once.
            Manager.bIsAdsEnabled = false;
            Assert.False(banner.enabled);
            Assert.Contains("MoPub banner banner-ad-unit removed", Host.Log);
            Assert.Equal(-1, banner.topAnchor.absolute);
            Assert.Equal(1f, scaled.transform.localScale.x, 3);
            Assert.Equal(0f, scaled.transform.localPosition.y, 3);
            Manager.bIsAdsEnabled = true;
            Assert.Equal(50f, scaled.transform.localPosition.y, 3);
        }

        [Theory]
        [InlineData(true, "interstitial-ad-unit", "MoPub interstitial shown")]
        [InlineData(true, null, "MoPub interstitial failed")]
        [InlineData(false, "interstitial-ad-unit", null)]
        public void VideoAdCallsBackOnceWhenTheInterstitialEndsFailsOrAdsAreOff(bool adsOn, string key, string shown)
        {
            Manager.bIsAdsEnabled = adsOn;
            MoPubController.Init("banner-ad-unit", key);
            int calls = 0;
            // VideoAd is found by name in VideoAdHelper's assembly, and its static ShowAd is
            // called by reflection with the callback as the only argument.
            typeof(VideoAdHelper).Assembly.GetType("VideoAd").GetMethod("ShowAd").Invoke(null, new object[] { (Action)(() => calls++) });
            Host.Step();
            Assert.Equal(1, calls);
            // In the ads-off case shown is null, so the check expects Contains(null) to be false,
            // that is, no null entry in the log.
            Assert.Equal(shown != null, Host.Log.Contains(shown));
            Assert.False(Manager.AudioManager.MuteMusic);
            Assert.Null(GameObject.Find("VideoAD"));
        }

        [Fact]
        public void WalkthroughCardPlaysTheVideoAdOpensTheLinkAndGoesBackWithTheMusic()
        {
            Host.LoadSceneNow("WalkthroughsMenu");
            GameObject[] cards;
            WalkthroughsScene(true, out cards);
            Host.TakeLog();
            Assert.True(UICamera.Click(cards[0]));
            StepUntil(() => Host.ActiveScene == "WatchVideoMenu");

            // Card 0 of a fresh scene is level 1, so the link ends in walkthrough-level-1; the
            // card uses the AdColony video and never the MoPub interstitial.
            Assert.Contains("AdColony video shown", Host.Log);
            Assert.DoesNotContain(Host.Log, line => line.StartsWith("MoPub interstitial"));
            Assert.Equal(new[] { Prefix + "walkthrough-level-1" }, Host.OpenedUrls);
            Assert.True(Manager.AudioManager.MuteMusic);
            // Losing and regaining focus stands for coming back from the opened link; the next
            // Step is expected to reload the card's scene and unmute the music.
            Host.Focus(false);
            Host.Focus(true);
            Host.Step();
            Assert.Equal("WalkthroughsMenu", Host.ActiveScene);
            Assert.False(Manager.AudioManager.MuteMusic);
        }

        /// <summary>
        /// From the help menu of the secret room: its walkthrough is one past the last level, and an
        /// ad the service can't give falls back to the interstitial, then to the video anyway.
        /// </summary>
        [Theory]
        [InlineData(true, null, "interstitial-ad-unit", false, "MoPub interstitial shown")]
        [InlineData(true, null, null, false, "MoPub interstitial failed")]
        [InlineData(false, "adcolony-zone", "interstitial-ad-unit", true, null)]
        public void HelpMenuWatchButtonOpensTheSecretRoomsWalkthroughThroughEveryAdPath(bool adsOn, string zone, string key, bool musicMuted, string adLine)
        {
            var ads = (AdsSettings)SettingsSystem.ApplicationSettings.Get(typeof(AdsSettings));
            ads.AdColonyZoneId = zone;
            ads.MoPubIntersticialKey = key;
            SettingsSystem.ApplicationSettings.Set(ads);
            Manager.bIsAdsEnabled = adsOn;
            // Music starts muted only in the ads-off case, so the last check shows that the mute
            // state from before the video is restored rather than simply cleared.
            Manager.AudioManager.MuteMusic = musicMuted;
            Manager.IsSecretRoom = true;
            Host.LoadSceneNow("HelpMenu");
            var help = new GameObject("HelpMenu").AddComponent<HelpMenuController>();
            Host.Step();
            Host.TakeLog();

            help.OnWatchButtonClick();
            StepUntil(() => Host.ActiveScene == "WatchVideoMenu");
            Assert.Equal(24, Manager.CurrentVideoIndex);
            Assert.Equal(new[] { Prefix + "walkthrough-secret-room" }, Host.OpenedUrls);
            // FirstOrDefault gives null when no MoPub or AdColony video line was logged, which is
            // what the ads-off case expects.
            Assert.Equal(adLine, Host.Log.FirstOrDefault(line => line.StartsWith("MoPub") || line.StartsWith("AdColony video")));
            Assert.True(Manager.AudioManager.MuteMusic);

            Host.Focus(false);
            Host.Focus(true);
            Host.Step();
            Assert.Equal("HelpMenu", Host.ActiveScene);
            Assert.Equal(musicMuted, Manager.AudioManager.MuteMusic);
        }

        [Theory]
        [InlineData(0, LevelState.Level_UnKnown, "BonusMenu", TransitionMenuType.transition_Bonus)]
        [InlineData(2, LevelState.Level_UnKnown, "ItemCollectionStatus", TransitionMenuType.transition_SecretRoom)]
        [InlineData(0, LevelState.Level_Close, "WalkthroughsMenu", TransitionMenuType.transition_WatchVideo)]
        public void LockedHiddenAndClosedCardsLeadToTheBonusMenuTheItemsStatusOrNowhere(int card, LevelState state, string scene, TransitionMenuType back)
        {
            Host.LoadSceneNow("WalkthroughsMenu");
            // Only level index 22 takes the case's state, and 23 is made complete; the asserted
            // CurrentLevelIndex of 22 + card shows the cards start at index 22 here, so card 2 is
            // the secret room at 24.
            PackConfigManager.Instance.GetFullLevelList()[22].CurrentLevelState = state;
            PackConfigManager.Instance.GetFullLevelList()[23].CurrentLevelState = LevelState.Level_Complete;
            // Both values are set as markers so the end checks can tell whether the click wrote
            // them. A card that leaves records StartMenu as the way back, a closed card leaves the
            // empty string, and no case changes the -5 video index or opens a link.
            Manager.lastTransition[back] = "";
            Manager.CurrentVideoIndex = -5;
            GameObject[] cards;
            WalkthroughsScene(true, out cards);
            Assert.Equal(22 + card, cards[card].GetComponent<WalkthroughsUIClickController>().CurrentLevelIndex);

            UICamera.Click(cards[card]);
            // A fixed ten frames instead of StepUntil, since the closed-card case stays in
            // WalkthroughsMenu and gives no scene change to wait for.
            for (int i = 0; i < 10; i++)
            {
                Host.Step();
                Thread.Sleep(10);
            }
            Assert.Equal(scene, Host.ActiveScene);
            Assert.Equal(scene == "WalkthroughsMenu" ? "" : "StartMenu", Manager.lastTransition[back]);
            Assert.Equal(-5, Manager.CurrentVideoIndex);
            Assert.Empty(Host.OpenedUrls);
        }

        [Fact]
        public void WalkthroughCardsPageLikeTheLevelCardsWithTheSecretRoomAfterTheLastLevel()
        {
            GameObject[] cards;
            var menu = WalkthroughsScene(true, out cards);
            Assert.Equal(UIScrollItemState.item_Open, cards[0].GetComponent<WalkthroughsUIController>().GetItemState());
            Assert.Equal(new[] { "Level1", "Level2", "Level3" }, cards.Select(Picture));
            Assert.False(menu.leftButton.activeSelf);
            Assert.True(menu.rightButton.activeSelf);

            // Thirty clicks go past the end, and paging stops at start index 22. The third card is
            // then index 24, the secret room, still hidden, and only the left arrow shows.
            for (int i = 0; i < 30; i++)
            {
                menu.OnRightButtonClick();
            }
            Assert.Equal(22, menu.walkUIController.StartPrefabIndex);
            Assert.False(menu.rightButton.activeSelf);
            Assert.True(menu.leftButton.activeSelf);
            Assert.Equal(24, cards[2].GetComponent<WalkthroughsUIClickController>().CurrentLevelIndex);
            Assert.Equal("SecretRoom", Picture(cards[2]));
            Assert.Equal("Secret room", cards[2].transform.GetChild(3).GetComponent<UILabel>().text);
            Assert.Equal(UIScrollItemState.item_Hidden, cards[2].GetComponent<WalkthroughsUIController>().GetItemState());

            // Collecting every item opens the secret room. Paging left to start 21 shows index 23,
            // pictured Level24 since picture names count from 1, and paging right again refreshes
            // card 2 as open.
            Manager.CollectedItemsCount = Manager.MaxItemsCount;
            menu.OnLeftButtonClick();
            Assert.Equal("Level24", Picture(cards[2]));
            Assert.True(menu.rightButton.activeSelf);
            menu.OnRightButtonClick();
            Assert.Equal(UIScrollItemState.item_Open, cards[2].GetComponent<WalkthroughsUIController>().GetItemState());

            // Without the secret room the last start index is 21, one less, so the third card ends
            // on index 23, again Level24.
            var levelsOnly = WalkthroughsScene(false, out cards);
            for (int i = 0; i < 30; i++)
            {
                levelsOnly.OnRightButtonClick();
            }
            Assert.Equal(21, levelsOnly.walkUIController.StartPrefabIndex);
            Assert.False(levelsOnly.rightButton.activeSelf);
            Assert.Equal("Level24", Picture(cards[2]));
        }
    }
}
