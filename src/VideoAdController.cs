/*
 * Wraps AdColony video playback behind two events. Init subscribes to AdColony's availability and
 * finish events and takes the zone id from GameManager's VideoAdHelper. PlayVideoAd shows a video
 * or raises OnAdUnavailableEvent, OnAdClosedEvent fires when a video finishes, and Clean removes
 * both subscriptions.
 */
using UnityEngine;

using JalleTra;

public class VideoAdController : MonoBehaviour {

    public delegate void OnAdUnavailable();
    public delegate void OnAdClosed();

    public OnAdUnavailable OnAdUnavailableEvent;
    public OnAdClosed OnAdClosedEvent;

    string zoneString;

    public void Init() {
        Debug.Log("Init AdColony");
        AdColony.OnAdAvailabilityChange += OnAdAvailabilityChange;
        AdColony.OnVideoFinished += OnVideoFinished;

        // The zone id stays null until VideoAdHelper.InitVideoAd has run, so that call must come
        // first.
        zoneString = GameManager.Instance.videoAdHelper.GetZoneID();
    }

    public void Clean() {
        AdColony.OnAdAvailabilityChange -= OnAdAvailabilityChange;
        AdColony.OnVideoFinished -= OnVideoFinished;
    }

    public void PlayVideoAd() {
        if (AdColony.IsVideoAvailable(zoneString)) {
            Debug.Log("AdColony available");
            Debug.Log("Start play AdColony");
            AdColony.ShowVideoAd(zoneString);
        } else {
            Debug.Log("Not available AdColony");
            if (OnAdUnavailableEvent != null) {
                OnAdUnavailableEvent();
            }
        }
        // After a play attempt, availability changes no longer raise OnAdUnavailableEvent. Only
        // the finish handler stays subscribed until Clean.
        AdColony.OnAdAvailabilityChange -= OnAdAvailabilityChange;
    }


    void OnAdAvailabilityChange(bool availability, string zoneId) {
        Debug.Log("Video availability change");

        // Availability changes are ignored while ads are disabled.
        if (!GameManager.Instance.bIsAdsEnabled) {
            Debug.Log("Not need show video ad");
            return;
        }

        if (!availability || zoneId.Equals(null) || zoneId == null) {
            if (OnAdUnavailableEvent != null) {
                OnAdUnavailableEvent();
            }
        }
    }


    /// <summary>
    /// adWasShown is ignored, so OnAdClosedEvent fires whether or not the video played.
    /// </summary>
    void OnVideoFinished(bool adWasShown) {
        Debug.Log("AdColony FINISH");
        if (OnAdClosedEvent != null) {
            OnAdClosedEvent();
        }
    }
}
