using System;
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// The tutorial's hands on the UI, used by the trigger actions: pointer arrows with a
	/// localized message at a widget or at a screen position, temporary visual and button states
	/// of widgets, and scrolling lists to the item the tutorial talks about.
	/// </summary>
	public class UITutorialService : IUITutorialService
	{
		public const string POINTER_PREFAB_PATH = "Prefabs/UI/TutorialPointer";

		public const string VISUAL_STATE_HIDDEN = "hidden";
		public const string VISUAL_STATE_SHOWN = "shown";
		public const string VISUAL_STATE_DIMMED = "dimmed";
		public const string VISUAL_STATE_DISABLED = "disabled";

		public const float DIMMED_ALPHA = 0.5f;

		/// <summary>
		/// What SetVisualState changed on an object, so ResetVisualState can put it back.
		/// </summary>
		private class SavedVisualState
		{
			public bool active;
			public float alpha;
			public Dictionary<Collider, bool> colliders = new Dictionary<Collider, bool>();
		}

		private readonly Dictionary<Transform, GameObject> uiPointers = new Dictionary<Transform, GameObject>();
		private GameObject xyPointer;
		private readonly Dictionary<GameObject, SavedVisualState> savedStates = new Dictionary<GameObject, SavedVisualState>();

		/// <summary>
		/// The pointer is made a child of the widget, so it follows it; one pointer per widget.
		/// </summary>
		public void PointAtUI(Transform other, string direction, string locKey)
		{
			if (other == null)
			{
				Logger.Error("UITutorialService: nothing to point at.");
				return;
			}

			RemovePointAtUI(other);

			GameObject pointer = CreatePointer(other.gameObject, direction, locKey);
			if (pointer != null)
			{
				uiPointers[other] = pointer;
			}
		}

		/// <summary>
		/// Points at a position of the UI root; one such pointer at a time.
		/// </summary>
		public void PointAtXY(string direction, string locKey, float posX, float posY)
		{
			RemovePointAtXY();

			UIRoot root = UnityEngine.Object.FindObjectOfType<UIRoot>();
			if (root == null)
			{
				Logger.Error("UITutorialService: no UI root to point in.");
				return;
			}

			xyPointer = CreatePointer(root.gameObject, direction, locKey);
			if (xyPointer != null)
			{
				xyPointer.transform.localPosition = new Vector3(posX, posY, 0f);
			}
		}

		/// <summary>
		/// hidden and shown switch the object off and on, dimmed fades its widget and disabled
		/// switches off its colliders. The object's state before the first change is kept.
		/// </summary>
		public void SetVisualState(GameObject go, string state)
		{
			if (go == null)
			{
				return;
			}

			SaveVisualState(go);

			switch ((state ?? string.Empty).ToLowerInvariant())
			{
				case VISUAL_STATE_HIDDEN:
					go.SetActive(false);
					break;
				case VISUAL_STATE_SHOWN:
					go.SetActive(true);
					break;
				case VISUAL_STATE_DIMMED:
					UIWidget widget = go.GetComponent<UIWidget>();
					if (widget != null)
					{
						widget.alpha = DIMMED_ALPHA;
					}
					break;
				case VISUAL_STATE_DISABLED:
					foreach (Collider collider in go.GetComponentsInChildren<Collider>(true))
					{
						collider.enabled = false;
					}
					break;
				default:
					Logger.Error("UITutorialService: unknown visual state '" + state + "'.");
					break;
			}
		}

		/// <summary>
		/// state names a TurboButtonStates.ButtonState (any case).
		/// </summary>
		public void SetButtonState(GameObject go, string state)
		{
			if (go == null)
			{
				return;
			}

			TurboButtonStates buttonStates = go.GetComponent<TurboButtonStates>();
			TurboButtonStates.ButtonState buttonState;
			if (buttonStates == null || !TryParseButtonState(state, out buttonState))
			{
				Logger.Error("UITutorialService: cannot set button state '" + state + "' on " + go.name);
				return;
			}

			buttonStates.SetState(buttonState);
		}

		/// <summary>
		/// Every button of the loaded scenes takes the state.
		/// </summary>
		public void SetAllButtonsState(string state)
		{
			TurboButtonStates.ButtonState buttonState;
			if (!TryParseButtonState(state, out buttonState))
			{
				Logger.Error("UITutorialService: unknown button state '" + state + "'.");
				return;
			}

			foreach (TurboButtonStates buttonStates in UnityEngine.Object.FindObjectsOfType<TurboButtonStates>())
			{
				buttonStates.SetState(buttonState);
			}
		}

		public void RemovePointAtUI(Transform other)
		{
			GameObject pointer;
			if (other != null && uiPointers.TryGetValue(other, out pointer))
			{
				uiPointers.Remove(other);
				DestroyPointer(pointer);
			}
		}

		public void RemovePointAtXY()
		{
			DestroyPointer(xyPointer);
			xyPointer = null;
		}

		public void ResetVisualState(GameObject go)
		{
			SavedVisualState saved;
			if (go == null || !savedStates.TryGetValue(go, out saved))
			{
				return;
			}

			savedStates.Remove(go);

			go.SetActive(saved.active);
			UIWidget widget = go.GetComponent<UIWidget>();
			if (widget != null)
			{
				widget.alpha = saved.alpha;
			}
			foreach (KeyValuePair<Collider, bool> collider in saved.colliders)
			{
				if (collider.Key != null)
				{
					collider.Key.enabled = collider.Value;
				}
			}
		}

		/// <summary>
		/// Hides the message of every pointer; the arrows stay.
		/// </summary>
		public void RemoveTutorialMessage()
		{
			List<GameObject> pointers = new List<GameObject>(uiPointers.Values);
			pointers.Add(xyPointer);

			foreach (GameObject pointer in pointers)
			{
				if (pointer == null)
				{
					continue;
				}
				foreach (LocalizedLabel label in pointer.GetComponentsInChildren<LocalizedLabel>(true))
				{
					label.gameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Centres the list in go on its index-th item, in the order its grid lays them out.
		/// </summary>
		public void SetScrollerToIndex(GameObject go, int index)
		{
			UIGrid grid = go != null ? go.GetComponentInChildren<UIGrid>(true) : null;
			if (grid == null)
			{
				Logger.Error("UITutorialService: no list to scroll.");
				return;
			}

			List<Transform> items = grid.GetChildList();
			if (index < 0 || index >= items.Count)
			{
				Logger.Error("UITutorialService: list has no item " + index);
				return;
			}

			CenterOn(grid.gameObject, items[index]);
		}

		public void SetScrollerToObject(GameObject go, GameObject targetObject)
		{
			if (go == null || targetObject == null)
			{
				return;
			}

			UIGrid grid = go.GetComponentInChildren<UIGrid>(true);
			CenterOn(grid != null ? grid.gameObject : targetObject.transform.parent.gameObject, targetObject.transform);
		}

		private static void CenterOn(GameObject itemsParent, Transform target)
		{
			UICenterOnChild centerOnChild = itemsParent.GetComponent<UICenterOnChild>();
			if (centerOnChild == null)
			{
				centerOnChild = itemsParent.AddComponent<UICenterOnChild>();
			}
			centerOnChild.CenterOn(target);
		}

		/// <summary>
		/// The pointer is turned to the direction (up, right, down or left) and shows the text of
		/// locKey, or no text without one.
		/// </summary>
		private GameObject CreatePointer(GameObject parent, string direction, string locKey)
		{
			GameObject prefab = Resources.Load<GameObject>(POINTER_PREFAB_PATH);
			if (prefab == null)
			{
				Logger.Error("UITutorialService: pointer prefab missing at " + POINTER_PREFAB_PATH);
				return null;
			}

			GameObject pointer = parent.AddChild(prefab);
			pointer.transform.localRotation = Quaternion.Euler(0f, 0f, GetPointerAngle(direction));

			foreach (LocalizedLabel label in pointer.GetComponentsInChildren<LocalizedLabel>(true))
			{
				if (string.IsNullOrEmpty(locKey))
				{
					label.gameObject.SetActive(false);
				}
				else
				{
					label.SetLabel(locKey);
				}
			}

			return pointer;
		}

		private static float GetPointerAngle(string direction)
		{
			switch ((direction ?? string.Empty).ToLowerInvariant())
			{
				case "right":
					return -90f;
				case "down":
					return 180f;
				case "left":
					return 90f;
				default:
					return 0f;
			}
		}

		private static void DestroyPointer(GameObject pointer)
		{
			if (pointer != null)
			{
				UnityEngine.Object.Destroy(pointer);
			}
		}

		private void SaveVisualState(GameObject go)
		{
			if (savedStates.ContainsKey(go))
			{
				return;
			}

			SavedVisualState saved = new SavedVisualState();
			saved.active = go.activeSelf;
			UIWidget widget = go.GetComponent<UIWidget>();
			saved.alpha = widget != null ? widget.alpha : 1f;
			foreach (Collider collider in go.GetComponentsInChildren<Collider>(true))
			{
				saved.colliders[collider] = collider.enabled;
			}
			savedStates.Add(go, saved);
		}

		private static bool TryParseButtonState(string state, out TurboButtonStates.ButtonState buttonState)
		{
			return Enum.TryParse(state, true, out buttonState) && Enum.IsDefined(typeof(TurboButtonStates.ButtonState), buttonState);
		}
	}
}
