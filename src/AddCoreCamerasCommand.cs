using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.context.api;

namespace RalveZa
{
	/// <summary>
	/// Adds the core UI camera, "core.uiCamera", that CoreCamera finds by name: an orthographic
	/// NGUI camera that sees only the "core.ui" layer, under the context view and kept across
	/// scene loads. Nothing is added when it already exists.
	/// </summary>
	public class AddCoreCamerasCommand : Command
	{
		public const string UI_CAMERA_NAME = "core.uiCamera";
		public const string UI_LAYER_NAME = "core.ui";

		/// <summary>
		/// Drawn after the scenes' own cameras, so the core UI stays on top.
		/// </summary>
		public const float UI_CAMERA_DEPTH = 100f;

		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView { get; set; }

		public override void Execute()
		{
			if (GameObject.Find(UI_CAMERA_NAME) != null)
			{
				return;
			}

			GameObject cameraObject = new GameObject(UI_CAMERA_NAME);
			cameraObject.transform.parent = contextView.transform;
			UnityEngine.Object.DontDestroyOnLoad(cameraObject);

			int uiLayer = LayerMask.NameToLayer(UI_LAYER_NAME);
			if (uiLayer >= 0)
			{
				cameraObject.layer = uiLayer;
			}

			Camera uiCamera = cameraObject.AddComponent<Camera>();
			uiCamera.orthographic = true;
			uiCamera.orthographicSize = 1f;
			uiCamera.nearClipPlane = -10f;
			uiCamera.farClipPlane = 10f;
			uiCamera.depth = UI_CAMERA_DEPTH;
			uiCamera.cullingMask = LayerMask.GetMask(UI_LAYER_NAME);

			cameraObject.AddComponent<UICamera>();
		}
	}
}
