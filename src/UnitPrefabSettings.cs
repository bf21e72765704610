using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// The settings a unit prefab carries: its visual parts, its attack effects and its movement.
	/// The unit prefab service sets the visuals up once per prefab and marks it initialized, so
	/// copies made from it skip the setup.
	/// </summary>
	public class UnitPrefabSettings : MonoBehaviour
	{
		public UnitVisualSettingsVO visualSettings = new UnitVisualSettingsVO
		{
			visualParts = new List<UnitVisualPartInfo>(),
			shadowMeshRenderers = new List<MeshRenderer>()
		};
		public UnitAttackSettingsVO attackSettings = new UnitAttackSettingsVO();
		public UnitMovementSettingsVO movementSettings = new UnitMovementSettingsVO();

		public bool isInitialized;
	}
}
