/*
 * Reads the AdColony settings, puts the app's bundle version in place of the {v} placeholder in
 * the configured app version, and configures AdColony. GetZoneID returns the zone id stored by
 * InitVideoAd, which is null until that has run.
 */
using UnityEngine;

using JalleTra;

public class VideoAdHelper
{
    string appVersion;
    string appId;

    string zoneString;

    public void InitVideoAd() {
        AdsSettings adsSettings = (AdsSettings)SettingsSystem.ApplicationSettings.Get(typeof(AdsSettings));
        AppSettings application = (AppSettings)SettingsSystem.ApplicationSettings.Get(typeof(AppSettings));
        appVersion = adsSettings.AdColonyAppVersion.Replace("{v}", application.bundleVersion);
        appId = adsSettings.AdColonyAppId;
        zoneString = adsSettings.AdColonyZoneId;

        Debug.Log("Ad colony config INIT, app id = " + appId + ", and zone string = " + zoneString);
        AdColony.Configure(appVersion, appId, zoneString);
    }

    public string GetZoneID() {
        return zoneString;
    }
}
