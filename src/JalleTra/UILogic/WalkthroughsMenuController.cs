using UnityEngine;

namespace JalleTra.UILogic
{
	public class WalkthroughsMenuController : MonoBehaviour
	{
        public WalkthroughsPrefabsController walkUIController;

		public GameObject leftButton;
		public GameObject rightButton;

		void Start ()
		{
            walkUIController.Start();
			CheckButtons();
		}

		private void CheckButtons()
		{
            if (walkUIController.StartPrefabIndex == 0)
			{
				leftButton.SetActive(false);
			} else {
				leftButton.SetActive(true);
			}

			int lastIndex = PackConfigManager.Instance.GetFullLevelList().Count - 3;

            if (walkUIController.isSecretRoom)
                lastIndex++;

            if (walkUIController.StartPrefabIndex >= lastIndex)
			{
				rightButton.SetActive(false);
			} else {
				rightButton.SetActive(true);
			}
		}

#if UNITY_ANDROID
		void Update () 
		{
            if (Application.platform == RuntimePlatform.Android)
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    OnBackButtonClick();
                }
            }
		}
#endif

		public void OnBackButtonClick(){
			GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            if (GameManager.Instance.GameMenuController != null)
            {
                GameManager.Instance.GameMenuController.MakeTransition(GameManager.Instance.lastTransition[TransitionMenuType.transition_Walkthroughs]);
            }
            else
            {
                    Application.LoadLevel(GameManager.Instance.lastTransition[TransitionMenuType.transition_Walkthroughs]);
            }
		}

		public void OnBonusMenuClick(){
			GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            if (GameManager.Instance.GameMenuController != null)
            {
                GameManager.Instance.GameMenuController.MakeTransition("BonusMenu");
            }
            else
            {
                Application.LoadLevel("BonusMenu");
            }
		}
	
		public void OnMoreGamesClick(){
			GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            if (GameManager.Instance.GameMenuController != null)
            {
				GameManager.Instance.lastTransition[TransitionMenuType.transition_MoreGamesAndroid] = "WalkthroughsMenu";
                GameManager.Instance.GameMenuController.MakeTransition("MoreGamesMenu");
            }
            else
            {
				GameManager.Instance.lastTransition[TransitionMenuType.transition_MoreGamesAndroid] = "WalkthroughsMenu";
                Application.LoadLevel("MoreGamesMenu");
            }
		}

		public void OnLeftButtonClick()
        {
			GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            if(walkUIController != null){
				walkUIController.MovePrefabsToSide(walkUIController.StartPrefabIndex - 1, false);
				CheckButtons();
			}
		}

		public void OnRightButtonClick()
        {
			GameManager.Instance.AudioManager.PlaySound("Tap the screen");
			if(walkUIController != null){
				walkUIController.MovePrefabsToSide(walkUIController.StartPrefabIndex + 1, true);
				CheckButtons();
			}
		}

		public void OnFacebookButtonClick()
		{
			GameManager.Instance.AudioManager.PlaySound("Tap the screen");
		}
	}
}
