#region Using statements

using UnityEngine;
using JalleTra;

#endregion

/// <summary>
/// Opens the first CollectedItemsCount slots and closes the rest.
/// </summary>
public class ItemsOpeningUIController : MonoBehaviour 
{
	/// <summary>
	/// The array items menu. Need for hide and show items on start
	/// </summary>
	/// 
	[SerializeField]
	ItemController[] itemsMas;

	void OnEnable()
	{
		ShowAndHideItems ();
	}

	/// <summary>
	/// show and hide items
	/// </summary>
	public void ShowAndHideItems()
	{
		// Equals(null) also catches a Unity reference to a destroyed object.
		if(itemsMas == null || itemsMas.Equals(null))
		{
			Debug.Log("Items massive is null");
			return;
		}
		
		int countItems = GameManager.Instance.CollectedItemsCount;
		// Nothing changes when more items are collected than there are slots.
		if(itemsMas.Length < countItems)
		{
			Debug.Log("Items massive count != CollectedItemsCount");
			return;
		}

		Debug.Log("Items count = " + countItems);

		for (int i = 0; i < countItems; i++)
		{
			itemsMas[i].OpenItem();
		}
		
		for (int i = countItems; i < itemsMas.Length; i++)
		{
			itemsMas[i].CloseItem();
		}

	}
}
