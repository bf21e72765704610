using UnityEngine;

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	// Reference to the equipment class (where the equipped gear is stored)
	public InvEquipment equipment;

	// Slot number that this script will be observing for changes
	public InvBaseItem.Slot slot;

	/// <summary>
	/// Get the equipped item matching the slot this inventory slot is showing.
	/// </summary>

	override protected InvGameItem observedItem
	{
		get
		{
			// With no equipment assigned, the slot shows as empty.
			return (equipment != null) ? equipment.GetItem(slot) : null;
		}
	}

	/// <summary>
	/// Replace the currently equipped item with the item matching this slot.
	/// </summary>

	override protected InvGameItem Replace (InvGameItem item)
	{
		// Without equipment, the incoming item is returned unchanged and nothing is stored.
		return (equipment != null) ? equipment.Replace(slot, item) : item;
	}
}
