/*
 * Static entry points for starting a pack load. Each call instantiates a new copy of the
 * Prefabs/DownloadPack prefab from Resources and hands the request to that copy's
 * DownloadPackComponent. The callback and optional alert controller are passed through unchanged,
 * and the component reports back through the callback.
 */
using UnityEngine;

using JalleTra;
using JalleTra.UILogic;

/// <summary>
/// Download pack.
/// Public interface for download!
/// </summary>
public class DownloadPack
{
    public static void LoadSceneAtPackFromGame(GamePack gamePack, string sceneName, DownloadPackComponent.DownloadPackDoneDelegate callback, AlertUIController alertUIController = null)
    {
        // Every call builds a separate instance, so two calls in a row drive two independent
        // components; nothing in this class keeps or destroys the instance.
        GameObject downloadPack = Object.Instantiate(Resources.Load("Prefabs/DownloadPack", typeof(GameObject))) as GameObject;
        downloadPack.GetComponent<DownloadPackComponent>().LoadSceneAtPackFromGame(gamePack, sceneName, callback, alertUIController);
    }

    public static void LoadSceneAtPackFromSelectMenu(GamePack gamePack, string sceneName, DownloadPackComponent.DownloadPackDoneDelegate callback, AlertUIController alertUIController = null)
    {
        GameObject downloadPack = Object.Instantiate(Resources.Load("Prefabs/DownloadPack", typeof(GameObject))) as GameObject;
        downloadPack.GetComponent<DownloadPackComponent>().LoadSceneAtPackFromSelectMenu(gamePack, sceneName, callback, alertUIController);
    }

    /// <summary>
    /// Unlike the two scene methods, this one passes only the pack, with no scene name.
    /// </summary>
    public static void LoadPackFromBonusMenu(GamePack gamePack, DownloadPackComponent.DownloadPackDoneDelegate callback, AlertUIController alertUIController = null)
    {
        GameObject downloadPack = Object.Instantiate(Resources.Load("Prefabs/DownloadPack", typeof(GameObject))) as GameObject;
        downloadPack.GetComponent<DownloadPackComponent>().LoadPackFromBonusMenu(gamePack, callback, alertUIController);
    }
}
