using System;
using UnityEngine;
using JalleTra;
using JalleTra.UILogic;

/// <summary>
/// Downloads a pack's content behind the loading alert, then loads the scene or calls back.
/// </summary>
public class DownloadPackComponent : MonoBehaviour
{
    /// <summary>
    /// Called once the pack's content is downloaded; a failed download shows the alert's download
    /// error instead.
    /// </summary>
    public delegate void DownloadPackDoneDelegate();

    private string sceneName;
    private DownloadPackDoneDelegate callback;
    private AlertUIController alertUIController;

    public void LoadSceneAtPackFromGame(GamePack gamePack, string sceneName, DownloadPackDoneDelegate callback, AlertUIController alertUIController)
    {
        DownloadPackContent(gamePack, sceneName, callback, alertUIController);
    }

    public void LoadSceneAtPackFromSelectMenu(GamePack gamePack, string sceneName, DownloadPackDoneDelegate callback, AlertUIController alertUIController)
    {
        DownloadPackContent(gamePack, sceneName, callback, alertUIController);
    }

    public void LoadPackFromBonusMenu(GamePack gamePack, DownloadPackDoneDelegate callback, AlertUIController alertUIController)
    {
        DownloadPackContent(gamePack, null, callback, alertUIController);
    }

    /// <summary>
    /// Shows the loading alert, when there is one, and downloads the pack's link; sceneName null
    /// means no scene is loaded afterwards.
    /// </summary>
    private void DownloadPackContent(GamePack gamePack, string sceneName, DownloadPackDoneDelegate callback, AlertUIController alertUIController)
    {
        this.sceneName = sceneName;
        this.callback = callback;
        this.alertUIController = alertUIController;
        if (this.alertUIController != null)
        {
            this.alertUIController.SetAlertState(UIMiniMenuState.state_Loading);
        }
        WWWLoading.CreateLoading().DownloadObject(gamePack.DownloadLink, PackContentLoaded);
    }

    /// <summary>
    /// The loading alert stays up while a scene loads; without a scene it is closed before the
    /// callback.
    /// </summary>
    private void PackContentLoaded(WWWLoadingObject loadingObject, string key)
    {
        if (loadingObject.error != WWWLoadingError.None)
        {
            if (this.alertUIController != null)
            {
                this.alertUIController.SetAlertState(UIMiniMenuState.state_DownloadPackError);
            }
        }
        else
        {
            if (this.sceneName == null && this.alertUIController != null)
            {
                this.alertUIController.SetAlertState(UIMiniMenuState.state_Close);
            }
            if (this.callback != null)
            {
                this.callback();
            }
            if (this.sceneName != null)
            {
                Application.LoadLevel(this.sceneName);
            }
        }
        Destroy(gameObject);
    }
}
