// Replacement for StrangeIoC's Context: the start-up order (core components, bindings, post-bindings, launch) and the first context.
using strange.extensions.context.api;
using UnityEngine;

namespace strange.extensions.context.impl
{
	public class Context : IContext
	{
		/// <summary>The first context made (until it is removed): it holds the cross-context bindings and takes views that have no ContextView above them.</summary>
		public static IContext firstContext;

		/// <summary>Whether Start() launches the context once the bindings are mapped.</summary>
		protected bool autoStartup;

		/// <summary>Set when the bindings are mapped: views are then mediated at once, before that they wait.</summary>
		internal bool started;

		public Context() : this(null, true)
		{
		}

		/// <summary>Takes the view (a ContextView gets this context) and adds the core components; Start() does the rest.</summary>
		public Context(object view, bool autoStartup)
		{
			if (firstContext == null)
			{
				firstContext = this;
			}
			this.autoStartup = autoStartup;
			SetContextView(view);
			addCoreComponents();
		}

		/// <summary>The GameObject of the context's view.</summary>
		public object contextView { get; set; }

		protected virtual IContext SetContextView(object view)
		{
			Component component = view as Component;
			contextView = component != null ? component.gameObject : view;
			IContextView holder = view as IContextView;
			if (holder != null)
			{
				holder.context = this;
			}
			return this;
		}

		public object GetContextView()
		{
			return contextView;
		}

		public virtual IContext Start()
		{
			instantiateCoreComponents();
			mapBindings();
			postBindings();
			started = true;
			ViewRegistry.ContextStarted(this);
			if (autoStartup)
			{
				Launch();
			}
			return this;
		}

		public virtual void Launch()
		{
		}

		public virtual void OnRemove()
		{
			if (firstContext == this)
			{
				firstContext = null;
			}
		}

		public virtual void AddView(object view)
		{
		}

		public virtual void RemoveView(object view)
		{
		}

		/// <summary>Makes and binds the context's binders (called by the constructor).</summary>
		protected virtual void addCoreComponents()
		{
		}

		/// <summary>Takes the binders the game may have rebound in addCoreComponents.</summary>
		protected virtual void instantiateCoreComponents()
		{
		}

		/// <summary>Where a game context makes its bindings.</summary>
		protected virtual void mapBindings()
		{
		}

		protected virtual void postBindings()
		{
		}
	}
}
