/*
 * On start, equips one randomly rolled item for each configured ID on this object's InvEquipment,
 * adding that component if it is missing, then removes this script.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{


	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			var equipment = GetComponent<InvEquipment>();
			if (equipment == null) equipment = gameObject.AddComponent<InvEquipment>();
			int qualities = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];
				var template = InvDatabase.FindByID(id);

				if (template != null)
				{
					var item = new InvGameItem(id, template);
					// Random.Range with ints excludes the upper bound, so quality falls in 0 to
					// 11.
					item.quality = (InvGameItem.Quality)Random.Range(0, qualities);
					item.itemLevel = NGUITools.RandomRange(template.minItemLevel, template.maxItemLevel);
					equipment.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + id);
			}
		}

		Destroy(this);
	}
}
