/*
 * Root Strange context. It replaces the command binder with a signal-based one, delegates all
 * bindings to a MainContextBinder, and dispatches StartSignal on launch.
 */
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.impl;
using UnityEngine;

namespace RalveZa {
	public class MainContext : MVCSContext {

		private MainContextBinder binder;

		public MainContext() : base() {
		}

		public MainContext(MonoBehaviour view, bool autoStartup) : base(view, autoStartup) {
		}

		public override void Launch() {
			base.Launch();

			var startSignal = injectionBinder.GetInstance<StartSignal>();
			startSignal.Dispatch();
		}

		protected override void addCoreComponents() {
			base.addCoreComponents();

			// Unbinding first lets the new SignalCommandBinder singleton take the place of the
			// binder the base call registered.
			injectionBinder.Unbind<ICommandBinder>();
			injectionBinder.Bind<ICommandBinder>().To<SignalCommandBinder>().ToSingleton();
		}

		override protected void mapBindings() {
			binder = new MainContextBinder(this);
			binder.Bind();
		}

		public override void OnRemove() {
			base.OnRemove();
			binder.OnRemove();
		}
	}
}
