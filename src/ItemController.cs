using UnityEngine;

/// <summary>
/// One item slot in the items menu; the sign sprite marks whether the item is opened.
/// </summary>
public class ItemController : MonoBehaviour 
{
	
	/// <summary>
	/// item sprite.
	/// </summary>
	[SerializeField]
	private UISprite ownItemSprite;
	
	/// <summary>
	/// Gets the sign item sprite. At start we never show this sprite. set only true, when we open the item
	/// </summary>
	[SerializeField]
	private UISprite signItemSprite;
	
	public void OpenItem()
	{
	    // Both states set the same sprite name; only the sign sprite tells them apart.
	    ownItemSprite.spriteName = "art_token";
		signItemSprite.enabled = true;
	}

	public void CloseItem()
	{
        ownItemSprite.spriteName = "art_token";
		signItemSprite.enabled = false;
	}
	
	public UISprite GetSignItemSprite()
	{
		return signItemSprite;
	}
}
