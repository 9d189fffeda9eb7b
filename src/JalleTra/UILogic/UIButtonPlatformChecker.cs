/*
 * Sets a button's visibility in Awake. The bonus button stays active, while the more-games and
 * Facebook buttons are always deactivated.
 */
using UnityEngine;

namespace JalleTra.UILogic
{
	public class UIButtonPlatformChecker : MonoBehaviour 
	{
		public enum UIButtonType 
		{
			btn_MoreGames,
			btn_Bonus,
			btn_Facebook
		}
		public UIButtonType currentButtonType = UIButtonType.btn_Bonus;
		
		void Awake()
		{
			switch(currentButtonType)
			{
			case UIButtonType.btn_Bonus:
				break;
			case UIButtonType.btn_MoreGames:
				base.gameObject.SetActive(false);
				break;
			case UIButtonType.btn_Facebook:
				base.gameObject.SetActive(false);
				break;
			}
		}
	}
}
