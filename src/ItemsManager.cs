/*
 * Fills the sidebar with one button per ItemAsset of a doll and tracks one worn Item per group. A
 * click on a locked button starts a purchase, while an unlocked click or pick creates a new Item
 * that is sent to attach or dragged. When a drag stops, the item attaches if it is within
 * AttachDistance of its AttachPos; otherwise it is taken off. An item's attach goes through Wear,
 * which takes off the group's previous item, and then raises OnItemAttached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes a sidebar button per item of the chosen doll and puts items on the doll: one item a Group,
/// so a new one takes off what its Group wore.
/// </summary>
public class ItemsManager : MonoBehaviour
{
	public ItemButton ItemButtonPrefab;
	public Item ItemPrefab;
	public Transform ButtonsContainer;
	public float ButtonsSpacing = 110.0f;
	/// <summary>
	/// Worn items live here; ItemAsset.AttachPos is local to it.
	/// </summary>
	public Transform ItemsContainer;
	public float AttachDistance = 60.0f;

	public event Action<Item> OnItemAttached;

	private Dictionary<ItemAsset.GroupEnum, Item> _wornItems = new Dictionary<ItemAsset.GroupEnum, Item>();

	public void InitWithDollData(DollData dollData)
	{
		int slot = 0;
		foreach (ItemAsset itemAsset in dollData.ItemAssetsList)
		{
			ItemButton button = Instantiate(ItemButtonPrefab) as ItemButton;
			button.name = itemAsset.name;
			button.transform.parent = ButtonsContainer;
			// Slot k goes to local y -k*ButtonsSpacing, so with 110 the third button, slot 2, sits
			// at -220.
			button.transform.localPosition = new Vector3(0, -slot * ButtonsSpacing, 0);
			button.ItemAsset = itemAsset;
			button.Sprite.SetSprite(itemAsset.ButtonSpriteCollection.spriteCollection, itemAsset.ButtonSpriteId);
			button.Unlock(IAPManager.IsProductUnlocked(itemAsset.IAP_ID));
			button.OnItemButtonClicked += OnItemButtonClicked;
			button.OnItemButtonPicked += OnItemButtonPicked;
			slot++;

			// Default items skip dragging and are placed at AttachPos and worn at once, so a later
			// default item of the same group takes off an earlier one.
			if (itemAsset.DefaultItem)
			{
				Item item = CreateItem(itemAsset);
				item.transform.localPosition = itemAsset.AttachPos;
				Wear(item);
			}
		}
	}

	private Item CreateItem(ItemAsset itemAsset)
	{
		Item item = Instantiate(ItemPrefab) as Item;
		item.name = itemAsset.name;
		item.transform.parent = ItemsContainer;
		item.SetItemAsset(itemAsset);
		item.OnItemStopDrag += OnItemStopDrag;
		item.OnItemAttach += OnItemAttach;
		return item;
	}

	private void Wear(Item item)
	{
		Item worn;
		// The worn != item test keeps an item that is attached again from taking itself off.
		if (_wornItems.TryGetValue(item.ItemAsset.Group, out worn) && worn != item)
		{
			TakeOff(worn);
		}
		_wornItems[item.ItemAsset.Group] = item;
		item.Placed = true;
	}

	private void TakeOff(Item item)
	{
		Item worn;
		// The entry is removed only when it is this item, so discarding an item that was never
		// worn leaves its group's worn item in place.
		if (_wornItems.TryGetValue(item.ItemAsset.Group, out worn) && worn == item)
		{
			_wornItems.Remove(item.ItemAsset.Group);
		}
		item.Placed = false;
		item.FadeOut();
		Destroy(item.gameObject, 0.5f);
	}

	private void OnItemButtonClicked(ItemButton button)
	{
		if (!IAPManager.IsProductUnlocked(button.ItemAsset.IAP_ID))
		{
			Dictionary<string, string> dict = new Dictionary<string, string>();
			dict.Add("ItemID", button.ItemAsset.IAP_ID);
			AnalyticsTracker.LogEvent(AnalyticsTrackerEvents.CLICKED_LOCKED_ITEM, dict);

			IAPManager.BuyProduct(button.ItemAsset.IAP_ID);
			return;
		}

		CreateItem(button.ItemAsset).PickupAndAttach(button.transform.position);
	}

	private void OnItemButtonPicked(ItemButton button)
	{
		if (!IAPManager.IsProductUnlocked(button.ItemAsset.IAP_ID))
		{
			return;
		}

		CreateItem(button.ItemAsset).Pickup(Camera.main.ScreenToWorldPoint(Input.mousePosition));
	}

	private void OnItemStopDrag(Item item)
	{
		// Both positions are local to ItemsContainer. With AttachPos (0,100,0), an item at
		// (30,140,0) is 50 away and attaches, while one at (0,170,0) is 70 away and is taken off.
		if (Vector3.Distance(item.transform.localPosition, item.ItemAsset.AttachPos) < AttachDistance)
		{
			item.Attach();
		}
		else
		{
			TakeOff(item);
		}
	}

	private void OnItemAttach(Item item)
	{
		Wear(item);

		if (OnItemAttached != null)
		{
			OnItemAttached(item);
		}
	}
}
