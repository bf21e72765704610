/*
 * Dispatches the StartSignal five seconds after the command runs, staying retained through the
 * wait.
 */
using System.Collections;
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.context.api;

namespace RalveZa
{
	public class StartDelayedCommand : Command
	{
		private const float SECONDS_DELAYED = 5f;

		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView { get; set; }

		public override void Execute()
		{
			CoroutineUtil.StartCoroutine(DelayStart());
			// Release comes only after the dispatch in DelayStart, so the command stays alive for
			// the whole wait.
			Retain();
		}

		private IEnumerator DelayStart()
		{
			yield return new WaitForSeconds(SECONDS_DELAYED);

			// The signal is fetched from the injection binder when the wait ends, not when the
			// command starts.
			StartSignal startSignal = injectionBinder.GetInstance<StartSignal>();
			startSignal.Dispatch();
			Release();
		}
	}
}
