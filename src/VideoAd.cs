/*
 * Shows one MoPub interstitial and then runs a callback. ShowAd creates a temporary GameObject
 * with this component, and the component mutes music that was playing and requests an
 * interstitial. When the interstitial is dismissed, clicked or fails, it restores the music,
 * invokes the callback and destroys itself. If ads are disabled, the callback runs at once from
 * OnEnable.
 */
using UnityEngine;
using JalleTra;

internal class VideoAd : MonoBehaviour {
    public enum VideoProcessState {
        videoDefault = 0,
        showVideoAd = 1,
        showMopub = 2,
        DoCallback = 3
    }

    GameManager manager;
    /// <summary>
    /// Set by ShowAd before activation. It may be null, in which case ReturnToLastMenu skips the
    /// call.
    /// </summary>
    System.Action _callback;

    VideoProcessState currentState;

    AudioManager audioManager;
    /// <summary>
    /// True only when this component muted music that was playing, so it unmutes only what it muted
    /// itself.
    /// </summary>
    bool isMusicOn;

    /// <summary>
    /// The object is built inactive, so SetCallback stores the callback before Awake and
    /// OnEnable run and OnEnable requests the interstitial.
    /// </summary>
    public static void ShowAd(System.Action callback) {
        GameObject go = new GameObject("VideoAD");
        go.SetActive(false);
        VideoAd ad = (VideoAd) go.AddComponent(typeof(VideoAd));
        ad.SetCallback(callback);
        go.SetActive(true);
    }

    void SetCallback(System.Action callback) {
        _callback = callback;
    }

    void Awake() {
        if (manager == null || manager.Equals(null)) {
            manager = GameManager.Instance;
        }

        // These events are static, so the matching removals in OnDestroy stop a destroyed instance
        // from being called by later interstitials.
        MoPubController.OnInterstitialDismissedEvent += StopShowAd;
        MoPubController.OnInterstitialClickedEvent += StopShowAd;
        MoPubController.OnInterstitialFailedEvent += StopShowAd;
    }

    void OnDestroy() {
        MoPubController.OnInterstitialDismissedEvent -= StopShowAd;
        MoPubController.OnInterstitialClickedEvent -= StopShowAd;
        MoPubController.OnInterstitialFailedEvent -= StopShowAd;
    }

    void OnApplicationQuit() {
        if (isMusicOn) {
            manager.AudioManager.MuteMusic = false;
            isMusicOn = false;
        }
    }

    void OnApplicationPause(bool isPause) {
        PauseAction(isPause);
    }

    void OnApplicationFocus(bool isFocus) {
        // Losing focus is passed on as a pause, but PauseAction only logs and returns either way.
        PauseAction(!isFocus);
    }

    void PauseAction(bool isPause) {
        Debug.Log("Pause Action");

        if (isPause) {
            return;
        }
    }

    void OnEnable() {
        Debug.Log("Enable");
        // The flow starts only from the default state. After a request the state is showMopub, so
        // enabling again does not request a second interstitial.
        if (currentState == VideoProcessState.videoDefault) {
            isMusicOn = !GameManager.Instance.AudioManager.MuteMusic;
            if (isMusicOn) {
                GameManager.Instance.AudioManager.MuteMusic = true;
            }

            // Go to next level. Without video add
            if (!manager.bIsAdsEnabled) {
                // Music was muted just above, and ReturnToLastMenu unmutes it before running the
                // callback.
                ReturnToLastMenu();
                return;
            }
            Debug.Log("Start video AD");
            ShowVideoAdIfNeed();
        }
    }

    void ShowVideoAdIfNeed() {
        Debug.Log("Try show mopub, videoController = null");
        currentState = VideoProcessState.showMopub;
        MoPubController.ShowInterstitialAd();
    }

    void OnVideoAdUnavailable() {
        Debug.Log("Video unavailable");
        currentState = VideoProcessState.showMopub;
        MoPubController.ShowInterstitialAd();
    }

    public void StopShowAd() {
        Debug.Log("Stop ad");
        ReturnToLastMenu();
    }


    void OnWalkthroughVideoStop(Boomlagoon.JSON.JSONObject result) {
        Debug.Log("Stop walk video");
        ReturnToLastMenu();
    }

    public void ReturnToLastMenu() {
        Debug.Log("Return to last menu");
        currentState = VideoProcessState.videoDefault;
        // Unmutes only if this instance did the muting and music is still muted, then clears the
        // flag so OnApplicationQuit does not act again.
        if (isMusicOn && manager.AudioManager.MuteMusic) {
            manager.AudioManager.MuteMusic = false;
            isMusicOn = false;
        }

        if (_callback != null) {
            _callback();
        }
        // Destroying the host GameObject leads to OnDestroy, which removes the MoPub
        // subscriptions.
        Destroy(this.gameObject);
    }
}
