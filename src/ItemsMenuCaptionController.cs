using UnityEngine;
using JalleTra;

/// <summary>
/// Items menu caption controller. Show 2 types captions, when open item and when closed item
/// </summary>
public class ItemsMenuCaptionController : MonoBehaviour 
{
    /// <summary>
    /// Text is picked on every enable, so it follows purchases made while the menu was hidden.
    /// </summary>
    void OnEnable()
	{
		if(GameManager.Instance.IsItemCollected)
		{
			gameObject.GetComponent<UILabel>().text = Localization.Get("items_collected");
		}
		else
		{
			gameObject.GetComponent<UILabel>().text = Localization.Get("buy_to_unlock");
		}
	}

}
