// Stand-in for Unity's UnityEngine.Camera, Screen and Resolution: the main camera lookup, simple consistent perspective/orthographic projections, and a fixed-size screen (1280x720 by default).
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;

		public float nearClipPlane { get; set; } = 0.3f;

		public float farClipPlane { get; set; } = 1000f;

		public bool orthographic { get; set; }

		public float orthographicSize { get; set; } = 5f;

		public int cullingMask { get; set; } = -1;

		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);

		public float depth { get; set; }

		public RenderTexture targetTexture { get; set; }

		public float aspect
		{
			get { return Screen.height == 0 ? 1f : (float)Screen.width / Screen.height; }
		}

		public int pixelWidth
		{
			get { return Screen.width; }
		}

		public int pixelHeight
		{
			get { return Screen.height; }
		}

		/// <summary>The first enabled camera tagged MainCamera, else the first enabled camera.</summary>
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Object o in EngineLoop.FindLiveObjects(typeof(Camera), false))
				{
					Camera camera = (Camera)o;
					if (!camera.enabled)
					{
						continue;
					}
					if (camera.CompareTag("MainCamera"))
					{
						return camera;
					}
					if (first == null)
					{
						first = camera;
					}
				}
				// With no enabled camera tagged MainCamera this gives the first enabled camera,
				// unlike Unity, which gives null.
				return first;
			}
		}

		/// <summary>Takes the other camera's settings and its place and rotation.</summary>
		public void CopyFrom(Camera other)
		{
			if (other == null)
			{
				return;
			}
			fieldOfView = other.fieldOfView;
			nearClipPlane = other.nearClipPlane;
			farClipPlane = other.farClipPlane;
			orthographic = other.orthographic;
			orthographicSize = other.orthographicSize;
			cullingMask = other.cullingMask;
			backgroundColor = other.backgroundColor;
			depth = other.depth;
			targetTexture = other.targetTexture;
			transform.position = other.transform.position;
			transform.rotation = other.transform.rotation;
		}

		private float TanHalfFov
		{
			get { return (float)Math.Tan(fieldOfView * Math.PI / 360.0); }
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
			if (orthographic)
			{
				return new Vector3(local.x / (orthographicSize * aspect) * 0.5f + 0.5f, local.y / orthographicSize * 0.5f + 0.5f, local.z);
			}
			float z = Math.Abs(local.z) < 1e-6f ? 1e-6f : local.z;
			return new Vector3(local.x / (z * TanHalfFov * aspect) * 0.5f + 0.5f, local.y / (z * TanHalfFov) * 0.5f + 0.5f, local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float x = (position.x - 0.5f) * 2f;
			float y = (position.y - 0.5f) * 2f;
			Vector3 local = orthographic
				? new Vector3(x * orthographicSize * aspect, y * orthographicSize, position.z)
				: new Vector3(x * position.z * TanHalfFov * aspect, y * position.z * TanHalfFov, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3(position.x / Math.Max(1, pixelWidth), position.y / Math.Max(1, pixelHeight), position.z);
		}

		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
			return new Ray(near, far - near);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(ScreenToViewportPoint(position));
		}
	}

	public struct Resolution
	{
		public int width { get; set; }

		public int height { get; set; }

		public override string ToString()
		{
			return width + " x " + height;
		}
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1280;

		public static int height { get; private set; } = 720;

		public static float dpi { get; set; } = 96f;

		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

		public static Resolution currentResolution
		{
			// The same as the window size in this stub, unlike Unity, which gives the monitor's
			// resolution in windowed mode.
			get
			{
				Resolution resolution = new Resolution();
				resolution.width = width;
				resolution.height = height;
				return resolution;
			}
		}

		/// <summary>
		/// Fullscreen is ignored in this stub, and so is the refresh rate in the overload below,
		/// unlike Unity, which applies both.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}

		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
		{
			SetResolution(width, height, fullscreen);
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
