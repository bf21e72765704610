// Replacement for StrangeIoC's cross-context injection binder: a context's binder that also sees the bindings marked CrossContext() in any context.
using System;
using strange.extensions.injector.api;

namespace strange.extensions.injector.impl
{
	public class CrossContextInjectionBinder : InjectionBinder, ICrossContextInjectionBinder
	{
		/// <summary>
		/// The store of cross-context bindings, made by the first context and shared by the later ones. A binding
		/// stays owned by the binder that made it: that binder's injector makes its value and singleton; a new
		/// instance is made by the asking binder's injector.
		/// </summary>
		public IInjectionBinder CrossContextBinder { get; set; }

		protected override InjectionBinding Find(Type key, object name)
		{
			InjectionBinding binding = base.Find(key, name);
			if (binding == null)
			{
				InjectionBinder shared = CrossContextBinder as InjectionBinder;
				if (shared != null && shared != this)
				{
					binding = shared.FindOwn(key, name);
				}
			}
			return binding;
		}

		internal override void ShareCrossContext(InjectionBinding binding, object name, bool remove)
		{
			InjectionBinder shared = CrossContextBinder as InjectionBinder;
			if (shared == null || shared == this)
			{
				return;
			}
			if (remove)
			{
				shared.Remove(binding.key, name, binding);
			}
			else
			{
				shared.Store(binding, binding.name);
			}
		}
	}
}
