using System;
using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// One animated part of a unit prefab: the part's transform, the animator that plays its
	/// states and its material.
	/// </summary>
	[Serializable]
	public class UnitVisualPartInfo
	{
		public Transform transform;

		public Animator animator;

		/// <summary>
		/// The part's own material, kept when the prefab is set up (e.g. to restore it after the
		/// low-end look).
		/// </summary>
		public Material material;
	}
}
