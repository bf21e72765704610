/*
 * Gathers the active, enabled lights under this object, splits them into directional and point
 * lights, picks a main light, and turns them into shader inputs: main light direction, color and
 * position, up to four point light positions, colors and inverse ranges, and spherical harmonics
 * from the ambient color plus each non-main directional light. UpdateInternal runs these steps in
 * order on enable, and every frame while updateContinuous is set or the editor is not playing.
 * ApplyGlobally pushes the results as global shader properties; ApplyToMaterial sets them on one
 * material.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace RalveZa {
	[ExecuteInEditMode]
	public class DravavikLighting : MonoBehaviour
	{
		public LayerMask layerMask;
		public bool updateContinuous;
		
		// Special Lights
		public Light mainLight;

		public Light[] dirLights;
		public Light[] pointLights;

		float[] dirLightSHCoeff;
		
		#region ShaderValues
		
		Vector4 dravavik_MainLightWorldDir;
		Color dravavik_MainLightColor;
		
		Vector4 dravavik_MainLightPositionRange;
		Vector4 dravavik_4LightPosX0;
		Vector4 dravavik_4LightPosY0;
		Vector4 dravavik_4LightPosZ0;
		Vector4 dravavik_4LightAtten0;
		Color dravavik_LightColor0;
		Color dravavik_LightColor1;
		Color dravavik_LightColor2;
		Color dravavik_LightColor3;
		
		Vector3 dravavik_LightPosition0;
		Vector3 dravavik_LightPosition1;
		Vector3 dravavik_LightPosition2;
		Vector3 dravavik_LightPosition3;
		
		/// <summary>
		/// Stays null until CalculateShaderValues first runs, which is what the null checks in both
		/// apply methods guard.
		/// </summary>
		Vector4[] dravavik_SHCoeffs;

		#endregion

		void Awake()
		{
			layerMask = LayerMask.NameToLayer("Everything");
		}

		void OnEnable()
		{
			UpdateInternal();
		}

		void Update()
		{
			// ExecuteInEditMode makes Update run in the editor, so outside play mode the lights
			// refresh every frame regardless of updateContinuous; in play mode they refresh only
			// on enable unless updateContinuous is set.
			if (updateContinuous || Application.isEditor && !Application.isPlaying)
			{
				UpdateInternal();
			}
		}

		/// <summary>
		/// The SH pass reads the dirLights and mainLight that RefreshLights just picked, and the
		/// shader values read the coefficients that pass produced, so the steps must run in this
		/// order.
		/// </summary>
		private void UpdateInternal()
		{
			RefreshLights();
			CalcDirLightCoeff();
			
			CalculateShaderValues();
			ApplyGlobally();
		}
		
		private void CalculateShaderValues()
		{
			// With no main light, zero intensity makes the main color black and the direction
			// stays the normalized (-1,-1,-1).
			Vector3 mainLightPosition = Vector3.one;
			Color mainLightColor = Color.black;
			float mainLightIntensityMod = 0.0f;
			
			Vector3 mainLightDirection = -Vector3.one.normalized;

			if (mainLight != null)
			{
				mainLightPosition = mainLight.transform.position;
				mainLightColor = mainLight.color;
				mainLightIntensityMod = mainLight.intensity;
				mainLightDirection = -mainLight.transform.forward;
			}

			// Gets the Point Light Positions
			List<Vector3> pointLightPos = pointLights.Select(p => p.transform.position).ToList();
			// Each list is padded to four entries so indices 0 to 3 always exist: with two point
			// lights, slots 2 and 3 get a zero position, black color and zero attenuation. Lights
			// past the fourth are never copied out.
			for (int i = pointLightPos.Count; i < 4; i++)
				pointLightPos.Add(Vector3.zero);

			// Gets the Point Light Colors
			List<Color> pointLightColors = pointLights.Select(p => p.color * p.intensity).ToList();
			for (int i = pointLightColors.Count; i < 4; i++)
				pointLightColors.Add(Color.black);

			// Gets the Point Light attenuations
			List<float> pointLightAttenuations = pointLights.Select(p => (1f / p.range)).ToList();
			for (int i = pointLightAttenuations.Count; i < 4; i++)
				pointLightAttenuations.Add(0f);

			// Copy values to shader global array format
			float[] posX = pointLightPos.Select(p => p.x).ToArray();
			float[] posY = pointLightPos.Select(p => p.y).ToArray();
			float[] posZ = pointLightPos.Select(p => p.z).ToArray();
			
			// Set Shader values
			dravavik_MainLightWorldDir = new Vector4(mainLightDirection.x, mainLightDirection.y, mainLightDirection.z, 1f);
			// The Vector4 product is assigned to a Color, scaling rgb by intensity with alpha 0:
			// color (1, 0.5, 0) at intensity 2 gives (2, 1, 0, 0).
			dravavik_MainLightColor = new Vector4(mainLightColor.r, mainLightColor.g, mainLightColor.b, 0.0f) * mainLightIntensityMod;
			
			dravavik_MainLightPositionRange = new Vector4(mainLightPosition.x, mainLightPosition.y, mainLightPosition.z, 1);
			dravavik_4LightPosX0 = new Vector4(posX[0], posX[1], posX[2], posX[3]);
			dravavik_4LightPosY0 = new Vector4(posY[0], posY[1], posY[2], posY[3]);
			dravavik_4LightPosZ0 = new Vector4(posZ[0], posZ[1], posZ[2], posZ[3]);
			dravavik_4LightAtten0 = new Vector4(pointLightAttenuations[0], pointLightAttenuations[1], pointLightAttenuations[2], pointLightAttenuations[3]);
			
			dravavik_LightColor0 = pointLightColors[0];
			dravavik_LightColor1 = pointLightColors[1];
			dravavik_LightColor2 = pointLightColors[2];
			dravavik_LightColor3 = pointLightColors[3];
			
			dravavik_LightPosition0 = pointLightPos[0];
			dravavik_LightPosition1 = pointLightPos[1];
			dravavik_LightPosition2 = pointLightPos[2];
			dravavik_LightPosition3 = pointLightPos[3];
			
			dravavik_SHCoeffs = SphericalHarmonicsUtil.CalcShaderSHCoeffs(dirLightSHCoeff);
		}
		
		public void ApplyGlobally()
		{
			Shader.SetGlobalVector("dravavik_MainLightWorldDir", dravavik_MainLightWorldDir);
			Shader.SetGlobalVector("dravavik_MainLightColor", dravavik_MainLightColor);
			
			Shader.SetGlobalVector("dravavik_MainLightPositionRange", dravavik_MainLightPositionRange);
			Shader.SetGlobalVector("dravavik_4LightPosX0", dravavik_4LightPosX0);
			Shader.SetGlobalVector("dravavik_4LightPosY0", dravavik_4LightPosY0);
			Shader.SetGlobalVector("dravavik_4LightPosZ0", dravavik_4LightPosZ0);
			Shader.SetGlobalVector("dravavik_4LightAtten0", dravavik_4LightAtten0);
			
			Shader.SetGlobalColor("dravavik_LightColor0", dravavik_LightColor0);
			Shader.SetGlobalColor("dravavik_LightColor1", dravavik_LightColor1);
			Shader.SetGlobalColor("dravavik_LightColor2", dravavik_LightColor2);
			Shader.SetGlobalColor("dravavik_LightColor3", dravavik_LightColor3);
			
			Shader.SetGlobalVector("dravavik_LightPosition0", dravavik_LightPosition0);
			Shader.SetGlobalVector("dravavik_LightPosition1", dravavik_LightPosition1);
			Shader.SetGlobalVector("dravavik_LightPosition2", dravavik_LightPosition2);
			Shader.SetGlobalVector("dravavik_LightPosition3", dravavik_LightPosition3);
		
			if (dravavik_SHCoeffs == null)
				return;
			
			// Indices 0 to 2 go to the SHA red, green and blue vectors, 3 to 5 to SHB and 6 to
			// SHC, the layout CalcShaderSHCoeffs produces.
			Shader.SetGlobalVector("dravavik_SHAr", dravavik_SHCoeffs[0]);
			Shader.SetGlobalVector("dravavik_SHAg", dravavik_SHCoeffs[1]);
			Shader.SetGlobalVector("dravavik_SHAb", dravavik_SHCoeffs[2]);
			Shader.SetGlobalVector("dravavik_SHBr", dravavik_SHCoeffs[3]);
			Shader.SetGlobalVector("dravavik_SHBg", dravavik_SHCoeffs[4]);
			Shader.SetGlobalVector("dravavik_SHBb", dravavik_SHCoeffs[5]);
			Shader.SetGlobalVector("dravavik_SHC", dravavik_SHCoeffs[6]);
		}
		
		/// <summary>
		/// Uses other property names than ApplyGlobally for the main light direction and position
		/// and leaves out the main light color; it copies values already computed, so they are only
		/// as current as the last update.
		/// </summary>
		public void ApplyToMaterial(Material m) {
			m.SetVector("dravavik_WorldSpaceLightPos0", dravavik_MainLightWorldDir);

			m.SetVector("dravavik_LightPositionRange", dravavik_MainLightPositionRange);
			m.SetVector("dravavik_4LightPosX0", dravavik_4LightPosX0);
			m.SetVector("dravavik_4LightPosY0", dravavik_4LightPosY0);
			m.SetVector("dravavik_4LightPosZ0", dravavik_4LightPosZ0);
			m.SetVector("dravavik_4LightAtten0", dravavik_4LightAtten0);

			m.SetColor("dravavik_LightColor0", dravavik_LightColor0);
			m.SetColor("dravavik_LightColor1", dravavik_LightColor1);
			m.SetColor("dravavik_LightColor2", dravavik_LightColor2);
			m.SetColor("dravavik_LightColor3", dravavik_LightColor3);

			m.SetVector("dravavik_LightPosition0", dravavik_LightPosition0);
			m.SetVector("dravavik_LightPosition1", dravavik_LightPosition1);
			m.SetVector("dravavik_LightPosition2", dravavik_LightPosition2);
			m.SetVector("dravavik_LightPosition3", dravavik_LightPosition3);

			if (dravavik_SHCoeffs == null)
				return;

			m.SetVector("dravavik_SHAr", dravavik_SHCoeffs[0]);
			m.SetVector("dravavik_SHAg", dravavik_SHCoeffs[1]);
			m.SetVector("dravavik_SHAb", dravavik_SHCoeffs[2]);
			m.SetVector("dravavik_SHBr", dravavik_SHCoeffs[3]);
			m.SetVector("dravavik_SHBg", dravavik_SHCoeffs[4]);
			m.SetVector("dravavik_SHBb", dravavik_SHCoeffs[5]);
			m.SetVector("dravavik_SHC", dravavik_SHCoeffs[6]);
		}


		void RefreshLights()
		{
			// GetComponentsInChildren without arguments skips inactive GameObjects, and the
			// filters also drop disabled Light components.
			Light[] allLights = GetComponentsInChildren<Light>();

			dirLights = allLights.Where(l => l.type == LightType.Directional && l.enabled).ToArray();
			pointLights = allLights.Where(l => l.type == LightType.Point && l.enabled).ToArray();

			// The main light is the first directional light that casts shadows; failing that, the
			// first whose GameObject name contains "main" in any case; otherwise null, which
			// leaves every directional light in the SH sum.
			mainLight = dirLights.FirstOrDefault(l => l.shadows != LightShadows.None && l.enabled);
			
			if (mainLight == null)
				mainLight = dirLights.FirstOrDefault(l => l.gameObject.name.ToLower().Contains("main"));
		}

		void CalcDirLightCoeff()
		{
			// Nine basis terms times three channels, interleaved r, g, b per term; a fresh array
			// each call, so nothing accumulates across frames.
			dirLightSHCoeff = new float[27];
			SphericalHarmonicsUtil.AddSHAmbientLight(RenderSettings.ambientLight, dirLightSHCoeff);

			// The main light is left out because it reaches shaders separately through its own
			// direction and color values.
			foreach (Light l in dirLights)
			{
				if (l == mainLight)	// Do not add the main light yet!
					continue;

				if (!l.enabled)
					continue;

				SphericalHarmonicsUtil.AddSHDirectionalLight(l.color, l.transform.forward, l.intensity, dirLightSHCoeff);
			}
		}
	}
}
