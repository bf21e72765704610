/*
 * Stores fog settings and an ambient color as serialized fields and copies them to or from Unity's
 * global RenderSettings; ExecuteInEditMode makes the copy on enable happen in the editor too.
 */
using UnityEngine;

namespace RalveZa
{
	[ExecuteInEditMode]
	public class PrefabSceneRenderSettings : MonoBehaviour
	{
		/// <summary>
		/// A freshly added component still holds this initializer value in fogEndDistance, so
		/// OnEnable treats it as new and captures the scene; once GetSettingsFromScene runs, the
		/// field holds the scene's fog end and later enables push the stored values back.
		/// </summary>
		private const float DEFAULT_VALUE_NEW_SCRIPT_DETECTION_HACK = -0.0981243f;

		public bool fogEnabled;
		public Color fogColor;
		public FogMode fogMode;
		public float fogDensity;
		public float fogStartDistance;
		public float fogEndDistance = DEFAULT_VALUE_NEW_SCRIPT_DETECTION_HACK;
		public Color ambientLight;

		/// <summary>
		/// Enabling the object overwrites the global fog and ambient settings with the stored
		/// values, or captures them from the scene on a freshly added component.
		/// </summary>
		void OnEnable()
		{
			if (fogEndDistance == DEFAULT_VALUE_NEW_SCRIPT_DETECTION_HACK)
			{
				GetSettingsFromScene();
			}
			else
			{
				UpdateSceneFromSettings();
			}
		}
		
		/// <summary>
		/// Reads every global setting that UpdateSceneFromSettings writes, field for field.
		/// </summary>
		public void GetSettingsFromScene()
		{
			fogEnabled = RenderSettings.fog;
			fogColor = RenderSettings.fogColor;
			fogMode = RenderSettings.fogMode;
			fogDensity = RenderSettings.fogDensity;
			fogStartDistance = RenderSettings.fogStartDistance;
			fogEndDistance = RenderSettings.fogEndDistance;
			ambientLight = RenderSettings.ambientLight;
		}

		public void UpdateSceneFromSettings()
		{
			RenderSettings.fog = fogEnabled;
			RenderSettings.fogColor = fogColor;
			RenderSettings.fogMode = fogMode;
			RenderSettings.fogDensity = fogDensity;
			RenderSettings.fogStartDistance = fogStartDistance;
			RenderSettings.fogEndDistance = fogEndDistance;
			RenderSettings.ambientLight = ambientLight;
		}
	}
}
