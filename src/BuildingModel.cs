/*
 * Wraps a terrain piece that must be backed by a unit model. It reads that unit's deploy component
 * once, in the constructor, and exposes its build list. It saves and restores the unit's state
 * together with the terrain state.
 */
using System;
using System.Collections.Generic;

namespace RalveZa
{
	public class BuildingModel : TerrainModel
	{
		/// <summary>
		/// Returns null when the unit has no deploy component, so callers must check before
		/// iterating.
		/// </summary>
		public List<string> buildUnitClassIds { get { return deployComponent == null ? null : deployComponent.buildUnitClassIds; } }
		public bool isLoot { get; private set; }

		public UnitModel associatedUnitBuilding { get; private set; }
		public DeployComponentModel deployComponent { get; private set; }

		public BuildingModel(TerrainVO vo, UnitModel unitBuilding) : base(vo)
		{
			if (unitBuilding == null)
			{
				throw new ArgumentNullException ("unitBuilding");
			}
			associatedUnitBuilding = unitBuilding;
			deployComponent = unitBuilding.GetComponent<DeployComponentModel>();
			// Only a building whose id is exactly "radar" counts as loot.
			isLoot = (this.id == "radar");
		}

		public override string ToString ()
		{
			return string.Format ("[Building: {0}:{1} @{2},{3}]", id, uid, currentTile.position.x, currentTile.position.y);
		}

		public override TerrainStateVO ToStateVO(int ownerIndex)
		{
			TerrainStateVO state = base.ToStateVO(ownerIndex);
			// Nests the unit's state inside the terrain state, so FromStateVO needs
			// unitBuildingState present to restore the unit.
			state.unitBuildingState = associatedUnitBuilding.ToStateVO(ownerIndex);
			return state;
		}

		public override void FromStateVO(TerrainStateVO vo)
		{
			base.FromStateVO(vo);
			associatedUnitBuilding.FromStateVO(vo.unitBuildingState);
		}
	}
}
