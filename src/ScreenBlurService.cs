using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace RalveZa
{
	/// <summary>
	/// Scene service on the UI root that captures cameras into reduced-size render textures, which
	/// the blur overlays show behind menus. A capture points each source camera at the layer's
	/// texture for one frame and then gives the camera its own target back.
	/// </summary>
	public class ScreenBlurService : MonoBehaviour, IScreenBlurService
	{
		/// <summary>
		/// The texture is the screen size divided by this; a smaller texture blurs more and costs
		/// less.
		/// </summary>
		public int downsample = 4;

		public int textureDepth = 16;

		private readonly List<ScreenBlurLayer> layers = new List<ScreenBlurLayer>();

		/// <summary>
		/// A new layer on every call, captured at once; the caller releases it when done.
		/// </summary>
		public IScreenBlurLayer BlurFromCameras(params Camera[] sourceCameras)
		{
			int scale = Mathf.Max(1, downsample);
			var texture = new RenderTexture(Mathf.Max(1, Screen.width / scale), Mathf.Max(1, Screen.height / scale), textureDepth);
			texture.Create();

			var layer = new ScreenBlurLayer(sourceCameras ?? new Camera[0], texture);
			layers.Add(layer);

			Capture(layer);

			return layer;
		}

		/// <summary>
		/// Captures every enabled camera that draws to the screen, in their drawing order.
		/// </summary>
		public IScreenBlurLayer BlurCurrentlyVisible()
		{
			Camera[] visibleCameras = FindObjectsOfType<Camera>()
				.Where(c => c.enabled && c.gameObject.activeInHierarchy && c.targetTexture == null)
				.OrderBy(c => c.depth)
				.ToArray();

			return BlurFromCameras(visibleCameras);
		}

		public void RefreshBlurLayer(IScreenBlurLayer iScreenBlurLayer)
		{
			ScreenBlurLayer layer = iScreenBlurLayer as ScreenBlurLayer;
			if (layer == null || !layers.Contains(layer))
			{
				Logger.Warn("ScreenBlurService: cannot refresh a layer it does not hold");
				return;
			}

			Capture(layer);
		}

		/// <summary>
		/// Marks a capture under way as over; the cameras still get their targets back at the end
		/// of the frame, and the texture keeps what it holds until the layer is released.
		/// </summary>
		public void StopBlurringLayer(IScreenBlurLayer iScreenBlurLayer)
		{
			ScreenBlurLayer layer = iScreenBlurLayer as ScreenBlurLayer;
			if (layer != null)
			{
				layer.isBlurring = false;
			}
		}

		public void ReleaseLayer(IScreenBlurLayer screenBlurLayer)
		{
			ScreenBlurLayer layer = screenBlurLayer as ScreenBlurLayer;
			if (layer == null || !layers.Remove(layer))
			{
				return;
			}

			Free(layer);
		}

		public void ReleaseAllLayers()
		{
			foreach (var layer in layers)
			{
				Free(layer);
			}
			layers.Clear();
		}

		private void Capture(ScreenBlurLayer layer)
		{
			layer.isBlurring = true;

			// Without a running object the cameras cannot be handed back after the frame, so
			// nothing is redirected.
			if (!gameObject.activeInHierarchy)
			{
				return;
			}

			StartCoroutine(CaptureCoroutine(layer));
		}

		private IEnumerator CaptureCoroutine(ScreenBlurLayer layer)
		{
			var previousTargets = new Dictionary<Camera, RenderTexture>();
			foreach (Camera camera in layer.sourceCameras)
			{
				if (camera == null || previousTargets.ContainsKey(camera))
				{
					continue;
				}
				previousTargets[camera] = camera.targetTexture;
				camera.targetTexture = layer.resultTexture;
			}

			yield return new WaitForEndOfFrame();

			foreach (var pair in previousTargets)
			{
				// A camera destroyed during the frame has nothing to hand back.
				if (pair.Key != null && pair.Key.targetTexture == layer.resultTexture)
				{
					pair.Key.targetTexture = pair.Value;
				}
			}

			layer.isBlurring = false;
		}

		private void Free(ScreenBlurLayer layer)
		{
			layer.isBlurring = false;
			layer.resultTexture.Release();
			Destroy(layer.resultTexture);
		}

		private void OnDestroy()
		{
			ReleaseAllLayers();
		}
	}
}
