using UnityEngine;

namespace JalleTra.UILogic
{
/// <summary>
/// Select level menu controller.
/// </summary>
public class SelectLevelMenuController : MonoBehaviour
{
	/// <summary>
	/// Script that controle displaing prefabs with levels
	/// </summary>
	public SelectLevelPrefabsController levelUIController;
	/// <summary>
	/// The left button, that you must display, if you want to see levels on the left
	/// </summary>
	public GameObject leftButton;
	
	/// <summary>
	/// The right button, that you must display, if you want to see levels on the right
	/// </summary>
	public GameObject rightButton;
	
	void Start()
	{
		// Called directly so StartPrefabIndex is set before CheckButtons; wasInit keeps Unity's
		// own Start from running it twice.
		levelUIController.Start ();
		CheckButtons();	
		// Bonus menu returns to StartMenu by default until the bonus button records
		// SelectLevelMenu.
		GameManager.Instance.lastTransition[TransitionMenuType.transition_Bonus] = "StartMenu";
	}
	
	/// <summary>
	/// Check if buttons is active and hide not activebuttons
	/// </summary>
	void CheckButtons()
	{
		if(levelUIController.StartPrefabIndex == 0)
		{
			leftButton.SetActive(false);
		}
		else
		{
			leftButton.SetActive(true);
		}
		
		// Three cards show at once, so with 10 levels Right hides from index 7.
		if(levelUIController.StartPrefabIndex >= PackConfigManager.Instance.GetFullLevelList().Count - 3)
		{
			rightButton.SetActive(false);
		}
		else
		{
			rightButton.SetActive(true);
		}
	}
	
	void Update()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			if (Input.GetKeyDown (KeyCode.Escape)) 
			{
				OnBackButtonClick();
			}
		}
	}
	
	/// <summary>
	/// Notifies the controller, that press back button
	/// </summary>
	public void OnBackButtonClick()
	{
		GameManager.Instance.AudioManager.PlaySound("Tap the screen");
		Application.LoadLevel("StartMenu");
	}
	
	/// <summary>
	/// Notifies the controller, that press bonus menu button.
	/// </summary>
	public void OnBonusMenuClick()
	{
		GameManager.Instance.AudioManager.PlaySound("Tap the screen");
		GameManager.Instance.lastTransition[TransitionMenuType.transition_Bonus] = "SelectLevelMenu";
			
		Application.LoadLevel("BonusMenu");
	}
	
	/// <summary>
	/// Notifies the controller, that press secret room button
	/// </summary>
	public void OnSecretRoomButtonClick()
	{
		GameManager.Instance.AudioManager.PlaySound("Tap the screen");
		GameManager.Instance.lastTransition[TransitionMenuType.transition_SecretRoom] = "SelectLevelMenu";
		// Collected items go straight to the secret room behind a loading alert; otherwise the
		// status screen opens.
		if(GameManager.Instance.IsItemCollected == true)
		{
			//start play video
			GameObject loadingWindow = Instantiate(Resources.Load(GameConstants.AlertPrefabName, typeof(GameObject))) as GameObject;
			// The loading alert is created from a resource because the scene has none.
			loadingWindow.AddComponent<LoadingScreenController>();
			
			loadingWindow.GetComponent<AlertUIController>().SetAlertState(UIMiniMenuState.state_Loading);
			
			GameManager.Instance.IsSecretRoom = true;
			Application.LoadLevel("SecretRoom");
		}
		else
		{
			Application.LoadLevel("ItemCollectionStatus");
		}
	}

	/// <summary>
	/// Notifies the controller, that press more games button.
	/// </summary>
	public void OnMoreGamesButtonClick()
	{
		GameManager.Instance.AudioManager.PlaySound("Tap the screen");
		GameManager.Instance.lastTransition[TransitionMenuType.transition_MoreGamesAndroid] = "SelectLevelMenu";
		Application.LoadLevel("MoreGamesMenu");
	}
	
	/// <summary>
	/// Notifies the controller, that press left button.
	/// </summary>
	public void OnLeftButtonClick()
	{
		GameManager.Instance.AudioManager.PlaySound("Tap the screen");
		if(levelUIController != null)
		{
			// CheckButtons runs right after the move starts; the index changes at once, not when
			// the animation ends.
			levelUIController.MovePrefabsToSide(levelUIController.StartPrefabIndex - 1, false);
			CheckButtons();
		}
	}
	
	/// <summary>
	/// Notifies the controller, that press right button.
	/// </summary>
	public void OnRightButtonClick()
	{
		GameManager.Instance.AudioManager.PlaySound("Tap the screen");
		if(levelUIController != null)
		{
			levelUIController.MovePrefabsToSide(levelUIController.StartPrefabIndex + 1, true);
			CheckButtons();
		}
	}
	
	/// <summary>
	/// Notifies the controller, that press facebook button.
	/// </summary>
	public void OnFacebookButtonClick()
	{
		// Plays the tap sound only.
		GameManager.Instance.AudioManager.PlaySound("Tap the screen");
	}
	
}

}
