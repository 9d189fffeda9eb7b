using UnityEngine;
using System;

namespace JalleTra.UILogic
{
/// <summary>
/// class for displaying items on the mini-map.
/// </summary>
[RequireComponent(typeof(UISprite))]
public class CollectedItem : MonoBehaviour
{
	/// <summary>
	/// Alpha becomes 0 when hidden and 1 when shown; the sprite stays active.
	/// </summary>
	public void Hide(bool hideItem) 
	{
		UISprite sprite = GetComponent<UISprite>();
		sprite.alpha = Convert.ToInt32(!hideItem);
	} 

	}

}
