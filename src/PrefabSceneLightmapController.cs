using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace RalveZa
{
	/// <summary>
	/// Runs at runtime to merge a prefab's baked far lightmaps into the global lightmap list and
	/// remap its renderers to the merged indexes.
	/// </summary>
	public class PrefabSceneLightmapController : MonoBehaviour
	{
		private int[] newLightmapIndexes;
		PrefabSceneLightmapData lightmapData;
		
		void Awake()
		{
			lightmapData = GetComponent<PrefabSceneLightmapData>();
		}

		// This is called on enable because we need to make sure we have our lightmaps set
		// BEFORE the renderers are loaded in the scene...
		void OnEnable()
		{
			// One slot per stored lightmap; an empty set leaves the scene lightmaps untouched.
			newLightmapIndexes = new int[lightmapData.lightmapsFar.Length];
			
			if (newLightmapIndexes.Length == 0)
			{
				return;
			}

			int indexCounter = 0;
			var lightmaps = new List<LightmapData>(LightmapSettings.lightmaps);

			// Maps each already-loaded texture to its position so a shared lightmap reuses its
			// slot; empty slots are skipped and a repeated texture keeps its first position.
			Dictionary<Texture2D, int> existingLightmaps = new Dictionary<Texture2D, int>();
			foreach (LightmapData d in lightmaps)
			{
				if (d != null && d.lightmapFar != null && !existingLightmaps.ContainsKey(d.lightmapFar))
				{
					existingLightmaps[d.lightmapFar] = indexCounter;
				}
				indexCounter++;
			}

			for (int i = 0; i < lightmapData.lightmapsFar.Length; i++)
			{
				Texture2D tex = lightmapData.lightmapsFar[i];
				int index;

				// A null or unknown texture gets appended at the end, so indexes are always in
				// 0..lightmaps.Count.
				if (tex == null || !existingLightmaps.TryGetValue(tex, out index))
				{
					//Index is last index since we are going to add a new one here.
					index = lightmaps.Count;
				}

				newLightmapIndexes[i] = index;
				
				// Is not an existing lightmap texture so create a new one.
				if (index >= lightmaps.Count)
				{
					var newLightingData = new LightmapData();
					newLightingData.lightmapFar = tex;
					lightmaps.Add(newLightingData);
				}
				else
				{
					lightmaps[index].lightmapFar = tex;
				}
			}

			// Assigned back as a whole array, because editing the list alone does not change the
			// scene.
			LightmapSettings.lightmaps = lightmaps.ToArray();
			
			// Update scene renderers
			foreach (PrefabSceneLightmapData.RendererLightmapSettings renderSettings in lightmapData.rendererSettings)
			{
				// Baked indexes outside the stored range are skipped rather than remapped.
				if (renderSettings.lightmapIndex < 0)
				{
					continue;
				}

				if (renderSettings.lightmapIndex >= newLightmapIndexes.Length)
				{
					continue;
				}
				
				renderSettings.renderer.lightmapIndex = newLightmapIndexes[renderSettings.lightmapIndex];
			}
		}
		
		void OnDestroy()
		{
			// Clears only the slots this prefab used, leaving the array length, and therefore
			// other prefabs' indexes, unchanged.
			if (newLightmapIndexes.Length == 0)
			{
				return;
			}

			LightmapData[] lightmaps = LightmapSettings.lightmaps;
			
			for (int i = 0; i < newLightmapIndexes.Length; i++)
			{
				int index = newLightmapIndexes[i];

				if (index < 0 || index >= lightmaps.Length)
				{
					continue;
				}
				
				lightmaps[index].lightmapFar = null;
				lightmaps[index].lightmapNear = null;
			}

			LightmapSettings.lightmaps = lightmaps;
		}
		
		void Update()
		{
			// Re-applies the lightmaps if something has emptied the global list while this prefab
			// is still live.
			if (newLightmapIndexes.Length > 0 && LightmapSettings.lightmaps.Length == 0)
			{
				OnEnable();
			}
		}
	}
}
