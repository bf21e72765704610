/*
 * Routes NGUI UI events and EasyTouch gestures into per-event input-state objects, gating each
 * event through a global event mask or a single optional filter. Init creates the shared message
 * pool, hooks NGUI's UICamera callbacks and starts a coroutine that turns an Escape release into a
 * back-button signal. RegisterEasyTouchEvents separately hooks EasyTouch gestures, which are
 * fanned out to every registered GestureDetectable. Each accepted event takes an InputMessageData
 * from the pool, fills it and passes it to the matching state's OnEnter, and ReleaseInputData
 * returns it unless retained.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.pool.api;
using strange.extensions.pool.impl;
using strange.framework.api;
using System.Collections.Specialized;

namespace RalveZa
{
	public class UniversalInputService : IInputService
	{
		private class InputMessageDataInstanceProvider : IInstanceProvider
		{
			/// <summary>
			/// Ignores T and always builds an InputMessageData. The cast throws
			/// InvalidCastException unless T is InputMessageData or one of its base types or
			/// interfaces.
			/// </summary>
			public T GetInstance<T> ()
			{
				object inst = new InputMessageData ();
				T result = (T)inst;
				return result;
			}

			public object GetInstance (System.Type key)
			{
				return new InputMessageData ();
			}
		}

		/// <summary>
		/// Bundles MonoBehaviours so they can be switched on or off together. currentState records
		/// the last value set and starts at defaultState without touching the components' enabled
		/// flags.
		/// </summary>
		private class InputGroup
		{
			public string name;
			public MonoBehaviour[] components;
			public bool currentState;

			public InputGroup (string name, MonoBehaviour[] components, bool defaultState = true)
			{
				this.name = name;
				this.components = components;
				currentState = defaultState;
			}

			public void SetGroupState (bool newState)
			{
				foreach (MonoBehaviour item in components) {
					item.enabled = newState;
				}
				currentState = newState;
			}
		}

		/// <summary>
		/// There is one instance per event kind, shared by both input paths. The drag states, for
		/// example, receive events from the NGUI handlers and from the EasyTouch gestures alike.
		/// </summary>
		private ClickInputState clickInputState = new ClickInputState ();
		private DoubleClickInputState doubleClickInputState = new DoubleClickInputState ();
		private PressInputState pressInputState = new PressInputState ();
		private HoverInputState hoverInputState = new HoverInputState ();
		private SelectInputState selectInputState = new SelectInputState ();
		private ScrollInputState scrollInputState = new ScrollInputState ();
		private DragInputState dragInputState = new DragInputState ();
		private DragStartInputState dragStartInputState = new DragStartInputState ();
		private DragEndInputState dragEndInputState = new DragEndInputState ();
		private DragOverInputState dragOverInputState = new DragOverInputState ();
		private DragOutInputState dragOutInputState = new DragOutInputState ();
		private SwipeInputState swipeInputState = new SwipeInputState ();
		private SwipeStartInputState swipeStartInputState = new SwipeStartInputState ();
		private SwipeEndInputState swipeEndInputState = new SwipeEndInputState ();
		private PinchInInputState pinchInInputState = new PinchInInputState ();
		private PinchOutInputState pinchOutInputState = new PinchOutInputState ();
		private PinchEndInputState pinchEndInputState = new PinchEndInputState ();

		/// <summary>
		/// BitVector32.CreateMask chains each mask to the previous one by doubling it: click 1,
		/// double click 2, press 4, hover 8, select 16, scroll 32, drag 64, swipe 128, pinch 256.
		/// Drag start, end, over and out all share the drag bit.
		/// </summary>
		private static readonly int inputEventMaskClick = BitVector32.CreateMask ();
		private static readonly int inputEventMaskDoubleClick = BitVector32.CreateMask (inputEventMaskClick);
		private static readonly int inputEventMaskPress = BitVector32.CreateMask (inputEventMaskDoubleClick);
		private static readonly int inputEventMaskHover = BitVector32.CreateMask (inputEventMaskPress);
		private static readonly int inputEventMaskSelect = BitVector32.CreateMask (inputEventMaskHover);
		private static readonly int inputEventMaskScroll = BitVector32.CreateMask (inputEventMaskSelect);
		private static readonly int inputEventMaskDrag = BitVector32.CreateMask (inputEventMaskScroll);
		private static readonly int inputEventMaskSwipe = BitVector32.CreateMask (inputEventMaskDrag);
		private static readonly int inputEventMaskPinch = BitVector32.CreateMask (inputEventMaskSwipe);
		/// <summary>
		/// This is the current gate for events. It starts with every non-sign bit set, so all masks
		/// read as allowed. SetInputState only swaps it wholesale between the all and none vectors,
		/// so single bits are never toggled in this class.
		/// </summary>
		private BitVector32 inputEventMask = new BitVector32 (int.MaxValue);
		private BitVector32 inputEventMaskAll = new BitVector32 (int.MaxValue);
		private BitVector32 inputEventMaskNone = new BitVector32 (0);
		/// <summary>
		/// At most one filter is set at a time. While set, it replaces the mask check entirely in
		/// ConsumeEvent.
		/// </summary>
		private Predicate<GameObject> currentFilter;
		private Dictionary<string, InputGroup> inputGroups;
		/// <summary>
		/// A plain list, so a detectable added twice receives each gesture twice, and Remove drops
		/// only one copy.
		/// </summary>
		private List<GestureDetectable> registeredGestureDetectables = new List<GestureDetectable> ();
		private EasyTouch easy;
		private Camera uiCamera;
		/// <summary>
		/// Makes RegisterEasyTouchEvents and DeregisterEasyTouchEvents idempotent, so repeated
		/// calls neither add nor remove the handlers more than once.
		/// </summary>
		private bool easyTouchEventsRegistered = false;

		/// <summary>
		/// Static, so every instance of the service draws from and returns to the same pool. Init
		/// creates it only on the first call.
		/// </summary>
		public static IPool<InputMessageData> inputMessageDataPool;

		[Inject]
		public IOperationExecutor executor { get; set; }

		/// <summary>
		/// Dispatched whenever a BackButtonClickEvent occurs.
		/// </summary>
		[Inject]
		public BackButtonClickedSignal backButtonClickedSignal { get; set; }

		public bool IsEnabled {
			get;
			private set;
		}

		/// <summary>
		/// Each call replaces inputGroups with a new empty dictionary, so a second Init drops
		/// existing groups without touching their components. inputGroups is null until this runs,
		/// so group methods called earlier throw.
		/// </summary>
		public void Init ()
		{
			if (inputMessageDataPool == null) {
				inputMessageDataPool = new Pool<InputMessageData> ();
				inputMessageDataPool.instanceProvider = new InputMessageDataInstanceProvider ();
			}
			
			// intialize to default state.
			inputGroups = new Dictionary<string, InputGroup> ();
			RegisterNGUIEvents ();
			EasyTouch.On_EasyTouchIsReady += On_EasyTouchIsReady;
			executor.Execute (UpdateAndroidInput ());
		}

		/// <summary>
		/// The coroutine never finishes. Each iteration checks for an Escape release, then yields
		/// null to wait one frame. It dispatches regardless of the event mask, the filter or the
		/// input groups.
		/// </summary>
		IEnumerator UpdateAndroidInput ()
		{
			while (true) {
				if (Input.GetKeyUp (KeyCode.Escape)) {
					backButtonClickedSignal.Dispatch (BackButtonClickedCommand.EBackButtonType.Android);
				}
				yield return null;
			}
		}

		// Register for NGUI input events. Could just use EasyTouch because UIEventListener uses it underneath,
		// but this also covers things like key input that EasyTouch doesn't.
		private void RegisterNGUIEvents ()
		{
			UICamera.inputOverride = true;
			// The UICamera callbacks are assigned with = rather than +=, so any handler previously
			// set on them is replaced by this service's methods.
			UICamera.onClick = OnClick;
			UICamera.onDoubleClick = OnDoubleClick;
			UICamera.onHover = OnHover;
			UICamera.onPress = OnPress;
			UICamera.onSelect = OnSelect;
			UICamera.onScroll = OnScroll;
			UICamera.onDrag = OnDrag;
			UICamera.onDragStart = OnDragStart;
			UICamera.onDragOver = OnDragOver;
			UICamera.onDragOut = OnDragOut;
			UICamera.onDragEnd = OnDragEnd;
		}

		// This can be done after NGUI taks care of picking its own stuff.
		public void RegisterEasyTouchEvents ()
		{
			if (easyTouchEventsRegistered) {
				return;
			}
			easyTouchEventsRegistered = true;
			EasyTouch.On_DragStart			+= On_DragStart;
			EasyTouch.On_Drag 				+= On_Drag;
			EasyTouch.On_DragEnd 			+= On_DragEnd;
			EasyTouch.On_SwipeStart 		+= On_SwipeStart;
			EasyTouch.On_Swipe 				+= On_Swipe;
			EasyTouch.On_SwipeEnd 			+= On_SwipeEnd;
			EasyTouch.On_TouchStart2Fingers += On_TouchStart2Fingers;
			EasyTouch.On_PinchIn 			+= On_PinchIn;
			EasyTouch.On_PinchOut 			+= On_PinchOut;
			EasyTouch.On_PinchEnd 			+= On_PinchEnd;
			// Init also subscribes this handler, so after both calls it is attached twice and
			// SetupEasyTouch runs twice per ready event. DeregisterEasyTouchEvents removes only
			// one of the two.
			EasyTouch.On_EasyTouchIsReady	+= On_EasyTouchIsReady;
		}

		public void DeregisterEasyTouchEvents ()
		{
			if (!easyTouchEventsRegistered) {
				return;
			}
			easyTouchEventsRegistered = false;
			EasyTouch.On_DragStart -= On_DragStart;
			EasyTouch.On_Drag -= On_Drag;
			EasyTouch.On_DragEnd -= On_DragEnd;
			EasyTouch.On_SwipeStart -= On_SwipeStart;
			EasyTouch.On_Swipe -= On_Swipe;
			EasyTouch.On_SwipeEnd -= On_SwipeEnd;
			EasyTouch.On_TouchStart2Fingers -= On_TouchStart2Fingers;
			EasyTouch.On_PinchIn -= On_PinchIn;
			EasyTouch.On_PinchOut -= On_PinchOut;
			EasyTouch.On_PinchEnd -= On_PinchEnd;
			EasyTouch.On_EasyTouchIsReady -= On_EasyTouchIsReady;
		}

		/// <summary>
		/// Limits EasyTouch picking to the game.scene and core.ui layers and makes the camera on
		/// the object tagged HudCamera the only touch camera. nGUILayers is a one-bit mask of that
		/// camera's layer; for example, layer 5 gives 1 &lt;&lt; 5 = 32.
		/// </summary>
		private void SetupEasyTouch ()
		{
			easy = EasyTouch.instance;
			easy.useBroadcastMessage = false;
			easy.autoSelect = true;
			easy.pickableLayers = LayerMask.GetMask (new string[] { "game.scene", "core.ui" });
			uiCamera = GameObjectUtil.GetTaggedGameObjectWithComponent<Camera> ("HudCamera");
			easy.enabledNGuiMode = true;
			easy.nGUICameras.Add (uiCamera);
			easy.nGUILayers = 1 << uiCamera.gameObject.layer;

			easy.touchCameras.Clear ();
			easy.touchCameras.Add (new ECamera (uiCamera, false));
			easy.enabledNGuiMode = true;
		}

		public void RegisterForGestures (GestureDetectable gestureDetectable)
		{
			registeredGestureDetectables.Add (gestureDetectable);
		}

		public void DeregisterForGestures (GestureDetectable gestureDetectable)
		{
			registeredGestureDetectables.Remove (gestureDetectable);
		}

		// Create a group of components.
		public void AddInputGroup (string groupName, MonoBehaviour[] inputComponents)
		{
			if (inputGroups.ContainsKey (groupName)) {
				Logger.Error ("Input group '" + groupName + "' already exists. Replacing old one.");
			}
			// A duplicate name logs an error and then overwrites the old group. The new group's
			// state reads true until SetInputState is called, whatever its components' enabled
			// flags are.
			inputGroups [groupName] = new InputGroup (groupName, inputComponents);
		}

		// Remove a group of components.
		public void RemoveInputGroup (string groupName)
		{
			if (!inputGroups.ContainsKey (groupName)) {
				Logger.Error ("There is no input group with name '" + groupName + "'. Ignoring.");
				return;
			}
			// Removing a group leaves its components in whatever enabled state they were last
			// given.
			inputGroups.Remove (groupName);
		}

		// Enable/disable all input. Optionally, enable/disable a single input group.
		public void SetInputState (bool newState, string inputGroup = null)
		{
			// With no group name, both the mask and every group change. With a name, only that
			// group's components change and the global mask stays as it was, so events still pass
			// or drop by it.
			if (inputGroup == null) {
				inputEventMask = newState ? inputEventMaskAll : inputEventMaskNone;
				foreach (InputGroup inputGroup2 in inputGroups.Values) {
					inputGroup2.SetGroupState (newState);
				}
				Logger.Log ("All input set to " + newState, GameLoggerLevel.INPUT);
			} else if (inputGroups.ContainsKey (inputGroup)) {
				inputGroups [inputGroup].SetGroupState (newState);
				Logger.Log ("Input group '" + inputGroup + "' set to " + newState, GameLoggerLevel.INPUT);
			} else {
				Logger.Error ("No input group with name '" + inputGroup + "' defined. Ignoring.");
			}
		}

		public bool GetInputState (string inputGroup)
		{
			// Passing null makes the dictionary throw ArgumentNullException. Unknown names fall
			// through and report true.
			if (inputGroups.ContainsKey (inputGroup)) {
				return inputGroups [inputGroup].currentState;
			}
			return true;
		}

		public void SetInputFilter (Predicate<GameObject> filter)
		{
			// A second filter is rejected until ClearCurrentFilter runs. Passing null while no
			// filter is set still logs, but leaves no filter installed.
			if (currentFilter != null) {
				Logger.Error ("Input filter already exists. Make sure to clear it first. The new filter has been ignored.");
			} else {
				currentFilter = filter;
				Logger.Log ("Set new input filter", GameLoggerLevel.INPUT);
			}
		}

		// Clear the installed filter.
		public void ClearCurrentFilter ()
		{
			currentFilter = null;
			Logger.Log ("Input filter cleared.", GameLoggerLevel.INPUT);
		}

		// Check to see if an input event should be consumed, either by a custom filter or the current event masks.
		private bool ConsumeEvent (GameObject go, int eventMask)
		{
			if (go == null) {
				// This is caused internally in Easytouch, seems to be harmless... did consider calling 'Destroy' on the GameObject themselves whenever an item is removed, but not that important..
				return true;
			}
			// A set filter decides on its own: returning true drops the event. The mask is not
			// consulted, so events can pass even after all input was turned off.
			if (currentFilter != null) {
				return currentFilter (go);
			}
			// The indexer is true only when every bit of the mask is set. For drag (64) under the
			// none vector, 0 & 64 = 0, so the event is dropped; int.MaxValue has that bit set, so
			// the event passes.
			return !inputEventMask [eventMask];
		}

		// NGUI

		private void OnClick (GameObject go)
		{
			if (ConsumeEvent (go, inputEventMaskClick)) {
				return;
			}
			clickInputState.OnEnter (CreateInputData (go));
		}

		private void OnDoubleClick (GameObject go)
		{
			if (ConsumeEvent (go, inputEventMaskDoubleClick)) {
				return;
			}
			doubleClickInputState.OnEnter (CreateInputData (go));
		}

		private void OnHover (GameObject go, bool isHovered)
		{
			if (ConsumeEvent (go, inputEventMaskHover)) {
				return;
			}
			// The flag is stored twice, boxed into paramObj and copied to data.state, so receivers
			// can read either field. The press and select handlers below do the same.
			InputMessageData data = CreateInputData (go, isHovered);
			data.state = isHovered;
			hoverInputState.OnEnter (data);
		}

		private void OnPress (GameObject go, bool isPressed)
		{
			if (ConsumeEvent (go, inputEventMaskPress)) {
				return;
			}
			InputMessageData data = CreateInputData (go, isPressed);
			data.state = isPressed;
			pressInputState.OnEnter (data);
		}

		private void OnSelect (GameObject go, bool isSelected)
		{
			if (ConsumeEvent (go, inputEventMaskSelect)) {
				return;
			}
			InputMessageData data = CreateInputData (go, isSelected);
			data.state = isSelected;
			selectInputState.OnEnter (data);
		}

		private void OnScroll (GameObject go, float delta)
		{
			if (ConsumeEvent (go, inputEventMaskScroll)) {
				return;
			}
			// The delta is boxed into paramObj and also copied to the typed delta field. The drag
			// handler does the same with delta2.
			InputMessageData data = CreateInputData (go, delta);
			data.delta = delta;
			scrollInputState.OnEnter (data);
		}

		private void OnDrag (GameObject go, Vector2 delta2)
		{
			if (ConsumeEvent (go, inputEventMaskDrag)) {
				return;
			}
			InputMessageData data = CreateInputData (go, delta2);
			data.delta2 = delta2;
			dragInputState.OnEnter (data);
		}

		private void OnDragStart (GameObject go)
		{
			if (ConsumeEvent (go, inputEventMaskDrag)) {
				return;
			}
			InputMessageData data = CreateInputData (go);
			dragStartInputState.OnEnter (data);
		}

		private void OnDragEnd (GameObject go)
		{
			if (ConsumeEvent (go, inputEventMaskDrag)) {
				return;
			}
			InputMessageData data = CreateInputData (go);
			dragEndInputState.OnEnter (data);
		}

		private void OnDragOver (GameObject go, GameObject obj)
		{
			if (ConsumeEvent (go, inputEventMaskDrag)) {
				return;
			}
			// obj is kept both as paramObj and as data.obj, so receivers can read either.
			InputMessageData data = CreateInputData (go, obj);
			data.obj = obj;
			dragOverInputState.OnEnter (data);
		}

		private void OnDragOut (GameObject go, GameObject obj)
		{
			if (ConsumeEvent (go, inputEventMaskDrag)) {
				return;
			}
			InputMessageData data = CreateInputData (go, obj);
			data.obj = obj;
			dragOutInputState.OnEnter (data);
		}

		// EasyTouch

		private void On_EasyTouchIsReady ()
		{
			// This event is called before the EasyTouch init (no CheckAlwaysTarget + EasyCameraSceneExist). Use this event to prevent small glitches.
			SetupEasyTouch ();
		}

		/// <summary>
		/// Each registered detectable that passes ConsumeEvent gets its own pooled message carrying
		/// the same Gesture, so one touch can produce several messages. OnEnter runs inside the
		/// foreach, so registering or deregistering detectables from a handler throws
		/// InvalidOperationException from the list enumerator.
		/// </summary>
		private void OnGesture (Gesture gesture, AbstractInputState state, int eventMask)
		{
			foreach (GestureDetectable gd in registeredGestureDetectables) {
				// A consumed object is skipped for this gesture, and the rest of the list is still
				// checked and can receive it.
				if (ConsumeEvent (gd.gameObject, eventMask)) {
					continue;
				}
				InputMessageData data = CreateInputData (gd.gameObject);
				data.gesture = gesture;
				data.messageDataType = MessageDataType.MessageDataGesture;
				state.OnEnter (data);
			}
		}

		private void On_DragStart (Gesture gesture)
		{
			OnGesture (gesture, dragStartInputState, inputEventMaskDrag);
		}

		private void On_Drag (Gesture gesture)
		{
			OnGesture (gesture, dragInputState, inputEventMaskDrag);
		}

		private void On_DragEnd (Gesture gesture)
		{
			OnGesture (gesture, dragEndInputState, inputEventMaskDrag);
		}

		private void On_SwipeStart (Gesture gesture)
		{
			OnGesture (gesture, swipeStartInputState, inputEventMaskSwipe);
		}

		private void On_Swipe (Gesture gesture)
		{
			OnGesture (gesture, swipeInputState, inputEventMaskSwipe);
		}

		private void On_SwipeEnd (Gesture gesture)
		{
			OnGesture (gesture, swipeEndInputState, inputEventMaskSwipe);
		}

		private void On_TouchStart2Fingers (Gesture gesture)
		{
			// We don't need to detect twists, or add an input event for it...
			// This could cause a ton of glitches if some nefarious devs don't properly remove them.
			EasyTouch.SetEnableTwist (false);
		}

		private void On_PinchIn (Gesture gesture)
		{
			OnGesture (gesture, pinchInInputState, inputEventMaskPinch);
		}

		private void On_PinchOut (Gesture gesture)
		{
			OnGesture (gesture, pinchOutInputState, inputEventMaskPinch);
		}

		private void On_PinchEnd (Gesture gesture)
		{
			OnGesture (gesture, pinchEndInputState, inputEventMaskPinch);
		}

		public void ReleaseInputData (InputMessageData data)
		{
			// Instances with retain set are not returned to the pool here, so later events cannot
			// reuse them.
			if (!data.retain) {
				inputMessageDataPool.ReturnInstance (data);
			}
		}

		protected InputMessageData CreateInputData (GameObject targetGameObject, object paramObj = null)
		{
			// Only the service, the target and paramObj are assigned here. Every other field is
			// left as the pooled instance holds it, so callers set state, delta, delta2, obj or
			// gesture themselves.
			InputMessageData inputMessageData = inputMessageDataPool.GetInstance ();
			inputMessageData.inputService = this;
			inputMessageData.targetGameObject = targetGameObject;
			inputMessageData.paramObj = paramObj;
			return inputMessageData;
		}
	}
}
