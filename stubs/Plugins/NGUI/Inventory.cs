// Stand-in for NGUI's example inventory (InvBaseItem, InvGameItem, InvDatabase, InvEquipment, UIItemSlot, UIItemStorage): item templates, items, equipment slots and storage that the game's slot and equip scripts build on.
using System.Collections.Generic;
using UnityEngine;

/// <summary>An item template: its id, name, the slot it goes in and its level range.</summary>
[System.Serializable]
public class InvBaseItem
{
	public enum Slot
	{
		None,
		Weapon,
		Shield,
		Body,
		Shoulder,
		Bracers,
		Boots,
		Trinket,
		_LastDoNotUse,
	}

	public int id16;
	public string name;
	public Slot slot = Slot.None;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
	public Color color = Color.white;
	public UIAtlas iconAtlas;
	public string iconName = "";
}

/// <summary>An item made from a template, with a quality and a level.</summary>
[System.Serializable]
public class InvGameItem
{
	public enum Quality
	{
		Broken,
		Cursed,
		Damaged,
		Worn,
		Sturdy,
		Polished,
		Improved,
		Crafted,
		Superior,
		Enchanted,
		Epic,
		Legendary,
		_LastDoNotUse,
	}

	public Quality quality = Quality.Sturdy;
	public int itemLevel = 1;

	[SerializeField]
	private int mBaseItemID;
	private InvBaseItem mBaseItem;

	public InvGameItem(int id, InvBaseItem bi)
	{
		mBaseItemID = id;
		mBaseItem = bi;
	}

	/// <summary>The template, looked up by id when the item was made without it.</summary>
	public InvBaseItem baseItem
	{
		get
		{
			if (mBaseItem == null)
			{
				mBaseItem = InvDatabase.FindByID(mBaseItemID);
			}
			return mBaseItem;
		}
	}

	public string name
	{
		get
		{
			return baseItem != null ? quality + " " + baseItem.name : null;
		}
	}
}

/// <summary>
/// A database of item templates. Every enabled database is in <see cref="list"/>; an item id holds the
/// database id in its high 16 bits and the template's id16 in its low 16 bits.
/// </summary>
public class InvDatabase : MonoBehaviour
{
	private static List<InvDatabase> mList = new List<InvDatabase>();

	public int databaseID;
	public List<InvBaseItem> items = new List<InvBaseItem>();

	public static InvDatabase[] list
	{
		get
		{
			return mList.ToArray();
		}
	}

	protected virtual void OnEnable()
	{
		if (!mList.Contains(this))
		{
			mList.Add(this);
		}
	}

	protected virtual void OnDisable()
	{
		mList.Remove(this);
	}

	/// <summary>The template with the id (database id in the high 16 bits, id16 in the low), or null.</summary>
	public static InvBaseItem FindByID(int id32)
	{
		int dbID = (id32 >> 16) & 0xFFFF;
		int id16 = id32 & 0xFFFF;
		foreach (InvDatabase db in mList)
		{
			if (db.databaseID != dbID)
			{
				continue;
			}
			foreach (InvBaseItem item in db.items)
			{
				if (item.id16 == id16)
				{
					return item;
				}
			}
		}
		return null;
	}
}

/// <summary>The items worn, one per slot.</summary>
public class InvEquipment : MonoBehaviour
{
	private InvGameItem[] mItems;

	/// <summary>Puts the item in its template's slot; returns what was there before (the item itself when it cannot be worn).</summary>
	public InvGameItem Equip(InvGameItem item)
	{
		if (item == null || item.baseItem == null)
		{
			return item;
		}
		return Replace(item.baseItem.slot, item);
	}

	/// <summary>Puts the item in the slot (empties it when null); returns what was there before, or the item when it does not fit the slot.</summary>
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		InvBaseItem baseItem = item != null ? item.baseItem : null;
		if (slot == InvBaseItem.Slot.None || (baseItem != null && baseItem.slot != slot))
		{
			return item;
		}
		if (mItems == null)
		{
			mItems = new InvGameItem[(int)InvBaseItem.Slot._LastDoNotUse];
		}
		int index = (int)slot - 1;
		InvGameItem previous = mItems[index];
		mItems[index] = item;
		return previous;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot)
	{
		if (slot == InvBaseItem.Slot.None || mItems == null)
		{
			return null;
		}
		return mItems[(int)slot - 1];
	}
}

/// <summary>
/// A slot showing an item. Subclasses say which item it shows and how one is put in; a click swaps the
/// slot's item with the one being dragged.
/// </summary>
public abstract class UIItemSlot : MonoBehaviour
{
	/// <summary>The item being carried between slots.</summary>
	protected static InvGameItem mDraggedItem;

	public UISprite icon;
	public UIWidget background;
	public UILabel label;

	private InvGameItem mItem;

	protected abstract InvGameItem observedItem { get; }

	/// <summary>Puts the item in the slot and returns what was there (or the item when it was refused).</summary>
	protected abstract InvGameItem Replace(InvGameItem item);

	protected virtual void OnClick()
	{
		if (mDraggedItem != null)
		{
			mDraggedItem = Replace(mDraggedItem);
		}
		else if (observedItem != null)
		{
			mDraggedItem = Replace(null);
		}
		UpdateView();
	}

	protected virtual void Update()
	{
		if (observedItem != mItem)
		{
			UpdateView();
		}
	}

	/// <summary>Shows the observed item's icon and name.</summary>
	private void UpdateView()
	{
		mItem = observedItem;
		InvBaseItem baseItem = mItem != null ? mItem.baseItem : null;
		if (label != null)
		{
			label.text = mItem != null ? mItem.name : "";
		}
		if (icon != null)
		{
			if (baseItem == null || baseItem.iconAtlas == null)
			{
				icon.enabled = false;
			}
			else
			{
				icon.atlas = baseItem.iconAtlas;
				icon.spriteName = baseItem.iconName;
				icon.enabled = true;
			}
		}
		if (background != null)
		{
			background.color = baseItem != null ? baseItem.color : Color.white;
		}
	}
}

/// <summary>A grid of storage slots holding up to maxItemCount items.</summary>
public class UIItemStorage : MonoBehaviour
{
	public int maxItemCount = 8;

	[SerializeField]
	private List<InvGameItem> mItems = new List<InvGameItem>();

	public List<InvGameItem> items
	{
		get
		{
			while (mItems.Count < maxItemCount)
			{
				mItems.Add(null);
			}
			return mItems;
		}
	}

	public InvGameItem GetItem(int slot)
	{
		return slot >= 0 && slot < items.Count ? mItems[slot] : null;
	}

	/// <summary>Puts the item in the slot; returns what was there (the item itself when the slot does not exist).</summary>
	public InvGameItem Replace(int slot, InvGameItem item)
	{
		if (slot < 0 || slot >= items.Count)
		{
			return item;
		}
		InvGameItem previous = mItems[slot];
		mItems[slot] = item;
		return previous;
	}
}
