/*
 * Exercises purchases, restores, alerts and the bonus and secret-room menus against the Unibiller
 * class, where AnswerNextPurchase queues the next answer for a product id. The constructor runs
 * before each test. It wipes Unibiller's static state and the blackout counter, starts a raw TCP
 * server that answers every request with 204, points the internet check at it and registers the
 * alert and blackout prefabs. Menus are built inactive, wired through public fields and
 * Host.SetField, then activated. Settle steps frames until a purchase or restore has left the
 * loading alert, and Internet(false) points the check at a closed port.
 */
using System;
using System.Collections;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using JalleTra;
using JalleTra.UILogic;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Buying, restoring, the alerts and the store screens.
    /// </summary>
    public class StoreTests : EngineTest, IDisposable
    {
        /// <summary>
        /// Background HTTP endpoint for the internet check; stopping it in Dispose ends Serve.
        /// </summary>
        private readonly TcpListener server;
        /// <summary>
        /// The alert that every menu in a test is wired to, and the one Settle watches.
        /// </summary>
        private readonly AlertUIController alert;
        /// <summary>
        /// Pack cards 1 to 4 at indices 0 to 3, filled by BuildBonusMenu.
        /// </summary>
        private readonly PackUIController[] packs = new PackUIController[4];
        private AllInPackageUIController allIn;
        private UILabel adLabel;
        private BonusMenuController bonus;

        /// <summary>
        /// xUnit builds a new instance for each test, so this setup runs once per test.
        /// </summary>
        public StoreTests()
        {
            // The billing stand-in and the dimmer are static: each test starts from a store that sold nothing.
            foreach (var field in typeof(Unibiller).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            {
                // Delegate fields are nulled and collections emptied; other static fields keep
                // their values.
                if (typeof(Delegate).IsAssignableFrom(field.FieldType)) field.SetValue(null, null);
                else if (field.GetValue(null) is IDictionary d) d.Clear();
                else if (field.GetValue(null) is IList l) l.Clear();
            }
            // Reset to 0 so that no alert left open by an earlier test counts toward the dimmer.
            typeof(BlackoutController).GetField("_blackoutCounter", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);

            // Port 0 picks a free loopback port.
            server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            new Thread(Serve) { IsBackground = true }.Start();
            Internet(true);

            Host.RegisterPrefab("UI/BlackoutPanel", root => Child<UISprite>(root, "Dimmer"));
            // The children are added as Caption, Text, Title in that order, so child 0 is the
            // caption and child 1 the text that Caption and Text read.
            Host.RegisterPrefab(GameConstants.AlertPrefabName, root =>
            {
                var a = root.AddComponent<AlertUIController>();
                root.AddComponent<BoxCollider>();
                Host.SetField(a, "resultCaption", Child<UILabel>(root, "Caption"));
                Host.SetField(a, "text", Child<UILabel>(root, "Text"));
                Host.SetField(a, "titleBackground", Child<UISprite>(root, "Title"));
            });
            Child<Camera>(new GameObject("UI Root"), "Camera");
            alert = NewAlert();
            // The shared alert starts hidden; Settle treats an active alert with a disabled
            // caption as loading.
            alert.gameObject.SetActive(false);
        }

        /// <summary>
        /// Reads one chunk of each request whatever it holds, replies 204 with Connection: close
        /// and drops the connection. Stopping the listener makes AcceptTcpClient throw
        /// SocketException, which ends the loop quietly.
        /// </summary>
        private void Serve()
        {
            try
            {
                while (true)
                {
                    using (var client = server.AcceptTcpClient())
                    {
                        var stream = client.GetStream();
                        stream.Read(new byte[4096], 0, 4096);
                        var answer = Encoding.ASCII.GetBytes("HTTP/1.1 204 No Content\r\nConnection: close\r\n\r\n");
                        stream.Write(answer, 0, answer.Length);
                    }
                }
            }
            catch (SocketException)
            {
            }
        }

        /// <summary>Points the check address at the test's server or at a port where nothing listens.</summary>
        private void Internet(bool available)
        {
            // When unavailable, a second listener takes a free port and is stopped at once, so the
            // check URL points at a port with nothing behind it and connecting fails.
            int port = ((IPEndPoint)server.LocalEndpoint).Port;
            if (!available)
            {
                var closed = new TcpListener(IPAddress.Loopback, 0);
                closed.Start();
                port = ((IPEndPoint)closed.LocalEndpoint).Port;
                closed.Stop();
            }
            // The check URL lives in application settings, so it is written back with Set for the
            // code under test to read.
            var settings = (AppSettings)SettingsSystem.ApplicationSettings.Get(typeof(AppSettings));
            settings.internetCheckURL = "http://127.0.0.1:" + port + "/";
            SettingsSystem.ApplicationSettings.Set(settings);
        }

        /// <summary>
        /// Declared new, with IDisposable listed on this class, so the interface call xUnit makes
        /// lands here. The server stops before the base cleanup runs.
        /// </summary>
        public new void Dispose()
        {
            server.Stop();
            base.Dispose();
        }

        /// <summary>
        /// Creates a named child and adds T to it; children keep their creation order.
        /// </summary>
        private static T Child<T>(GameObject parent, string name) where T : Component
        {
            var go = new GameObject(name);
            go.transform.parent = parent.transform;
            return go.AddComponent<T>();
        }

        private static AlertUIController NewAlert()
        {
            // Instantiates the registered alert prefab, so each call gives a separate alert with
            // its own Caption, Text and Title children.
            return ((GameObject)UnityEngine.Object.Instantiate(Resources.Load(GameConstants.AlertPrefabName, typeof(GameObject)))).GetComponent<AlertUIController>();
        }

        private static UILabel Caption(AlertUIController a)
        {
            return a.transform.GetChild(0).GetComponent<UILabel>();
        }

        private static string Text(AlertUIController a)
        {
            return a.transform.GetChild(1).GetComponent<UILabel>().text;
        }

        /// <summary>Steps frames until the alert left its loading state.</summary>
        private void Settle()
        {
            // Stops early once the alert is hidden or its caption is enabled. 500 frames with 5 ms
            // sleeps bound the wait, and no assert follows, so a stuck purchase shows up in the
            // callers' checks.
            for (int i = 0; i < 500 && alert.gameObject.activeSelf && !Caption(alert).enabled; i++)
            {
                Host.Step();
                Thread.Sleep(5);
            }
        }

        private static void Own(string id)
        {
            // Queues a paid answer and buys at once, so the id is already owned in Unibiller
            // before any menu exists.
            Unibiller.AnswerNextPurchase(id, PurchaseOutcome.Paid);
            Unibiller.initiatePurchase(id);
        }

        private static UISprite Lock(Component card)
        {
            // Child 0 of a card is the Lock sprite that Card adds first.
            return card.transform.GetChild(0).GetComponent<UISprite>();
        }

        private static bool Open(int pack)
        {
            // Tests pass pack numbers 1 to 4, as in Open(2) after buying Pack2.
            return PackConfigManager.Instance.GetPackByIndex(pack).IsPackOpen;
        }

        /// <summary>The bonus menu as its scene holds it: four pack cards, the all-in card and the ad button.</summary>
        private void BuildBonusMenu()
        {
            // Built inactive so the controllers wake only after every private field is set. The
            // final step lets them read the current pack and ad state.
            var go = new GameObject("BonusMenu");
            go.SetActive(false);
            bonus = go.AddComponent<BonusMenuController>();
            Host.SetField(bonus, "alert", alert);
            for (int i = 0; i < 4; i++)
            {
                packs[i] = Card<PackUIController>(go, "Pack" + (i + 1));
                // Relies on Pack1 to Pack4 being consecutive enum values: card i gets Pack1 + i.
                packs[i].purchaseType = PurchaseIDType.Pack1 + i;
                var click = packs[i].gameObject.AddComponent<PackUIClickController>();
                click.bonusMenu = bonus;
                click.pUIController = packs[i];
                click.alert = alert;
                // Fills the private fields pack1Item to pack4Item, matched by name.
                Host.SetField(bonus, "pack" + (i + 1) + "Item", packs[i]);
            }
            allIn = Card<AllInPackageUIController>(go, "AllIn");
            var allInClick = allIn.gameObject.AddComponent<AllInPackageUIClickController>();
            allInClick.bonusMenu = bonus;
            allInClick.allIntUIController = allIn;
            allInClick.alert = alert;
            Host.SetField(bonus, "allInPackage", allIn);
            adLabel = Child<UILabel>(go, "AdLabel");
            Host.SetField(bonus, "adButtonLabel", adLabel);
            go.SetActive(true);
            Host.Step();
        }

        /// <summary>
        /// Adds a collider, and adds a Lock sprite as the card's first child, stored in the card's
        /// private lockSprite.
        /// </summary>
        private static T Card<T>(GameObject parent, string name) where T : Component
        {
            var card = Child<T>(parent, name);
            card.gameObject.AddComponent<BoxCollider>();
            Host.SetField(card, "lockSprite", Child<UISprite>(card.gameObject, "Lock"));
            return card;
        }

        private SecretRoomMenuController BuildSecretRoomMenu()
        {
            var go = new GameObject("SecretRoomMenu");
            go.SetActive(false);
            var menu = go.AddComponent<SecretRoomMenuController>();
            menu.alert = alert;
            // Plain GameObjects fill buyObject and backButton; ItemsOpeningUIController sits on
            // the menu's own object.
            Host.SetField(menu, "buyObject", new GameObject("Buy"));
            Host.SetField(menu, "backButton", new GameObject("Back"));
            Host.SetField(menu, "itemsOpening", go.AddComponent<ItemsOpeningUIController>());
            go.SetActive(true);
            Host.Step();
            return menu;
        }

        [Fact]
        public void EachBuyButtonGrantsWhatTheStorePaidFor()
        {
            BuildBonusMenu();
            var helper = GameManager.Instance.PurchaseHelper;

            // The paid answer is queued before the click, so the purchase the card starts
            // completes as paid, and only pack 2 opens.
            Unibiller.AnswerNextPurchase(helper.GetIDFromPurchaseIDType(PurchaseIDType.Pack2), PurchaseOutcome.Paid);
            UICamera.Click(packs[1].gameObject);
            Settle();
            Assert.True(Open(2));
            Assert.False(Open(1));
            Assert.Equal(UIPackState.pack_Purchased, packs[1].GetPackState());
            Assert.False(Lock(packs[1]).enabled);
            Assert.Equal(Localization.Get("alert_you_just_bought_bonus_pack2"), Text(alert));
            // Each success alert is closed with a click before the next purchase, so Settle waits
            // on a fresh loading state.
            UICamera.Click(alert.gameObject);

            bool adChanged = false;
            // OnAdChanged must fire when the ad removal is bought.
            GameManager.Instance.OnAdChanged += () => adChanged = true;
            Unibiller.AnswerNextPurchase(helper.GetIDFromPurchaseIDType(PurchaseIDType.RemoveAds), PurchaseOutcome.Paid);
            bonus.OnRemoveAdsButtonClick();
            Settle();
            Assert.True(adChanged);
            Assert.False(GameManager.Instance.bIsAdsEnabled);
            Assert.Equal(Localization.Get("remove_ads_purchased"), adLabel.text);
            UICamera.Click(alert.gameObject);

            Unibiller.AnswerNextPurchase(helper.GetIDFromPurchaseIDType(PurchaseIDType.AllPacks), PurchaseOutcome.Paid);
            // Buying all packs opens the three still locked and clears the all-in card's lock.
            UICamera.Click(allIn.gameObject);
            Settle();
            Assert.True(Open(1) && Open(3) && Open(4));
            Assert.False(Lock(allIn).enabled);
            UICamera.Click(alert.gameObject);

            // Two of five items collected: the item purchase bought is the one for the three missing.
            GameManager.Instance.CollectedItemsCount = 2;
            var menu = BuildSecretRoomMenu();
            Unibiller.AnswerNextPurchase(helper.GetItemIDByIndexFromPurchaseID(3), PurchaseOutcome.Paid);
            menu.OnBuyButtonClick();
            Settle();
            Assert.Equal(GameManager.Instance.MaxItemsCount, GameManager.Instance.CollectedItemsCount);
            Assert.Equal(Localization.Get("alert_all_items_purchased"), Text(alert));
        }

        [Theory]
        [InlineData(true, PurchaseOutcome.Failed, "purchase_wrong")]
        [InlineData(true, PurchaseOutcome.Cancelled, null)]
        [InlineData(false, PurchaseOutcome.Paid, "internet_is_not_available")]
        public void AnUnpaidOrUnreachablePurchaseLeavesThePackLocked(bool internet, PurchaseOutcome outcome, string caption)
        {
            // The network is set first, before the menu is built and the purchase checks the URL.
            Internet(internet);
            BuildBonusMenu();
            string id = GameManager.Instance.PurchaseHelper.GetIDFromPurchaseIDType(PurchaseIDType.Pack1);
            // No answer is queued for the Failed row, so Unibiller's handling of an unanswered
            // purchase is what must lead to purchase_wrong.
            if (outcome != PurchaseOutcome.Failed)
            {
                Unibiller.AnswerNextPurchase(id, outcome);
            }
            UICamera.Click(packs[0].gameObject);
            Settle();
            Assert.False(Open(1));
            // No row may leave a recorded purchase. The Cancelled row must end without any alert,
            // as its null caption requires.
            Assert.Equal(0, Unibiller.GetPurchaseCount(id));
            Assert.True(Lock(packs[0]).enabled);
            Assert.Equal(caption != null, alert.gameObject.activeSelf);
            if (caption != null)
            {
                Assert.Equal(Localization.Get(caption), Caption(alert).text);
            }
        }

        [Fact]
        public void AnItemAlreadyOwnedUnlocksWithoutANewPurchase()
        {
            var helper = GameManager.Instance.PurchaseHelper;
            // Pack 3 and the all-pack bundle are owned before the menu exists, yet building the
            // menu must not open pack 3.
            Own(helper.GetIDFromPurchaseIDType(PurchaseIDType.Pack3));
            Own(helper.GetIDFromPurchaseIDType(PurchaseIDType.AllPacks));
            BuildBonusMenu();
            Assert.False(Open(3));

            // Clicking an owned pack's card opens that pack without an alert and without opening
            // the others.
            UICamera.Click(packs[2].gameObject);
            Settle();
            Assert.True(Open(3));
            Assert.False(Open(1));
            Assert.Equal(UIPackState.pack_Purchased, packs[2].GetPackState());
            Assert.False(alert.gameObject.activeSelf);

            // The all-in bundle alone is enough to open everything.
            UICamera.Click(allIn.gameObject);
            Settle();
            Assert.True(Open(1) && Open(2) && Open(4));
            Assert.False(GameManager.Instance.bIsAdsEnabled);
            // The count stays at the one purchase Own made, so no second purchase was started.
            Assert.Equal(1, Unibiller.GetPurchaseCount(helper.GetIDFromPurchaseIDType(PurchaseIDType.AllPacks)));
        }

        [Fact]
        public void RestoreUnlocksWhatEachOwnedItemGrants()
        {
            var helper = GameManager.Instance.PurchaseHelper;
            // Owns pack 3, ad removal and item index 4; the restore must grant exactly these.
            Own(helper.GetIDFromPurchaseIDType(PurchaseIDType.Pack3));
            Own(helper.GetIDFromPurchaseIDType(PurchaseIDType.RemoveAds));
            Own(helper.GetItemIDByIndexFromPurchaseID(4));
            BuildBonusMenu();

            // Offline, the restore must stop with the internet error and unlock nothing.
            Internet(false);
            bonus.OnRestoreButtonClick();
            Settle();
            Assert.Equal(Localization.Get("internet_is_not_available"), Caption(alert).text);
            Assert.False(Open(3));
            UICamera.Click(alert.gameObject);

            Internet(true);
            bonus.OnRestoreButtonClick();
            Settle();
            Assert.False(alert.gameObject.activeSelf);
            Assert.True(Open(3));
            Assert.False(Open(1) || Open(2) || Open(4));
            Assert.False(GameManager.Instance.bIsAdsEnabled);
            // Owning item index 4 fills the collected items up to MaxItemsCount.
            Assert.Equal(GameManager.Instance.MaxItemsCount, GameManager.Instance.CollectedItemsCount);
            Assert.Equal(UIPackState.pack_Purchased, packs[2].GetPackState());
            Assert.Equal(UIPackState.pack_Lock, packs[0].GetPackState());
            // A successful restore sets isRestored in application settings.
            Assert.True(((AppSettings)SettingsSystem.ApplicationSettings.Get(typeof(AppSettings))).isRestored);
        }

        [Fact]
        public void AlertsShareOneCountedDimmerAndCloseOnClick()
        {
            // A second alert from the prefab shares the static blackout counter with the first.
            var second = NewAlert();
            alert.SetAlertState(UIMiniMenuState.state_Loading);
            second.SetAlertState(UIMiniMenuState.state_Error);
            // Single requires exactly one Dimmer under the second alert.
            var dimmer = second.GetComponentsInChildren<UISprite>(true).Single(s => s.name == "Dimmer");
            Assert.True(dimmer.enabled);

            // A click on the loading alert leaves it open. Closing that alert by state keeps the
            // dimmer lit while the error alert is still shown. Only the click that closes the
            // error alert turns the dimmer off.
            UICamera.Click(alert.gameObject);
            Assert.True(alert.gameObject.activeSelf);
            alert.SetAlertState(UIMiniMenuState.state_Close);
            Assert.True(dimmer.enabled);
            UICamera.Click(second.gameObject);
            Assert.False(second.gameObject.activeSelf);
            Assert.False(dimmer.enabled);

            // Switching straight from loading to the download error, a click then leads to the
            // BonusMenu scene one frame later.
            alert.SetAlertState(UIMiniMenuState.state_Loading);
            alert.SetAlertState(UIMiniMenuState.state_DownloadPackError);
            UICamera.Click(alert.gameObject);
            Host.Step();
            Assert.Equal("BonusMenu", Host.ActiveScene);
        }

        [Fact]
        public void TheStoreScreenShowsPacksAllInAndAdsAndOpensABoughtPack()
        {
            // With all four packs unlocked, no pack card may show a lock; the all-in card stays
            // locked while ads are still on.
            for (int pack = 1; pack <= 4; pack++)
            {
                PackConfigManager.Instance.UnlockPack(pack);
            }
            BuildBonusMenu();
            Assert.All(packs, p => Assert.False(Lock(p).enabled));
            Assert.True(Lock(allIn).enabled);
            Assert.Equal(Localization.Get("remove_ads"), adLabel.text);

            // Turning ads off must update the all-in lock and the ad label at once, with no frame
            // stepped.
            GameManager.Instance.bIsAdsEnabled = false;
            Assert.False(Lock(allIn).enabled);
            Assert.Equal(Localization.Get("remove_ads_purchased"), adLabel.text);

            // A click on an open pack starts its first level: forcedUIStartLevelIndex gets the
            // full index of pack 2, level 0, and the select-level scene loads.
            UICamera.Click(packs[1].gameObject);
            Host.Step();
            Assert.Equal(PackConfigManager.Instance.GetFullIndex(2, 0), GameManager.Instance.forcedUIStartLevelIndex);
            Assert.Equal("SelectLevelMenu", Host.ActiveScene);
        }

        [Fact]
        public void TheSecretRoomOpensOnlyWithEveryItem()
        {
            var menu = BuildSecretRoomMenu();
            // OnScreenClick shows the buy panel. With too few items, the secret-room button leads
            // to ItemCollectionStatus instead.
            menu.OnScreenClick();
            Assert.True(menu.GetBuyPanel().activeSelf);
            UICamera.Click(SecretRoomButton());
            Host.Step();
            Assert.Equal("ItemCollectionStatus", Host.ActiveScene);

            // A fresh UI Root with a camera is made in the newly loaded scene before the next
            // click.
            Child<Camera>(new GameObject("UI Root"), "Camera");
            GameManager.Instance.CollectedItemsCount = GameManager.Instance.MaxItemsCount;
            UICamera.Click(SecretRoomButton());
            // With every item collected, the click sets IsSecretRoom and shows the loading alert
            // before the scene loads a frame later.
            Assert.True(GameManager.Instance.IsSecretRoom);
            Assert.Equal(Localization.Get("loading"), Text(UnityEngine.Object.FindObjectOfType<AlertUIController>()));
            Host.Step();
            Assert.Equal("SecretRoom", Host.ActiveScene);

            // Starting a level clears IsSecretRoom again.
            GameStart.StartLevel(0);
            Host.Step();
            Assert.False(GameManager.Instance.IsSecretRoom);

            // Taken from the select-level menu after the bonus route, it leads back to the select-level menu.
            Child<Camera>(new GameObject("UI Root"), "Camera");
            new GameObject("SelectLevelMenu").AddComponent<SelectLevelMenuController>().OnSecretRoomButtonClick();
            Assert.Equal("SelectLevelMenu", GameManager.Instance.lastTransition[TransitionMenuType.transition_SecretRoom]);
        }

        /// <summary>
        /// Builds a new clickable object carrying the click controller on each call.
        /// </summary>
        private static GameObject SecretRoomButton()
        {
            var go = new GameObject("SecretRoomButton");
            go.AddComponent<BoxCollider>();
            go.AddComponent<SecretRoomUIClickController>();
            return go;
        }
    }
}
