/*
 * One purchasable item whose owned count is the number of matching names in the player inventory.
 * Buy checks cash and the limit, then adds the item, charges the price and saves progress. Owned
 * only updates the display.
 */
using UnityEngine;
using System;
using System.Linq;

public class ShopListing : MonoBehaviour
{
	public string itemName;
	
	[Tooltip("Cost of item in cash")]
	public int price = 1000;

	[Tooltip("Maximum number which can be purchased. Zero means unlimited.")]
	public int maxCount = 0;

	[Tooltip("UI element showing amount owned")]
	public UILabel count;
	
	[TextArea(3, 10)]
	public string description;

	public UISprite more, stop;

	public int Owned {
		set {
			count.text = value.ToString();
			count.gameObject.SetActive(value > 0);
			// With maxCount 2 and 2 owned, the more sprite hides and the stop sprite shows. A
			// maxCount of 0 never shows stop.
			more.enabled = (maxCount == 0 || value < maxCount);
			stop.enabled = (maxCount != 0 && !(value < maxCount));
		}
	}

	protected void Start ()
	{
		Owned = UserProgress.Instance.inventory.Where(sl => sl == itemName).Count();
	}
	
	public void Buy()
	{
		if (price <= UserProgress.Instance.cash)
		{
			var inventory = UserProgress.Instance.inventory;
			int numOwned = inventory.Where(sl => sl == itemName).Count();
			if ( maxCount == 0 || numOwned < maxCount )
			{
				inventory.Add(itemName);
				// The count taken before adding, plus one, becomes the new display without
				// counting again.
				this.Owned = numOwned + 1;
				UserProgress.Instance.cash -= price;
				UserProgress.Instance.Save();
			}
			else
			{
				Debug.Log("Have max");
			}
		}
		else
		{
			Debug.Log("Cant afford");
		}
	}
}
