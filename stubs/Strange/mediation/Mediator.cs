// Replacement for StrangeIoC's Mediator: the component the mediation binder adds beside a view; OnRegister when ready, OnRemove when the view goes.
using strange.extensions.context.api;
using UnityEngine;

namespace strange.extensions.mediation.impl
{
	public class Mediator : MonoBehaviour
	{
		public Mediator()
		{
		}

		/// <summary>The GameObject of the context's view.</summary>
		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView { get; set; }

		/// <summary>Called once the mediator and its view are injected.</summary>
		public virtual void OnRegister()
		{
		}

		/// <summary>Called when the view is destroyed.</summary>
		public virtual void OnRemove()
		{
		}
	}
}
