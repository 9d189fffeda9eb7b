using UnityEngine;
using System.Collections.Generic;

namespace JalleTra.UILogic
{
/// <summary>
/// class that store and controle items in the mini-map
/// </summary>
public class CollectedItemsUI : MonoBehaviour
{	
	private GameManager manager;
	
	/// <summary>
	/// The first CollectedItemsCount entries are shown and the rest hidden.
	/// </summary>
	[SerializeField]private List<CollectedItem> items = new List<CollectedItem> ();
	
	// Use this for initialization.
	private void Start () 
	{
		// Subscribed before the first refresh, so a count change between the two is not lost.
		GameManager.Instance.onItemsCountChanged += showItems;
		
		showItems(GameManager.Instance.CollectedItemsCount); 
		// Cached so OnDestroy can unsubscribe without going through the singleton.
		manager = GameManager.Instance;
	}
	
	/// <summary>
	/// Show the specified count of items.
	/// </summary>
	private void showItems(int count)
	{
		var i = 0;
		// A count above items.Count is capped; null slots are skipped.
		for (; i < count && i < items.Count; i++)
		{
			
			if (items[i] != null)
			{
				items[i].Hide(false);
			}
		}
		
		for (; i < items.Count;i++)
		{
			if (items[i] != null)
			{
				items[i].Hide(true);
			}
		}
	}
	
	
	public void AddItems(CollectedItem[] newItems)
	{
		items = new List<CollectedItem>();
		// Stored in reverse order, so the last given item is shown first.
		for(int i = newItems.Length - 1; i >= 0; i--)
		{
			items.Add(newItems[i]);
		}    
	}

	/// <summary>
	/// Gets the toolbar items. Use only in code
	/// </summary>
	/// <returns>The items.</returns>
	public IEnumerable<CollectedItem> GetItems()
	{
		return items;
	}

	private void OnDestroy()
	{
		if (manager != null)
		{
			manager.onItemsCountChanged -= showItems;
		}
	}
}

}
