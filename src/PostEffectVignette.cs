/*
 * Runs a one-pass vignette over the camera image, in edit mode as well, passing vignettePower to
 * the shader each frame. The property builds the material on first use, and OnDisable destroys it,
 * so it is created again on the next use.
 */
using UnityEngine;

namespace RalveZa {
	[ExecuteInEditMode]
	public class PostEffectVignette : MonoBehaviour {

		[Range(0, 6)]
		public float vignettePower = 5;
		
		public Shader shader;
		Material _material;
		
		Material material
		{
			get
			{
				if (_material == null)
				{
					_material = new Material(shader);
					_material.hideFlags = HideFlags.HideAndDontSave;
				}
		
				return _material;
			}
		}

		void Start ()
		{
			if(SystemInfo.supportsImageEffects == false) {
				enabled = false;
				return;
			}
		}
		
		void OnDisable ()
		{
			if(_material) {
				DestroyImmediate(_material);
			}
		}
		
		void OnRenderImage (RenderTexture sourceTexture, RenderTexture destTexture)
		{
			if(destTexture != null) {
				destTexture.DiscardContents();
			}

			material.SetFloat("_VignettePower", vignettePower);

			Graphics.Blit(sourceTexture, destTexture, material);
		}
	}
}
