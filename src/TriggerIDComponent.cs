using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	/// <summary>
	/// Names a UI object for the trigger system: the id is registered with the trigger id service
	/// (so tutorials can point at the object) and a tap on the object's input sends the id with
	/// UITriggerPressedSignal. A disabled component sends nothing.
	/// </summary>
	public class TriggerIDComponent : View
	{
		[Inject]
		public ITriggerIDService triggerIDService { get; set; }

		[Inject]
		public UITriggerPressedSignal uiTriggerPressedSignal { get; set; }

		public string id;

		private GameObject registeredObject;
		private bool ignoreAlreadyRegistered = true;
		private bool isRegistered;
		private InputDetectable listenedInput;

		/// <summary>
		/// The id stands for registeredGameObject, or this object when none is given. Until the
		/// component is injected the registration waits for Start.
		/// </summary>
		public void Init(string triggerId, GameObject registeredGameObject = null, bool ignoreIfAlreadyRegistered = true)
		{
			UnRegister();
			id = triggerId;
			registeredObject = registeredGameObject != null ? registeredGameObject : gameObject;
			ignoreAlreadyRegistered = ignoreIfAlreadyRegistered;
			enabled = true;
			Register();
		}

		/// <summary>
		/// Takes the id out of the service; Init registers again.
		/// </summary>
		public void UnRegister()
		{
			if (isRegistered && triggerIDService != null && !string.IsNullOrEmpty(id))
			{
				triggerIDService.DeleteID(id);
			}
			isRegistered = false;
			StopListening();
		}

		protected override void Start()
		{
			base.Start();
			Register();
		}

		protected override void OnDestroy()
		{
			UnRegister();
			base.OnDestroy();
		}

		private void Register()
		{
			if (isRegistered || triggerIDService == null || string.IsNullOrEmpty(id))
			{
				return;
			}

			triggerIDService.RegisterTriggerID(id, registeredObject != null ? registeredObject : gameObject, ignoreAlreadyRegistered);
			isRegistered = true;

			listenedInput = GetComponent<InputDetectable>();
			if (listenedInput != null)
			{
				listenedInput.inputClickSignal.AddListener(OnClicked);
			}
		}

		private void StopListening()
		{
			if (listenedInput != null)
			{
				listenedInput.inputClickSignal.RemoveListener(OnClicked);
				listenedInput = null;
			}
		}

		private void OnClicked(InputDetectable inputDetectable)
		{
			if (enabled && uiTriggerPressedSignal != null)
			{
				uiTriggerPressedSignal.Dispatch(id);
			}
		}
	}
}
