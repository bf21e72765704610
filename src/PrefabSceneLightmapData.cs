/*
 * Holds a prefab's baked lightmap textures and, for each lightmapped renderer, the index it used.
 * SetupFromScene fills both from the open scene, and Awake attaches a
 * PrefabSceneLightmapController to the same object to apply them at runtime.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace RalveZa
{
	public class PrefabSceneLightmapData : MonoBehaviour
	{
		public Texture2D[] lightmapsFar;
		public RendererLightmapSettings[] rendererSettings;
		
		void Awake()
		{
			gameObject.AddComponent<PrefabSceneLightmapController>();
		}
		
		[System.Serializable]
		public class RendererLightmapSettings
		{
			public Renderer renderer;
			public int lightmapIndex;
		}
	}

	public static class PrefabSceneLightmapDataUtil
	{
		public static void SetupFromScene(this PrefabSceneLightmapData data)
		{
			// Textures keep the scene's lightmap order, so each stored renderer index points into
			// this array.
			data.lightmapsFar = LightmapSettings.lightmaps.Select(d => d.lightmapFar).ToArray();

			var rendererSettingsList = new List<PrefabSceneLightmapData.RendererLightmapSettings>();
			// FindObjectsOfType returns only renderers on active objects.
			Renderer[] renderersInScene = MonoBehaviour.FindObjectsOfType<Renderer>();

			foreach (Renderer renderer in renderersInScene)
			{
				// A negative index marks a renderer without a lightmap, so it is not stored.
				if (renderer.lightmapIndex < 0)
				{
					continue;
				}

				var renderSettings = new PrefabSceneLightmapData.RendererLightmapSettings();
				renderSettings.renderer = renderer;
				renderSettings.lightmapIndex = renderer.lightmapIndex;
				rendererSettingsList.Add(renderSettings);
			}

			data.rendererSettings = rendererSettingsList.ToArray();
		}
	}
}
