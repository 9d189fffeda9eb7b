/*
 * Drives the UI, download, notification and utility code through the test engine host, with one
 * xUnit case for each behaviour. Each test builds its GameObjects by hand, usually inactive so
 * that private fields can be filled with Host.SetField before the components wake, and then steps
 * frames with Host.Step. Downloads go to a local HttpListener that answers 200 with a fixed body
 * at /pack and 404 everywhere else. StepUntil pumps frames until the asynchronous result arrives
 * or ten seconds pass. Prefabs that the code loads by path are registered with Host.RegisterPrefab
 * before the code under test asks for them.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Extensions;
using JalleTra;
using JalleTra.UILogic;
using NotificationScripts;
using UnityEngine;
using Utilities.GOID;
using Xunit;

namespace Tests
{
    public class ScreenTests : EngineTest
    {
        /// <summary>Serves "pack content" at /pack and 404 elsewhere, on 127.0.0.1 and a free port.</summary>
        private sealed class Server : IDisposable
        {
            private readonly HttpListener listener = new HttpListener();
            /// <summary>
            /// Base address with a trailing slash; callers append "pack" to get a 200, or any other
            /// path to get a 404.
            /// </summary>
            public readonly string Url;

            public Server()
            {
                // Binding to port 0 makes the system pick a free port, and the probe is stopped
                // straight away so the HttpListener can take that port.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
                probe.Stop();
                listener.Prefixes.Add(Url);
                listener.Start();
                // Answers requests on a pool thread and closes each response right after writing
                // its body, so the download sees a complete reply. Closing the listener in Dispose
                // ends this loop.
                Task.Run(async () =>
                {
                    while (listener.IsListening)
                    {
                        var context = await listener.GetContextAsync();
                        // Only the exact path /pack matches; for example, a request for
                        // .../missing gets status 404 and an empty body.
                        bool found = context.Request.Url.AbsolutePath == "/pack";
                        context.Response.StatusCode = found ? 200 : 404;
                        var body = Encoding.UTF8.GetBytes(found ? "pack content" : "");
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                });
            }

            public void Dispose()
            {
                listener.Close();
            }
        }

        /// <summary>
        /// Pumps engine frames 10 ms apart until the condition holds or 10 seconds have passed. The
        /// closing assert turns a timeout into a test failure rather than a hang. It checks the
        /// condition once more, so a result that lands on the last frame still passes.
        /// </summary>
        private static void StepUntil(Func<bool> done)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.Elapsed.TotalSeconds < 10)
            {
                Host.Step();
                Thread.Sleep(10);
            }
            Assert.True(done());
        }

        /// <summary>
        /// The object is deactivated before any component is added, so under Unity's rules the
        /// components' Awake and OnEnable wait until the test has set their fields and calls
        /// SetActive(true).
        /// </summary>
        private static GameObject Inactive(string name, params Type[] components)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            foreach (var type in components)
            {
                go.AddComponent(type);
            }
            return go;
        }

        /// <summary>
        /// Names the child after its component type and parents it under the given object. Children
        /// are appended in call order, which the alert tests rely on when they index labels.
        /// </summary>
        private static T Child<T>(GameObject parent) where T : Component
        {
            var child = new GameObject(typeof(T).Name, typeof(T));
            child.transform.parent = parent.transform;
            return child.GetComponent<T>();
        }

        /// <summary>An alert as the scenes have it, with the blackout it dims the screen with.</summary>
        private static AlertUIController Alert()
        {
            // The blackout prefab and a UI Root with a panel must exist before the alert first
            // shows. The labels are added caption first, then text, so
            // GetComponentsInChildren<UILabel>(true)[0] is the caption and [1] is the text.
            Host.RegisterPrefab("UI/BlackoutPanel", root => Child<UISprite>(root));
            Child<UIPanel>(new GameObject("UI Root", typeof(UIRoot)));
            // Left inactive because the tests expect the download calls to activate it.
            var go = Inactive("Alert", typeof(BoxCollider), typeof(AlertUIController));
            var alert = go.GetComponent<AlertUIController>();
            Host.SetField(alert, "resultCaption", Child<UILabel>(go));
            Host.SetField(alert, "text", Child<UILabel>(go));
            Host.SetField(alert, "titleBackground", Child<UISprite>(go));
            return alert;
        }

        private static GamePack Pack(Server server, string path)
        {
            // Registers the prefab that the download code instantiates. The returned pack's link
            // is served with 200 only when path is "pack".
            Host.RegisterPrefab("Prefabs/DownloadPack", root => root.AddComponent<DownloadPackComponent>());
            return new GamePack { DownloadLink = server.Url + path };
        }

        [Fact]
        public void DownloadFromSelectMenuLoadsSceneBehindLoadingAlert()
        {
            using (var server = new Server())
            {
                var alert = Alert();
                bool done = false;
                // The call must show the loading alert synchronously, before any frame runs. The
                // scene switch, the callback and the removal of the download object happen only
                // after stepping.
                DownloadPack.LoadSceneAtPackFromSelectMenu(Pack(server, "pack"), "Level2", () => done = true, alert);
                Assert.True(alert.gameObject.activeSelf);
                Assert.Equal(Localization.Get("loading"), alert.GetComponentsInChildren<UILabel>(true)[1].text);
                StepUntil(() => Host.ActiveScene == "Level2");
                Assert.True(done);
                Assert.Null(UnityEngine.Object.FindObjectOfType<DownloadPackComponent>());
            }
        }

        [Fact]
        public void BonusMenuDownloadCallsBackAndFailedOneShowsDownloadError()
        {
            using (var server = new Server())
            {
                var alert = Alert();
                int done = 0;
                // A bonus-menu download only calls back. Afterwards the alert is hidden and no
                // scene has been loaded, which the empty active-scene name shows.
                DownloadPack.LoadPackFromBonusMenu(Pack(server, "pack"), () => done++, alert);
                StepUntil(() => done == 1);
                Assert.False(alert.gameObject.activeSelf);
                Assert.Equal("", Host.ActiveScene);

                // This pack's link hits the 404 path, so the download fails. The component is
                // still removed, the counter stays at 1 because the callback is not run, and the
                // alert caption carries the download error.
                DownloadPack.LoadSceneAtPackFromGame(Pack(server, "missing"), "Level2", () => done++, alert);
                StepUntil(() => UnityEngine.Object.FindObjectOfType<DownloadPackComponent>() == null);
                Assert.Equal(1, done);
                Assert.Equal(Localization.Get("download_pack_error"), alert.GetComponentsInChildren<UILabel>(true)[0].text);
                // The click on the error alert must be handled, and one frame later the host is on
                // the BonusMenu scene.
                Assert.True(UICamera.Click(alert.gameObject));
                Host.Step();
                Assert.Equal("BonusMenu", Host.ActiveScene);
            }
        }

        [Fact]
        public void WWWLoadingCallsBackWithDataOrError()
        {
            using (var server = new Server())
            {
                WWWLoadingObject? result = null;
                // Without a key argument the callback's key is the URL itself; the second request
                // passes "missing" explicitly and gets that back.
                WWWLoading.CreateLoading().DownloadObject(server.Url + "pack", (o, key) => result = o);
                StepUntil(() => result != null);
                Assert.Equal(WWWLoadingError.None, result.Value.error);
                Assert.Equal(server.Url + "pack", result.Value.key);
                Assert.Equal("pack content", result.Value.www.text);

                result = null;
                WWWLoading.CreateLoading().DownloadObject(server.Url + "missing", (o, key) => result = o, "missing");
                StepUntil(() => result != null);
                Assert.Equal(WWWLoadingError.WWWError, result.Value.error);
                Assert.Equal("missing", result.Value.key);
                // The loader removes itself only after reporting, so one extra frame is stepped
                // before checking that no WWWLoading object is left.
                Host.Step();
                Assert.Null(UnityEngine.Object.FindObjectOfType<WWWLoading>());
            }
        }

        [Fact]
        public void NotificationCenterPostsToObserversByName()
        {
            var first = new StringBuilder();
            var second = new StringBuilder();
            // Each observer appends the data it receives, or "-" when a notification carries none,
            // so the final strings record every delivery in order.
            NotificationDelegate firstObserver = n => first.Append(n.Data ?? "-");
            NotificationDelegate secondObserver = n => second.Append(n.Data ?? "-");
            NotificationCenter.Instance.AddObserver(firstObserver, "ScreenTests");
            NotificationCenter.Instance.AddObserver(secondObserver, "ScreenTests");
            NotificationCenter.Instance.PostNotification("ScreenTests", new Notification(this, 1));
            NotificationCenter.Instance.PostNotification("ScreenTests.Other", new Notification(this, 2));
            NotificationCenter.Instance.RemoveObserver(firstObserver, "ScreenTests");
            NotificationCenter.Instance.PostNotification("ScreenTests");
            NotificationCenter.Instance.RemoveObserver(secondObserver, "ScreenTests");
            NotificationCenter.Instance.PostNotification("ScreenTests");
            // Trace: both observers get "1". "ScreenTests.Other" reaches neither, so names must
            // match exactly. After the first is removed, only the second gets the data-less post,
            // adding "-". After both are removed, the last post reaches no one.
            Assert.Equal("1", first.ToString());
            Assert.Equal("1-", second.ToString());
        }

        /// <summary>
        /// Each row builds a UI Root with the given controller at a set screen size and reads the
        /// height the controller assigned. The UIController rows expect 1136 for both 1136- and
        /// 1280-tall screens, but 1024 for a 1024-tall one.
        /// </summary>
        [Theory]
        [InlineData(typeof(UIProportionController), 1024, 768, 720)]
        [InlineData(typeof(UIProportionController), 1136, 640, 640)]
        [InlineData(typeof(UIController), 640, 1136, 1136)]
        [InlineData(typeof(UIController), 800, 1280, 1136)]
        [InlineData(typeof(UIController), 768, 1024, 1024)]
        public void UIRootHeightFollowsScreen(Type controller, int width, int height, int expected)
        {
            // Screen size is static, so it is set before the root is created, when its controller
            // reads it.
            Screen.width = width;
            Screen.height = height;
            try
            {
                var root = new GameObject("UI Root", typeof(UIRoot), controller).GetComponent<UIRoot>();
                Assert.Equal(expected, root.manualHeight);
            }
            finally
            {
                // Restored in finally so that a failed assertion does not leave a different screen
                // size for the next test.
                Screen.width = 1136;
                Screen.height = 640;
            }
        }

        [Fact]
        public void UIProportionByWidthOnlyKeepsBaseWidth()
        {
            // The resolution mode must be set while the object is inactive, because the root's
            // height is computed on activation. With width-only mode the test expects height 540
            // and fixed-size scaling.
            var go = Inactive("UI Root", typeof(UIRoot), typeof(UIProportionController));
            go.GetComponent<UIProportionController>().currentUIResolution = UIProportionController.ResolutionType.resolutionByWidthOnly;
            go.SetActive(true);
            Assert.Equal(540, go.GetComponent<UIRoot>().manualHeight);
            Assert.Equal(UIRoot.Scaling.FixedSize, go.GetComponent<UIRoot>().scalingStyle);
        }

        [Fact]
        public void LayersSetSortingOrdersAndParticlesGoWhenDisabled()
        {
            var panel = Inactive("Panel", typeof(UIPanel), typeof(UILayerController));
            // currentLayer is private, hence SetField. A panel on the pop-up layer is expected to
            // get sorting order 3, and a renderer on the UI layer order 8.
            Host.SetField(panel.GetComponent<UILayerController>(), "currentLayer", UILayerController.LayerPosition.popUpLayer);
            var layered = Inactive("Layered", typeof(ParticleSystem), typeof(Renderer), typeof(UILayerController));
            Host.SetField(layered.GetComponent<UILayerController>(), "currentLayer", UILayerController.LayerPosition.UILayer);
            // Removed keeps ParticleController's defaults, which the test expects to give the
            // renderer sorting order 1 and to destroy the object when it is disabled. Hidden turns
            // removal off and hiding on instead.
            var removed = Inactive("Removed", typeof(ParticleSystem), typeof(Renderer), typeof(ParticleController));
            var hidden = Inactive("Hidden", typeof(ParticleSystem), typeof(Renderer), typeof(ParticleController));
            hidden.GetComponent<ParticleController>().removeWhenDisable = false;
            hidden.GetComponent<ParticleController>().hideWhenDisable = true;
            foreach (var go in new[] { panel, layered, removed, hidden })
            {
                go.SetActive(true);
            }
            // One frame runs before the sorting orders are read.
            Host.Step();
            Assert.Equal(3, panel.GetComponent<UIPanel>().sortingOrder);
            Assert.Equal(8, layered.GetComponent<Renderer>().sortingOrder);
            Assert.Equal(1, removed.GetComponent<Renderer>().sortingOrder);

            removed.SetActive(false);
            hidden.SetActive(false);
            // Destroy takes effect at the end of a frame, so a step comes before the check.
            // Unity's overloaded == makes a destroyed object compare equal to null.
            Host.Step();
            Assert.True(removed == null);
            var particles = hidden.GetComponent<ParticleSystem>();
            // A hidden particle system must be stopped, with emission off and playOnAwake cleared.
            Assert.False(particles.isPlaying || particles.enableEmission || particles.playOnAwake);
        }

        [Fact]
        public void ButtonSizesAndShiftsFromFontConfig()
        {
            var go = Inactive("Button", typeof(BoxCollider), typeof(ButtonUIController));
            var label = Child<UILabel>(go);
            var background = Child<UISprite>(go);
            var button = go.GetComponent<ButtonUIController>();
            // Type and shift are set before activation because the controller applies the font
            // config when it wakes. Trace: a big button gets font size 36, a 340 by 90 background
            // and a matching collider, and the left shift moves it from x = 100 to x = 60, which
            // is 40 units.
            button.buttonType = ButtonUIController.ButtonType.BigButton;
            button.shiftPositionVector = ButtonUIController.ShiftPositionVector.Left;
            go.transform.localPosition = new Vector3(100f, 0f, 0f);
            go.SetActive(true);
            Assert.Equal(36, label.fontSize);
            Assert.Equal(new[] { 340, 90 }, new[] { background.width, background.height });
            Assert.Equal(new Vector3(340f, 90f, 1f), go.GetComponent<BoxCollider>().size);
            Assert.Equal(new Vector3(60f, 0f, 0f), go.transform.localPosition);
        }

        [Fact]
        public void PanelsAnchorsLoadingScreenAndPlatformButtonsSetUpOnLoad()
        {
            // The root is active from the start, so its manualHeight is set before the panel's
            // AnchorsUpdater runs. A widget anchored top and bottom to the root must then be
            // stretched to that height.
            var root = new GameObject("UI Root", typeof(UIRoot));
            var panel = Inactive("Panel", typeof(UIPanel), typeof(AnchorsUpdater));
            var widget = Child<UIWidget>(panel);
            widget.bottomAnchor.target = root.transform;
            widget.topAnchor.target = root.transform;
            panel.SetActive(true);
            Assert.Equal(root.GetComponent<UIRoot>().manualHeight, widget.height);

            var camera = new GameObject("Camera", typeof(Camera));
            var loading = new GameObject("Loading");
            loading.transform.localScale = new Vector3(2f, 2f, 2f);
            // The object is active, so adding the controller wakes it at once. It must move under
            // the camera at (0, 50, 0) and reset the scale of 2 back to one.
            loading.AddComponent<LoadingScreenController>();
            Assert.Same(camera.transform, loading.transform.parent);
            Assert.Equal(new Vector3(0f, 50f, 0f), loading.transform.localPosition);
            Assert.Equal(Vector3.one, loading.transform.localScale);

            // A checker with the default button type leaves its object active. One switched to
            // btn_MoreGames while inactive must deactivate itself on activation.
            var bonus = new GameObject("Bonus", typeof(UIButtonPlatformChecker));
            var moreGames = Inactive("MoreGames", typeof(UIButtonPlatformChecker));
            moreGames.GetComponent<UIButtonPlatformChecker>().currentButtonType = UIButtonPlatformChecker.UIButtonType.btn_MoreGames;
            moreGames.SetActive(true);
            Assert.True(bonus.activeSelf);
            Assert.False(moreGames.activeSelf);
        }

        [Fact]
        public void RaycastFindsNearestHitButTheIgnoredOne()
        {
            // Unit boxes sit at z = 10 and z = 5 on the ray's path from the origin along +z; ~0 is
            // a layer mask with every layer set.
            var far = new GameObject("Far", typeof(BoxCollider));
            far.transform.position = new Vector3(0f, 0f, 10f);
            var near = new GameObject("Near", typeof(BoxCollider));
            near.transform.position = new Vector3(0f, 0f, 5f);
            var forward = new Vector3(0f, 0f, 1f);
            RaycastHit hit;
            Assert.True(PhysicsExtentions.Raycast(null, Vector3.zero, forward, out hit, 100f, ~0, Color.red));
            Assert.Same(near.transform, hit.transform);
            // Passing the near transform makes the raycast skip it and report the far box.
            Assert.True(PhysicsExtentions.Raycast(near.transform, Vector3.zero, forward, out hit, 100f, ~0, Color.red));
            Assert.Same(far.transform, hit.transform);
            // With a length of 2 the ray ends at z = 2, short of the near box's face at z = 4.5,
            // so nothing is hit.
            Assert.False(PhysicsExtentions.Raycast(null, Vector3.zero, forward, out hit, 2f, ~0, Color.red));
        }

        [Fact]
        public void IsPrefabTellsAssetsFromSceneObjects()
        {
            // The prefab is registered before the three scene objects. Second gets sibling index
            // 1, so the prefab is not counted among the scene's roots. The last check expects no
            // object left with GameObject's default name.
            var prefab = Host.RegisterPrefab("Prefabs/Thing", root => root.AddComponent<BoxCollider>());
            new GameObject("First");
            var sceneObject = new GameObject("Second", typeof(BoxCollider));
            new GameObject("Third");
            Assert.True(GameObjectExt.IsPrefab(prefab.GetComponent<BoxCollider>()));
            Assert.False(GameObjectExt.IsPrefab(sceneObject.GetComponent<BoxCollider>()));
            Assert.Equal(1, sceneObject.transform.GetSiblingIndex());
            Assert.Null(GameObject.Find("New Game Object"));
        }

        [Fact]
        public void GOIDComponentNamesAndNumbersItsObject()
        {
            // With a GameplayObject on the object, the ID is named "[Gameplay] " plus the object
            // name, takes its number from UniqueGOIDManager and is the same instance on every
            // read. Without one, reading ID throws NotImplementedException.
            var go = new GameObject("Door", typeof(GameplayObject), typeof(GOIDComponent));
            var id = go.GetComponent<GOIDComponent>().ID;
            Assert.Equal("[Gameplay] Door", id.Name);
            Assert.Equal(UniqueGOIDManager.Instance.GetObjectID(go), id.ID);
            Assert.Same(id, go.GetComponent<GOIDComponent>().ID);
            var plain = new GameObject("Plain", typeof(GOIDComponent)).GetComponent<GOIDComponent>();
            Assert.Throws<NotImplementedException>(() => plain.ID);
        }
    }
}
