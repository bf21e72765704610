using System;
using UnityEngine;

namespace RalveZa
{
	/** <summary>Interface for the InputService.</summary> */
	public interface IInputService
	{
		/** <summary>True only when the input service is enabled for input.</summary> */
		bool IsEnabled { get; }

		/** <summary>Initializes the InputService.</summary> */
		void Init();

		/** <summary>Adds an input group to be enabled and disabled via groupName, with given components to control.</summary> */
		void AddInputGroup(string groupName, MonoBehaviour[] inputComponents);

		/** <summary>Removes an input group from the inputConfiguration via its group's name string.</summary> */
		void RemoveInputGroup(string groupName);

		/**
		 * <summary>Set wether GameObjects in the given InputGroup are enabled for input or not.</summary>
		 * <param name="group">The group to effect. If none, then the best match will be found generically.</param>		
		 */
		void SetInputState(bool newState, String inputGroup = null);

		/**
		 * <summary>Query a group for the state of enabled or disabled as a boolean response.</summary>
		 * <param name="group">The group to query. If there are no matching groups, then the best generic match will be found.</param>		
		 */
		bool GetInputState(String inputGroup);

		/**
		 * <summary>Set the filter for allowing game objects for input via EasyTouch delegates.</summary>
		 * <param name="filter">The predicate to apply when input occurs.</param>		
		 */
		void SetInputFilter(Predicate<GameObject> filter);
		
		/** <summary>Clears any current filters for input on game objects.</summary>	 */
		void ClearCurrentFilter();

		/** <summary>Allows InputService to register easy touch callbacks to GameController.</summary> */
		void RegisterEasyTouchEvents();
		
		/** <summary>Allows InputService to stop callbacks from EasyTouch from reaching GameController.</summary> */
		void DeregisterEasyTouchEvents();
		
		/** <summary>Registers a callback for a given object which will respond to gestures.</summary> */
		void RegisterForGestures(GestureDetectable gestureDetectable);
		
		/** <summary>Releases the registered callback for a given object given its state.</summary> */
		void DeregisterForGestures(GestureDetectable gestureDetectable);

		/** <summary>Releases input data.</summary> */
		void ReleaseInputData(InputMessageData data);
	}
}
