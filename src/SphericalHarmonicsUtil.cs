/*
 * Accumulates lighting into a 27-float spherical harmonics array, nine basis terms with red, green
 * and blue interleaved per term, and packs it into the seven Vector4 values shaders read. Ambient
 * light adds only to the constant term, a directional light adds to all nine, and a point light
 * becomes a directional light weighted by distance.
 */
using UnityEngine;

namespace RalveZa
{
	public static class SphericalHarmonicsUtil
	{
		static float fSqrtPI = Mathf.Sqrt(Mathf.PI);
		static float fC0 = 1f/(2*fSqrtPI);
		static float fC1 = Mathf.Sqrt(3)/(3*fSqrtPI);
		static float fC2 = Mathf.Sqrt(15f)/(8f*fSqrtPI);
		static float fC3 = Mathf.Sqrt(5)/(16*fSqrtPI);
		static float fC4 = 0.5f*fC2;

		public static Vector4[] CalcShaderSHCoeffs(float[] coefficients)
		{
			// Vectors 0 to 2 hold one channel each, combining linear and constant terms; 3 to 5
			// hold quadratic terms per channel; 6 takes the last term for all channels with w set
			// to 1. Red in vector 0 reads coefficients 0, 3, 6, 9 and 18.
			Vector4[] shaderValues = new Vector4[7];

			for (int i = 0; i < 3; i++)
			{
				shaderValues[i].x = -fC1*coefficients[i + 9];
				shaderValues[i].y = -fC1*coefficients[i + 3];
				shaderValues[i].z = fC1*coefficients[i + 6];
				shaderValues[i].w = fC0*coefficients[i + 0] - fC3*coefficients[i + 18];
			}

			for (int i = 0; i < 3; i++)
			{
				shaderValues[i + 3].x = fC2*coefficients[i + 12];
				shaderValues[i + 3].y = -fC2*coefficients[i + 15];
				shaderValues[i + 3].z = 3*fC3*coefficients[i + 18];
				shaderValues[i + 3].w = -fC2*coefficients[i + 21];
			}

			shaderValues[6].x = fC4*coefficients[24];
			shaderValues[6].y = fC4*coefficients[25];
			shaderValues[6].z = fC4*coefficients[26];
			shaderValues[6].w = 1;

			return shaderValues;
		}

		public static void AddSHAmbientLight(Color color, float[] coefficients)
		{
			const float pi = 3.5449078f; // PI * 1.128379

			coefficients[0] += color.r * pi;
			coefficients[1] += color.g * pi;
			coefficients[2] += color.b * pi;
		}

		public static void AddSHDirectionalLight(Color color, Vector3 direction, float intensity, float[] coefficients)
		{
			const float c0 = 0.2820948f;
			const float c1 = 0.48860252f;
			const float c2 = 1.0925485f;
			const float c3 = 0.9461747f;
			const float c4 = 0.54627424f;
			const float one_third = 0.33333334f;

			float[] shBasis = new float[9];
			shBasis[0] = c0; 								// L00
			shBasis[1] = direction.y * c1;  				// L1-1
			shBasis[2] = -direction.z * c1;  				// L10
			shBasis[3] = direction.x * c1;  				// L11
			shBasis[4] = direction.x * direction.y * c2;  	// L2-2
			shBasis[5] = -direction.y * direction.z * c2;  	// L2-1
			shBasis[6] = (direction.z * direction.z - one_third) * c3; 	// L20
			shBasis[7] = -direction.x * direction.z * c2;  					// L21
			shBasis[8] = (direction.x * direction.x - direction.y * direction.y) * c4; 	// L22

			float cosineKernel = 2.956793f;
			// Example: red 1 at intensity 1 becomes 2 after doubling, so r is 2 * 2.956793 =
			// 5.913586, and the constant term then adds about 1.668 to coefficient 0.
			intensity = intensity * 2.0f;
			float r = color.r * intensity * cosineKernel;
			float g = color.g * intensity * cosineKernel;
			float b = color.b * intensity * cosineKernel;

			for (int i = 0; i < 9; i++)
			{
				float factor = shBasis[i];
				// Term i writes slots 3i to 3i+2, so coefficients needs at least 27 elements.
				coefficients[3 * i + 0] += factor * r;
				coefficients[3 * i + 1] += factor * g;
				coefficients[3 * i + 2] += factor * b;
			}
		}

		public static void AddSHPointLight(Color color, Vector3 position, float range, float intensity, float[] coefficients, Vector3 probePosition)
		{
			Vector3 lightToProbePos = position - probePosition;
			// Attenuation is 1 at the probe itself and 1/26, about 0.038, when the light is
			// exactly range away, falling further beyond.
			float attenuation = 1.0f / (1.0f + (25.0f * lightToProbePos.sqrMagnitude) / (range*range));
			SphericalHarmonicsUtil.AddSHDirectionalLight(color, lightToProbePos.normalized, intensity * attenuation, coefficients);
		}
	}
}
