using System;
using UnityEngine;
using JalleTra;
using JalleTra.UILogic;

/// <summary>
/// Downloads a pack's content behind the loading alert, then loads the scene or calls back.
/// </summary>
public class DownloadPackComponent : MonoBehaviour
{
    public delegate void DownloadPackDoneDelegate(bool success);

    public void LoadSceneAtPackFromGame(GamePack gamePack, string sceneName, DownloadPackDoneDelegate callback, AlertUIController alertUIController)
    {
        throw new NotImplementedException("issue 9");
    }

    public void LoadSceneAtPackFromSelectMenu(GamePack gamePack, string sceneName, DownloadPackDoneDelegate callback, AlertUIController alertUIController)
    {
        throw new NotImplementedException("issue 9");
    }

    public void LoadPackFromBonusMenu(GamePack gamePack, DownloadPackDoneDelegate callback, AlertUIController alertUIController)
    {
        throw new NotImplementedException("issue 9");
    }
}
