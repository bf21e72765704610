using UnityEngine;

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	// Reference to the storage class (where items are added/retrieved from)
	public UIItemStorage storage;

	// Slot number that this script will be observing for changes
	public int slot;

	/// <summary>
	/// Get the item matching the slot this inventory slot is showing.
	/// </summary>

	override protected InvGameItem observedItem
	{
		get
		{
			// With no storage assigned, the slot shows as empty.
			return (storage != null) ? storage.GetItem(slot) : null;
		}
	}

	/// <summary>
	/// Replace the currently stored items with the item matching this slot.
	/// </summary>

	override protected InvGameItem Replace (InvGameItem item)
	{
		// Without storage, the incoming item is returned unchanged and nothing is stored.
		return (storage != null) ? storage.Replace(slot, item) : item;
	}
}
