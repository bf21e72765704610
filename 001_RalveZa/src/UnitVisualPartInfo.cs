using System;
using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// One animated part of a unit prefab: the part's transform and the animator that plays its
	/// states.
	/// </summary>
	[Serializable]
	public class UnitVisualPartInfo
	{
		public Transform transform;

		public Animator animator;
	}
}
