/*
 * Opens the secret room from the bonus menu, but only once the item collection is complete.
 * Otherwise it sends the player to the collection status screen. In both cases BonusMenu is stored
 * first as the place to return to.
 */
using JalleTra;
using UnityEngine;

namespace JalleTra.UILogic
{
public class SecretRoomUIClickController : MonoBehaviour
{
	public BonusMenuController bonusMenu;
	void OnClick() {
		GameManager.Instance.AudioManager.PlaySound("Tap the screen");
		GameManager.Instance.lastTransition[TransitionMenuType.transition_SecretRoom] = "BonusMenu";
		if(GameManager.Instance.IsItemCollected)
		{
			// A loading alert is created from the prefab and given a LoadingScreenController
			// before the scene load starts.
			GameObject alert = Instantiate(Resources.Load(GameConstants.AlertPrefabName, typeof(GameObject))) as GameObject;
			alert.AddComponent<LoadingScreenController>();
			alert.GetComponent<AlertUIController>().SetAlertState(UIMiniMenuState.state_Loading);
			GameManager.Instance.IsSecretRoom = true;
			Application.LoadLevel("SecretRoom");
		}
		else {
			// A GameMenuController is used for the transition when one exists. Otherwise the scene
			// is loaded directly.
			if(GameManager.Instance.GameMenuController != null)
			{
				GameManager.Instance.GameMenuController.MakeTransition("ItemCollectionStatus");
			}
			else {
				Application.LoadLevel("ItemCollectionStatus");
			}
		}
	}
}
}
