/*
 * Camera image effect that adds bloom and depth of field using one shader. Each frame, OnPreRender
 * publishes the aperture and focus distance as global shader values. OnRenderImage then blurs the
 * frame into two smaller textures with pass 0, merges them into a composite with pass 1 using the
 * bloom settings, and blends that composite over the source with pass 2. The three render textures
 * are sized once in OnEnable from the screen size and are released in OnDisable.
 */
using UnityEngine;

namespace RalveZa {
	public class PostEffectBloomDOF : MonoBehaviour {

		public bool useCameraAperture = true;
		[Range(0.4f, 8)]
		public float dofAperture = 1;
		[Range(0, 8)]
		public float bloomStrength = 0.45f;
		[Range(0, 8)]
		public float bloomCutoff = 0.4f;

		public bool downsampleSquared = true;

		public MatchCameraView cameraView;
		public Shader effectShader;
		public Transform focusTransform;

		RenderTexture blurTexHalfSize;
		RenderTexture blurTexQuarterSize;
		RenderTexture compositTexHalfSize;
		Material effectMaterial;
		
		void OnEnable ()
		{
			if(SystemInfo.supportsImageEffects == false) {
				enabled = false;
				return;
			}

			if(effectMaterial == null) {
				effectMaterial = new Material(effectShader);
				effectMaterial.hideFlags = HideFlags.HideAndDontSave;
			}

			// Outside the editor this is always true; in the editor it becomes true only when the
			// screen reports more than 72 dpi.
			var performanceMode = true && Application.isEditor == false;
			if(Screen.dpi != 0 && Screen.dpi > 72) {
				performanceMode = true;
			}

			// At 1920x1080 in performance mode, the half texture is 480x270 and the quarter
			// texture is 240x135; otherwise they are 1440x810 and 960x540.
			var halfSizeScale = performanceMode ? 0.25f : 0.75f;
			var quarterSizeScale = performanceMode ? 0.125f : 0.5f;

			var width = Screen.width;
			var height = Screen.height;

			InitBlurTex(width * halfSizeScale, height * halfSizeScale, out blurTexHalfSize);
			InitBlurTex(width * quarterSizeScale, height * quarterSizeScale, out blurTexQuarterSize);
			InitBlurTex(width * halfSizeScale, height * halfSizeScale, out compositTexHalfSize);
		}

		void InitBlurTex(float width, float height, out RenderTexture rt) {
			var width_i = Mathf.RoundToInt(width);
			var height_i = Mathf.RoundToInt(height);
			rt = new RenderTexture(width_i, height_i, 0, RenderTextureFormat.ARGB32);
			rt.filterMode = FilterMode.Bilinear;
			rt.generateMips = false;
			rt.isPowerOfTwo = downsampleSquared;
			rt.wrapMode = TextureWrapMode.Clamp;
			rt.Create();
		}

		void OnDisable ()
		{
			// Unity treats the destroyed material as equal to null, so the next OnEnable builds a
			// fresh one.
			if(effectMaterial != null) {
				DestroyImmediate(effectMaterial);
			}

			ClearRT(blurTexHalfSize);
			ClearRT(blurTexQuarterSize);
			ClearRT(compositTexHalfSize);
		}

		void ClearRT(RenderTexture rt) {
			if(rt == null)
				return;

			rt.Release();
			rt = null;
		}

		private void OnPreRender() {
			if(useCameraAperture && cameraView != null) {
				dofAperture = cameraView.cameraState.aperture;
			}
			Shader.SetGlobalFloat("_DOFApeture", dofAperture);
			// focusTransform must be set, because its distance from the camera becomes the far
			// depth value on every frame.
			var far = Vector3.Distance(transform.position, focusTransform.position);
			Shader.SetGlobalFloat("_DepthFar", far);
		}
		
		void OnRenderImage (RenderTexture sourceTexture, RenderTexture destTexture)
		{
			blurTexHalfSize.DiscardContents();
			Graphics.Blit(sourceTexture, blurTexHalfSize, effectMaterial, 0);
			blurTexQuarterSize.DiscardContents();
			Graphics.Blit(blurTexHalfSize, blurTexQuarterSize, effectMaterial, 0);

			compositTexHalfSize.DiscardContents();

			effectMaterial.SetTexture("_BlurTexHalfSize", blurTexHalfSize);
			effectMaterial.SetTexture("_BlurTexQuarterSize", blurTexQuarterSize);
			effectMaterial.SetFloat("_BloomCutoff", bloomCutoff);
			effectMaterial.SetFloat("_BloomStrength", bloomStrength);
			// With a null source, pass 1 reads only the blur textures set on the material just
			// above.
			Graphics.Blit(null, compositTexHalfSize, effectMaterial, 1);

			effectMaterial.SetTexture("_DofBloomTex", compositTexHalfSize);
			Graphics.Blit(sourceTexture, destTexture, effectMaterial, 2);
		}
	}
}
