// Replacement for StrangeIoC's MVCSContext: binds the injection, command and mediation binders and the context's own keys, and mediates its views.
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.injector.api;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using strange.framework.api;
using UnityEngine;

namespace strange.extensions.context.impl
{
	public class MVCSContext : CrossContext
	{
		public MVCSContext() : base()
		{
		}

		public MVCSContext(MonoBehaviour view, bool autoStartup) : base(view, autoStartup)
		{
		}

		/// <summary>The ICommandBinder the injection binder hands out (a game context may rebind it in addCoreComponents).</summary>
		public ICommandBinder commandBinder { get; set; }

		public IMediationBinder mediationBinder { get; set; }

		protected override void addCoreComponents()
		{
			base.addCoreComponents();
			injectionBinder.Bind<IInstanceProvider>().ToValue(injectionBinder);
			injectionBinder.Bind<IInjectionBinder>().ToValue(injectionBinder);
			injectionBinder.Bind<IContext>().ToValue(this).ToName(ContextKeys.CONTEXT);
			injectionBinder.Bind<ICommandBinder>().To<CommandBinder>().ToSingleton();
			injectionBinder.Bind<IMediationBinder>().To<MediationBinder>().ToSingleton();
			GameObject view = contextView as GameObject;
			if (view != null)
			{
				injectionBinder.Bind<GameObject>().ToValue(view).ToName(ContextKeys.CONTEXT_VIEW);
			}
		}

		protected override void instantiateCoreComponents()
		{
			base.instantiateCoreComponents();
			commandBinder = injectionBinder.GetInstance<ICommandBinder>();
			mediationBinder = injectionBinder.GetInstance<IMediationBinder>();
		}

		/// <summary>Injects and mediates the view (views reach a context once it has started: see View.bubbleToContext).</summary>
		public override void AddView(object view)
		{
			IView mediated = view as IView;
			if (mediated != null && mediationBinder != null)
			{
				mediationBinder.Mediate(mediated);
			}
		}

		/// <summary>A removed context's commands no longer answer the signals it bound: a cross-context signal outlives
		/// the context (a match scene's InitMatchStateSignal is bound again by the next match scene's context).</summary>
		public override void OnRemove()
		{
			base.OnRemove();
			SignalCommandBinder signals = commandBinder as SignalCommandBinder;
			if (signals != null)
			{
				signals.UnbindAll();
			}
		}

		public override void RemoveView(object view)
		{
			IView mediated = view as IView;
			if (mediated != null && mediationBinder != null)
			{
				mediationBinder.Unmediate(mediated);
			}
		}
	}
}
