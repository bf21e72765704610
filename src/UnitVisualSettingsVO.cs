using System;
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// The visual parts of a unit prefab. sharedMaterials is filled when the prefab is set up, from
	/// the parts' materials.
	/// </summary>
	[Serializable]
	public class UnitVisualSettingsVO
	{
		public Material[] sharedMaterials { get; set; }

		public List<UnitVisualPartInfo> visualParts;

		/// <summary>
		/// Dedicated shadow meshes; when there are any, the visual parts do not cast shadows.
		/// </summary>
		public List<MeshRenderer> shadowMeshRenderers;

		public Bounds boundingBox;

		public RuntimeAnimatorController garageAnimController;
	}
}
