/*
 * When clicked, equips a random template from the first item database with a random quality and
 * level.
 */
using UnityEngine;

/// <summary>
/// Example script showing how to use inventory system.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;
		var list = InvDatabase.list[0].items;
		if (list.Count == 0) return;
		int qualities = 12;

		// The random index into the list is also used as the new item's ID.
		int id = Random.Range(0, list.Count);
		var template = list[id];
		var item = new InvGameItem(id, template);
		item.quality = (InvGameItem.Quality)Random.Range(0, qualities);
		item.itemLevel = NGUITools.RandomRange(template.minItemLevel, template.maxItemLevel);
		equipment.Equip(item);
	}
}
