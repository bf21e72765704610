using System;
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// What a map prefab holds for the match: the building objects placed on its tiles, the
	/// camera shots of the intro and of the end of a turn, and its lighting.
	/// </summary>
	public class MapPrefabReferencesContainer : MonoBehaviour
	{
		/// <summary>
		/// An object of the map standing on tile (x, y).
		/// </summary>
		[Serializable]
		public class TileGameObject
		{
			public int x;
			public int y;
			public GameObject gameObject;
		}

		public List<TileGameObject> buildings = new List<TileGameObject>();
		public List<CameraShot> introCameraShots = new List<CameraShot>();
		public List<CameraShot> endTurnCameraShots = new List<CameraShot>();
		public DravavikLighting mapLighting;
	}
}
