/*
 * Extends the gameplay button handler to decide once, on Start, whether GameManager should request
 * a rating prompt. A prompt is wanted only if the player has not rated yet, the first pack is
 * active, the level index is 3 or 7, and that index is above the last level at which a rating was
 * recorded. The rating fields are read from and written back to the user settings on every access.
 */
using Storage;
using UnityEngine;
namespace JalleTra.UILogic
{
	public class UIGamePlayPanelControllerWithRate : UIGamePlayPanelController
	{
	    private bool rateAlertCreated = false;
        private GameObject rateAlert;

        private void Start()
        {
            if (!WasRate && NeedToShowRateMenu())
            {
                GameManager.Instance.NeedRate = true;
            }
            else
            {
                GameManager.Instance.NeedRate = false;
            }
        }

        private bool NeedToShowRateMenu()
        {
            bool needRate = false;
            if (PackConfigManager.Instance.ActualPackIndex == 0)
            {
                if (PackConfigManager.Instance.ActualLevelIndex == 3 || PackConfigManager.Instance.ActualLevelIndex == 7)
                {
                    needRate = true;
                }
            }

            // For example, with LastRatedLevel at 3, level 3 gives no prompt, but level 7 still
            // does.
            if (needRate && LastRatedLevel >= PackConfigManager.Instance.ActualLevelIndex)
            {
                needRate = false;
            }
            return needRate;
           
        }

        #region UserPrefs

        public static bool WasRate
        {
            get
            {
                UserPrefs userPrefs = (UserPrefs)SettingsSystem.UserSettings.Get(typeof(UserPrefs));
                return userPrefs.WasRate;
            }
            set
            {
                // The setter persists immediately by storing the whole UserPrefs object back into
                // the user settings.
                UserPrefs userPrefs = (UserPrefs)SettingsSystem.UserSettings.Get(typeof(UserPrefs));
                userPrefs.WasRate = value;
                SettingsSystem.UserSettings.Set(userPrefs);
            }
        }

        public static int LastRatedLevel
        {
            get
            {
                UserPrefs userPrefs = (UserPrefs)SettingsSystem.UserSettings.Get(typeof(UserPrefs));
                return userPrefs.LastRateLevel;
            }
            set
            {
                UserPrefs userPrefs = (UserPrefs)SettingsSystem.UserSettings.Get(typeof(UserPrefs));
                userPrefs.LastRateLevel = value;
                SettingsSystem.UserSettings.Set(userPrefs);
            }
        }
        #endregion
    }

}
