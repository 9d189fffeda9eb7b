using System;
using System.Collections.Generic;
using JalleTra.DataLogic;
using JalleTra.StateMachine;
using JalleTra.UILogic;
using UnityEngine;

namespace JalleTra
{
    /// <summary>
    /// The game's services for every scene: audio, menus, purchases, ads, videos and the
    /// collected items.
    /// </summary>
    public class GameManager : MonoSingleton
    {
        private static GameManager m_Instance = null;

        public Dictionary<TransitionMenuType, string> lastTransition = new Dictionary<TransitionMenuType, string>();
        public int forcedUIStartLevelIndex = -1;
        public VideoAdHelper videoAdHelper;

        public event Action OnAdChanged;
        public event Action<int> onItemsCountChanged;
        public event Action onItemsCollected;

        public static GameManager Instance
        {
            get { throw new NotImplementedException("issue 6"); }
        }

        public AudioManager AudioManager
        {
            get { throw new NotImplementedException("issue 6"); }
        }

        public InGameMenuController GameMenuController { get; set; }

        public PurchaseHelper PurchaseHelper
        {
            get { throw new NotImplementedException("issue 7"); }
        }

        public LevelHelper LevelHelper
        {
            get { throw new NotImplementedException("issue 6"); }
        }

        public bool bIsAdsEnabled
        {
            get { throw new NotImplementedException("issue 8"); }
            set { throw new NotImplementedException("issue 8"); }
        }

        public bool IsSecretRoom { get; set; }

        public bool NeedRate { get; set; }

        public int CurrentVideoIndex { get; set; }

        public bool IsItemCollected
        {
            get { throw new NotImplementedException("issue 5"); }
        }

        public int CollectedItemsCount
        {
            get { throw new NotImplementedException("issue 5"); }
            set { throw new NotImplementedException("issue 5"); }
        }

        public int MaxItemsCount
        {
            get { throw new NotImplementedException("issue 5"); }
        }

        public void IsInternetAvailable(Action available, Action notAvailable)
        {
            throw new NotImplementedException("issue 7");
        }

        public bool IsItemPurchased(PurchaseIDType purchaseType)
        {
            throw new NotImplementedException("issue 7");
        }

        public void PlayVideoWithParameters(int videoIndex, bool showControls, bool closeOnEnd)
        {
            throw new NotImplementedException("issue 8");
        }

        public void SwitchToGameTransitionState(GameTransitionState state)
        {
            throw new NotImplementedException("issue 6");
        }
    }
}
