using UnityEngine;

namespace JalleTra.UILogic
{
	public class WatchVideoController : MonoBehaviour
	{
		private VideoProcessState currentState;
		private GameManager manager;

		private bool cantLoadYouTube;

		[SerializeField] private VideoAdController videoController;
		private AudioManager audioManager;
		private bool isSDKVersionAvailable;
		private bool isMusicOn;
		
		private void Init ()
		{
			if(manager == null || manager.Equals(null)){
				manager = GameManager.Instance;
			}

			audioManager = manager.AudioManager;
			isSDKVersionAvailable = false;
			if(isSDKVersionAvailable){
				ELVEVIO.ELVEVIO_YouTube.Init(((YouTubeSettings)SettingsSystem.ApplicationSettings.Get(typeof(YouTubeSettings))).YouTubePublicKey);
			}
			ELVEVIO.ELVEVIO_YouTube.VideoPlaybackEvent += OnWalkthroughVideoStop;
			
			videoController.Init ();
			videoController.OnAdUnavailableEvent += OnVideoAdUnavailable;
			videoController.OnAdClosedEvent += StopShowAd;

			MoPubController.OnInterstitialDismissedEvent += StopShowAd;
			MoPubController.OnInterstitialClickedEvent += StopShowAd;
			MoPubController.OnInterstitialFailedEvent += StopShowAd;
		}
		
		private void Clean()
		{
			ELVEVIO.ELVEVIO_YouTube.VideoPlaybackEvent -= OnWalkthroughVideoStop;

			videoController.OnAdUnavailableEvent -= OnVideoAdUnavailable;
			videoController.OnAdClosedEvent -= StopShowAd;
			videoController.Clean();

			MoPubController.OnInterstitialDismissedEvent -= StopShowAd;
			MoPubController.OnInterstitialClickedEvent -= StopShowAd;
			MoPubController.OnInterstitialFailedEvent -= StopShowAd;

			if(manager != null || !manager.Equals(null)){				
				manager = null;
			}
		}

		private void OnApplicationQuit()
		{
			if(isMusicOn){
				audioManager.MuteMusic = false;
				isMusicOn = false;
			}
		}

		private void OnApplicationPause (bool isPause)
		{
			PauseAction(isPause);
		}

		private void OnApplicationFocus (bool isFocus)
		{
			PauseAction(!isFocus);
		}

		void PauseAction(bool isPause){
			Debug.Log("Pause Action");
			if(isPause){
				return;
			}
			
			if(currentState == VideoProcessState.showWalkthroughByUrl){
				Debug.Log("OnApplicationPause isPause = " + isPause + " isVideoShowing = true");
				ReturnToLastMenu();
			}
		}
		
		private void OnEnable ()
		{
			Init();
			
			Debug.Log("Enable");
			if(currentState == VideoProcessState.videoDefault){
				isMusicOn = !GameManager.Instance.AudioManager.MuteMusic;
				if(isMusicOn){
					GameManager.Instance.AudioManager.MuteMusic = true;
				}
				if(!manager.bIsAdsEnabled)
				{
					ShowWalkthroughVideo (manager.CurrentVideoIndex);
					return;
				}
				
				Debug.Log("Start video AD");
				ShowVideoAdIfNeed();
			}
		}
		
		private void ShowVideoAdIfNeed(){
			//check videoAd
			if(videoController != null && !videoController.Equals(null)){
				Debug.Log("Start play video ad");
				currentState = VideoProcessState.showVideoAd;
				videoController.PlayVideoAd ();
			} else {
				Debug.Log("Try show mopub, videoController = null");
				currentState = VideoProcessState.showMopub;
				MoPubController.ShowInterstitialAd ();
			}
		}
		
		private void OnVideoAdUnavailable ()
		{
			Debug.Log("Video unavailable");
			currentState = VideoProcessState.showMopub;
			MoPubController.ShowInterstitialAd ();
		}
		
		public void StopShowAd ()
		{
			Debug.Log("Stop ad");
			ShowWalkthroughVideo (GameManager.Instance.CurrentVideoIndex);
		}
		
		private void ShowWalkthroughVideo (int levelVideoIndex)
		{
			Debug.Log("Show walkthrough video");
			if(isSDKVersionAvailable){
				currentState = VideoProcessState.showWalkthroughByPlugin;
				manager.PlayVideoWithParameters (levelVideoIndex, true, true);
			}else{
				currentState = VideoProcessState.showWalkthroughByUrl;
				WalkthroughLinks links = (WalkthroughLinks)SettingsSystem.ApplicationSettings.Get(typeof(WalkthroughLinks));
				Application.OpenURL(GameConstants.kYouTubePrefix + links.Links[levelVideoIndex]);
			}
		}
		
		private void OnWalkthroughVideoStop (Boomlagoon.JSON.JSONObject result)
		{
			Debug.Log("Stop walk video");
			ReturnToLastMenu();
		}
		
		public void ReturnToLastMenu ()
		{
			Debug.Log("Return to last menu");
			currentState = VideoProcessState.videoDefault;
			if(isMusicOn && manager.AudioManager.MuteMusic)
			{
				manager.AudioManager.MuteMusic = false;
				isMusicOn = false;
			}
            if (manager.GameMenuController != null)
            {
                manager.GameMenuController.MakeTransition (manager.lastTransition[TransitionMenuType.transition_WatchVideo]);
            }
            else
            {
                Application.LoadLevel(manager.lastTransition[TransitionMenuType.transition_WatchVideo]);
            }
		}

#if UNITY_ANDROID
		void Update () 
		{
		}
#endif

		private void OnDisable ()
		{
			Clean();
		}
	}
}
