using System;
using UnityEngine;

namespace RalveZa.Tests
{
	/// <summary>Player commands run with no visuals, as headless command tests need.</summary>
	class NoVisuals : IPlayerCommandConfiguration
	{
		public VisualPlayerCommand GetVisualCommand(IPlayerCommand command) { return null; }
		public void Setup(GameObject commandContainer) { }
	}

	/// <summary>An input service that takes no input and is always enabled.</summary>
	class NoInput : IInputService
	{
		public bool IsEnabled { get { return true; } }
		public void Init() { }
		public void AddInputGroup(string groupName, MonoBehaviour[] inputComponents) { }
		public void RemoveInputGroup(string groupName) { }
		public void SetInputState(bool newState, String inputGroup = null) { }
		public bool GetInputState(String inputGroup) { return true; }
		public void SetInputFilter(Predicate<GameObject> filter) { }
		public void ClearCurrentFilter() { }
		public void RegisterEasyTouchEvents() { }
		public void DeregisterEasyTouchEvents() { }
		public void RegisterForGestures(GestureDetectable gestureDetectable) { }
		public void DeregisterForGestures(GestureDetectable gestureDetectable) { }
		public void ReleaseInputData(InputMessageData data) { }
	}
}
