// Replacement for StrangeIoC's CrossContext: a context whose injection binder sees the cross-context bindings, stored by the first context.
using strange.extensions.injector.api;
using strange.extensions.injector.impl;

namespace strange.extensions.context.impl
{
	public class CrossContext : Context
	{
		public CrossContext() : base()
		{
		}

		public CrossContext(object view, bool autoStartup) : base(view, autoStartup)
		{
		}

		public ICrossContextInjectionBinder injectionBinder { get; set; }

		/// <summary>Makes the injection binder; the first context makes the store of cross-context bindings, later ones share it.</summary>
		protected override void addCoreComponents()
		{
			base.addCoreComponents();
			if (injectionBinder == null)
			{
				injectionBinder = new CrossContextInjectionBinder();
			}
			CrossContext first = firstContext as CrossContext;
			if (first == null || first == this || first.injectionBinder == null || first.injectionBinder.CrossContextBinder == null)
			{
				injectionBinder.CrossContextBinder = new InjectionBinder();
			}
			else
			{
				injectionBinder.CrossContextBinder = first.injectionBinder.CrossContextBinder;
			}
		}
	}
}
