using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// The look a map prefab asks for: the match camera's clear colour, fog and ambient light.
	/// Apply writes the scene-wide parts, again whenever another view has changed them.
	/// </summary>
	public class MapPrefabVisualSettings : MonoBehaviour
	{
		public Color cameraClearColor = Color.black;
		public bool fog;
		public FogMode fogMode = FogMode.ExponentialSquared;
		public Color fogColor = Color.gray;
		public float fogDensity = 0.01f;
		public float fogStartDistance;
		public float fogEndDistance = 300f;
		public Color ambientLight = Color.gray;

		public void Apply()
		{
			RenderSettings.fog = fog;
			RenderSettings.fogMode = fogMode;
			RenderSettings.fogColor = fogColor;
			RenderSettings.fogDensity = fogDensity;
			RenderSettings.fogStartDistance = fogStartDistance;
			RenderSettings.fogEndDistance = fogEndDistance;
			RenderSettings.ambientLight = ambientLight;
		}
	}
}
