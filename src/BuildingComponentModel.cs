/*
 * Copies defense and the hide and sea-loading flags from the VO; no component fields are added, so
 * unit field lookups skip them.
 */
using UnityEngine;

namespace RalveZa {
	public class BuildingComponentModel : ComponentModel {

		public int defense { get; private set; }
		public bool canHide { get; private set; }
		public bool canLoadSea { get; private set; }

		public BuildingComponentModel(BuildingComponentVO vo) : 
		base(vo) {
			defense = vo.defense;
			canHide = vo.can_hide;
			canLoadSea = vo.can_load_sea;
		}
	}
}
