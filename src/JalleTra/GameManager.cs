using System;
using System.Collections;
using System.Collections.Generic;
using ELVEVIO;
using JalleTra.DataLogic;
using JalleTra.StateMachine;
using JalleTra.UILogic;
using Storage;
using UnityEngine;

namespace JalleTra
{
    /// <summary>
    /// The game's services for every scene: audio, menus, purchases, ads, videos and the
    /// collected items. It comes up on first use and is kept across scene loads.
    /// </summary>
    public class GameManager : MonoSingleton
    {
        private static GameManager m_Instance = null;

        public static GameManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = (GameManager) InitSingleton(typeof(GameManager));
                    if (m_Instance == null)
                        Debug.LogError("Problem during the creation of " + typeof(GameManager).ToString());
                    else
                        m_Instance.Init();
                }

                return m_Instance;
            }
        }

        /// <summary>
        /// For each menu, the screen (a menu name or a scene) its back button returns to.
        /// </summary>
        public Dictionary<TransitionMenuType, string> lastTransition = new Dictionary<TransitionMenuType, string>();
        /// <summary>
        /// The full level index the select level menu opens at once; -1 means none.
        /// </summary>
        public int forcedUIStartLevelIndex = -1;
        public VideoAdHelper videoAdHelper;

        public event Action OnAdChanged;
        public event Action<int> onItemsCountChanged;
        public event Action onItemsCollected;

        private AudioManager audioManager;
        private PurchaseHelper purchaseHelper;
        private LevelHelper levelHelper;
        private GameTransitionState gameTransitionState;

        protected override void Init()
        {
            DontDestroyOnLoad(gameObject);

            foreach (TransitionMenuType transition in Enum.GetValues(typeof(TransitionMenuType)))
            {
                lastTransition[transition] = "StartMenu";
            }

            audioManager = gameObject.GetComponent<AudioManager>() ?? gameObject.AddComponent<AudioManager>();
            purchaseHelper = new PurchaseHelper();
            levelHelper = new LevelHelper();

            AdsSettings adsSettings = (AdsSettings)SettingsSystem.ApplicationSettings.Get(typeof(AdsSettings));
            MoPubController.Init(adsSettings.MoPubAdKey, adsSettings.MoPubIntersticialKey);
            OnAdChanged += UpdateBanner;
            UpdateBanner();
            videoAdHelper = new VideoAdHelper();
            videoAdHelper.InitVideoAd();
        }

        /// <summary>
        /// While ads are on, MoPub's banner fills the slot that AdPanelController keeps at the bottom.
        /// </summary>
        private void UpdateBanner()
        {
            if (bIsAdsEnabled)
            {
                MoPubController.CreateBanner(MoPubAdPosition.BottomCenter);
            }
            else
            {
                MoPubController.DestroyBanner();
            }
        }

        /// <summary>
        /// A pause may end the run, so the level's progress is saved first.
        /// </summary>
        private void OnApplicationPause(bool isPause)
        {
            if (isPause)
            {
                levelHelper.SaveLevel();
            }
        }

        public AudioManager AudioManager
        {
            get { return audioManager; }
        }

        public InGameMenuController GameMenuController { get; set; }

        public PurchaseHelper PurchaseHelper
        {
            get { return purchaseHelper; }
        }

        public LevelHelper LevelHelper
        {
            get { return levelHelper; }
        }

        /// <summary>
        /// Kept across runs; a change raises OnAdChanged so the layouts follow the banner.
        /// </summary>
        public bool bIsAdsEnabled
        {
            get { return ((UserPrefs)SettingsSystem.UserSettings.Get(typeof(UserPrefs))).AdsEnabled; }
            set
            {
                UserPrefs prefs = (UserPrefs)SettingsSystem.UserSettings.Get(typeof(UserPrefs));
                if (prefs.AdsEnabled == value)
                {
                    return;
                }
                prefs.AdsEnabled = value;
                SettingsSystem.UserSettings.Set(prefs);
                if (OnAdChanged != null)
                {
                    OnAdChanged();
                }
            }
        }

        public bool IsSecretRoom { get; set; }

        /// <summary>
        /// Set when a level asks for a rating before the next one loads.
        /// </summary>
        public bool NeedRate { get; set; }

        /// <summary>
        /// Index of the walkthrough video to show: a full level index, or one past the last level
        /// for the secret room.
        /// </summary>
        public int CurrentVideoIndex { get; set; }

        public bool IsItemCollected
        {
            get { return CollectedItemsCount >= MaxItemsCount; }
        }

        /// <summary>
        /// Read from and kept in UserData; setting it tells the listeners, and onItemsCollected
        /// when every item is there.
        /// </summary>
        public int CollectedItemsCount
        {
            get { return ((UserData)SettingsSystem.UserSettings.Get(typeof(UserData))).CollectedItems; }
            set
            {
                UserData userData = (UserData)SettingsSystem.UserSettings.Get(typeof(UserData));
                userData.CollectedItems = value;
                SettingsSystem.UserSettings.Set(userData);
                if (onItemsCountChanged != null)
                {
                    onItemsCountChanged(value);
                }
                if (IsItemCollected && onItemsCollected != null)
                {
                    onItemsCollected();
                }
            }
        }

        public int MaxItemsCount
        {
            get { return ((ItemSettings)SettingsSystem.UserSettings.Get(typeof(ItemSettings))).ItemsCount; }
        }

        /// <summary>
        /// Asks AppSettings' check address and calls available when it answers, notAvailable when
        /// it does not.
        /// </summary>
        public void IsInternetAvailable(Action available, Action notAvailable)
        {
            AppSettings appSettings = (AppSettings)SettingsSystem.ApplicationSettings.Get(typeof(AppSettings));
            StartCoroutine(CheckInternet(appSettings.internetCheckURL, available, notAvailable));
        }

        private IEnumerator CheckInternet(string url, Action available, Action notAvailable)
        {
            WWW www = new WWW(url);
            yield return www;
            if (www.error == null)
            {
                available();
            }
            else
            {
                Debug.Log("Internet is not available: " + www.error);
                notAvailable();
            }
        }

        /// <summary>
        /// Owned when the store counts a purchase of the type's product.
        /// </summary>
        public bool IsItemPurchased(PurchaseIDType purchaseType)
        {
            return Unibiller.GetPurchaseCount(purchaseHelper.GetIDFromPurchaseIDType(purchaseType)) > 0;
        }

        /// <summary>
        /// Plays the walkthrough video of WalkthroughLinks at the index in the video player.
        /// </summary>
        public void PlayVideoWithParameters(int videoIndex, bool showControls, bool closeOnEnd)
        {
            WalkthroughLinks links = (WalkthroughLinks)SettingsSystem.ApplicationSettings.Get(typeof(WalkthroughLinks));
            ELVEVIO_YouTube.PlayVideo(links.Links[videoIndex], showControls, closeOnEnd);
        }

        /// <summary>
        /// Records where the current transition starts (on a level, the main menu or the game's end).
        /// </summary>
        public void SwitchToGameTransitionState(GameTransitionState state)
        {
            Debug.Log("Game transition state: " + state);
            gameTransitionState = state;
        }
    }
}
