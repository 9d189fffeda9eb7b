// Plain stand-ins for the ad services MoPub and AdColony. No ad network is reached: an ad that is
// asked for is over at once, and each service answers through its events as the game expects; the
// banner shown or removed goes to the engine's log.
using System;

public static class MoPubController
{
    public static event Action OnInterstitialDismissedEvent;
    public static event Action OnInterstitialClickedEvent;
    public static event Action OnInterstitialFailedEvent;

    public static string AdUnitId { get; private set; }
    public static string InterstitialAdUnitId { get; private set; }

    /// <summary>Takes the banner and interstitial keys from the game's settings.</summary>
    public static void Init(string adUnitId, string interstitialAdUnitId)
    {
        AdUnitId = adUnitId;
        InterstitialAdUnitId = interstitialAdUnitId;
    }

    private static bool bannerShown;

    /// <summary>Shows the banner of the banner key at the position: here a line in the engine's log.</summary>
    public static void CreateBanner(MoPubAdPosition position)
    {
        bannerShown = true;
        UnityEngine.Debug.Log("MoPub banner " + AdUnitId + " shown at " + position);
    }

    /// <summary>Removes the banner, if one is shown.</summary>
    public static void DestroyBanner()
    {
        if (bannerShown)
        {
            bannerShown = false;
            UnityEngine.Debug.Log("MoPub banner " + AdUnitId + " removed");
        }
    }

    /// <summary>Without a key the interstitial fails; with one it is shown and dismissed.</summary>
    public static void ShowInterstitialAd()
    {
        var handler = string.IsNullOrEmpty(InterstitialAdUnitId) ? OnInterstitialFailedEvent : OnInterstitialDismissedEvent;
        UnityEngine.Debug.Log("MoPub interstitial " + (string.IsNullOrEmpty(InterstitialAdUnitId) ? "failed" : "shown"));
        if (handler != null)
        {
            handler();
        }
    }
}

public static class AdColony
{
    public static Action<bool, string> OnAdAvailabilityChange;
    public static Action<bool> OnVideoFinished;

    private static string[] zones = new string[0];

    /// <summary>Configures the zones; each becomes available at once.</summary>
    public static void Configure(string appVersion, string appId, params string[] zoneIds)
    {
        zones = zoneIds;
        foreach (var zone in zoneIds)
        {
            if (OnAdAvailabilityChange != null)
            {
                OnAdAvailabilityChange(true, zone);
            }
        }
    }

    public static bool IsVideoAvailable(string zoneId)
    {
        return zoneId != null && Array.IndexOf(zones, zoneId) >= 0;
    }

    /// <summary>Plays the zone's video, which ends at once.</summary>
    public static bool ShowVideoAd(string zoneId)
    {
        bool shown = IsVideoAvailable(zoneId);
        UnityEngine.Debug.Log("AdColony video " + (shown ? "shown" : "unavailable"));
        if (OnVideoFinished != null)
        {
            OnVideoFinished(shown);
        }
        return shown;
    }
}
