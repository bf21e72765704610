// Replacement for StrangeIoC's View: a MonoBehaviour that registers with its context on Awake (or Start) to be injected and mediated, and leaves it on OnDestroy.
using strange.extensions.context.impl;
using strange.extensions.mediation.api;
using UnityEngine;

namespace strange.extensions.mediation.impl
{
	public class View : MonoBehaviour, IView
	{
		private bool _requiresContext = true;

		public View()
		{
		}

		public bool requiresContext
		{
			get
			{
				return _requiresContext;
			}
			set
			{
				_requiresContext = value;
			}
		}

		public bool registeredWithContext { get; set; }

		public virtual bool autoRegisterWithContext
		{
			get
			{
				return true;
			}
		}

		/// <summary>Registers with the context of the nearest ContextView above (if its context has started).</summary>
		protected virtual void Awake()
		{
			if (autoRegisterWithContext && !registeredWithContext)
			{
				bubbleToContext(this, true, false);
			}
		}

		/// <summary>Last try: without a ContextView above, the view goes to the first context.</summary>
		protected virtual void Start()
		{
			if (autoRegisterWithContext && !registeredWithContext)
			{
				bubbleToContext(this, true, true);
			}
		}

		protected virtual void OnDestroy()
		{
			bubbleToContext(this, false, false);
		}

		/// <summary>
		/// toAdd: looks up the transform parents (the view's own GameObject first) for a ContextView and registers the
		/// view with its context; a context not started yet takes the view when it starts. With no ContextView above,
		/// finalTry gives the view to the first context. !toAdd: removes the view from its context (mediators' OnRemove).
		/// </summary>
		protected virtual void bubbleToContext(MonoBehaviour view, bool toAdd, bool finalTry)
		{
			if (toAdd)
			{
				ViewRegistry.Register(view, finalTry);
			}
			else
			{
				ViewRegistry.Unregister(view);
			}
		}
	}
}
