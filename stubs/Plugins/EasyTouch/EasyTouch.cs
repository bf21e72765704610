// Stand-in for EasyTouch 3's EasyTouch component and ECamera (global namespace): the gesture events and the
// settings the game sets. There is no touch input headless, so no gesture event is ever raised here; the
// settings keep the values set.
using System.Collections.Generic;
using UnityEngine;

public class EasyTouch : MonoBehaviour
{
	public delegate void TouchStart2FingersHandler(Gesture gesture);
	public delegate void Cancel2FingersHandler(Gesture gesture);
	public delegate void DragStartHandler(Gesture gesture);
	public delegate void DragHandler(Gesture gesture);
	public delegate void DragEndHandler(Gesture gesture);
	public delegate void DragStart2FingersHandler(Gesture gesture);
	public delegate void Drag2FingersHandler(Gesture gesture);
	public delegate void DragEnd2FingersHandler(Gesture gesture);
	public delegate void PinchInHandler(Gesture gesture);
	public delegate void PinchOutHandler(Gesture gesture);
	public delegate void PinchEndHandler(Gesture gesture);
	public delegate void SwipeStartHandler(Gesture gesture);
	public delegate void SwipeHandler(Gesture gesture);
	public delegate void SwipeEndHandler(Gesture gesture);
	public delegate void EasyTouchIsReadyHandler();

	public static event TouchStart2FingersHandler On_TouchStart2Fingers;
	public static event Cancel2FingersHandler On_Cancel2Fingers;
	public static event DragStartHandler On_DragStart;
	public static event DragHandler On_Drag;
	public static event DragEndHandler On_DragEnd;
	public static event DragStart2FingersHandler On_DragStart2Fingers;
	public static event Drag2FingersHandler On_Drag2Fingers;
	public static event DragEnd2FingersHandler On_DragEnd2Fingers;
	public static event PinchInHandler On_PinchIn;
	public static event PinchOutHandler On_PinchOut;
	public static event PinchEndHandler On_PinchEnd;
	public static event SwipeStartHandler On_SwipeStart;
	public static event SwipeHandler On_Swipe;
	public static event SwipeEndHandler On_SwipeEnd;
	public static event EasyTouchIsReadyHandler On_EasyTouchIsReady;

	private static EasyTouch current;

	/// <summary>Whether gestures are detected at all.</summary>
	public bool enable = true;

	/// <summary>Whether touches over NGUI widgets (nGUILayers seen by nGUICameras) are left to NGUI.</summary>
	public bool enabledNGuiMode;

	public bool useBroadcastMessage = true;

	public bool autoSelect;

	public bool enablePinch = true;

	public bool enableTwist = true;

	public LayerMask pickableLayers;

	public LayerMask nGUILayers;

	public List<Camera> nGUICameras = new List<Camera>();

	/// <summary>The cameras that pick objects under a touch.</summary>
	public List<ECamera> touchCameras = new List<ECamera>();

	/// <summary>The EasyTouch of the running scene; made on a DontDestroyOnLoad object when there is none.</summary>
	public static EasyTouch instance
	{
		get
		{
			if (current == null)
			{
				GameObject host = new GameObject("EasyTouch");
				DontDestroyOnLoad(host);
				current = host.AddComponent<EasyTouch>();
			}
			return current;
		}
	}

	public static void SetEnablePinch(bool enable)
	{
		instance.enablePinch = enable;
	}

	public static void SetEnableTwist(bool enable)
	{
		instance.enableTwist = enable;
	}

	/// <summary>Adds the camera to the touch cameras, once.</summary>
	public static void SetCamera(Camera cam, bool guiCam)
	{
		if (cam == null)
		{
			return;
		}
		List<ECamera> cameras = instance.touchCameras;
		foreach (ECamera entry in cameras)
		{
			if (entry != null && entry.camera == cam)
			{
				entry.guiCamera = guiCam;
				return;
			}
		}
		cameras.Add(new ECamera(cam, guiCam));
	}

	private void Awake()
	{
		if (current == null)
		{
			current = this;
		}
	}

	private void OnDestroy()
	{
		if (current == this)
		{
			current = null;
		}
	}
}

/// <summary>A camera that EasyTouch picks with; guiCamera marks a camera that draws UI.</summary>
public class ECamera
{
	public Camera camera;
	public bool guiCamera;

	public ECamera(Camera cam, bool gui)
	{
		camera = cam;
		guiCamera = gui;
	}
}
