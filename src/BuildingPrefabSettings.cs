/*
 * Holds the visual data for a building prefab: its mesh parts and a bounding box. When the prefab
 * is selected in the editor, it draws that box.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
	[Serializable]
	public class BuildingVisualPartInfo
	{
		public Material material;
		public Transform transform;
		public Mesh mesh;
		public Animator animator;
	}

	[Serializable]
	public class BuildingVisualSettingsVO
	{
		/// <summary>
		/// This is a property, not a field, so Unity's serializer does not save it with the prefab.
		/// </summary>
		public Material[] sharedMaterials { get; set; }

		[Tooltip("A visual part is each separate mesh for this building (only 1 expected, but you never know)")]
		public List<BuildingVisualPartInfo> visualParts;

		public Bounds boundingBox;
	}

	public class BuildingPrefabSettings : MonoBehaviour
	{
		public BuildingVisualSettingsVO visualSettings;

		void OnDrawGizmosSelected()
		{
			// display the collision box
			Gizmos.matrix = transform.localToWorldMatrix;
			Gizmos.color = Color.yellow;
			// Center and size are in local space, because the gizmo matrix set above makes the box
			// follow the object's position, rotation and scale.
			Gizmos.DrawWireCube(visualSettings.boundingBox.center, visualSettings.boundingBox.size);
		}
	}
}
