using UnityEngine;

namespace JalleTra.UILogic
{
	public class WinGameMenuController : MonoBehaviour 
	{
		[SerializeField]
		public UILabel mentorText;
		private GameManager manager;

		private void Awake ()
		{
			if(manager == null || manager.Equals(null)){
				manager = GameManager.Instance;
			}
		}

		private void OnDestroy()
		{
			if(manager != null && !manager.Equals(null)){				
				manager = null;
			}
		}

#if UNITY_ANDROID
		private void Update () 
		{
            if (Application.platform == RuntimePlatform.Android)
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    OnProceedButtonClick();
                }
            }
		}
#endif
		
		private void OnEnable ()
		{
			if(manager.IsSecretRoom){
				mentorText.text = Localization.Get("mentor_win_game_text");
			}else if(manager.IsItemCollected){
				mentorText.text = Localization.Get("mentor_end_with_items");
			}else{
				mentorText.text = Localization.Get("mentor_not_full_end_purchased");
			}
		}

		public void OnProceedButtonClick()
		{
			manager.AudioManager.PlaySound("Tap the screen");
			if(manager.IsSecretRoom){
				manager.lastTransition[TransitionMenuType.transition_MoreGamesAndroid] = "StartMenu";
				Application.LoadLevel("MoreGamesMenu");
                return;
			}
			if(!manager.IsItemCollected)
            {
				manager.lastTransition[TransitionMenuType.transition_MoreGamesAndroid] = "StartMenu";
				manager.lastTransition[TransitionMenuType.transition_SecretRoom] = "MoreGamesMenu";
				Application.LoadLevel("ItemCollectionStatus");
				return;
			}

			//show loader
			GameObject alert = (GameObject)Instantiate(Resources.Load(GameConstants.AlertPrefabName, typeof(GameObject)));
			alert.AddComponent<LoadingScreenController>();
			alert.GetComponent<AlertUIController> ().SetAlertState (UIMiniMenuState.state_Loading);
			manager.IsSecretRoom = true;
			
			Application.LoadLevel("SecretRoom");			
		}
	}
}
