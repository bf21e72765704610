/*
 * Base view that replays a command result on screen as a coroutine. Subclasses call
 * NotifyShouldShowPlaybackDelay to dispatch the injected playback-ended signal. Undo, unless
 * overridden, only logs a warning and ends at once.
 */
using System.Collections;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	public abstract class VisualPlayerCommand : View
	{
		[Inject]
		public VisualPlaybackCommandEndedSignal visualPlaybackCommandEndedSignal { get; set; }

		protected VisualPlayerCommand() : base()
		{
		}

		protected void NotifyShouldShowPlaybackDelay(bool shouldShowDelay)
		{
			visualPlaybackCommandEndedSignal.Dispatch(shouldShowDelay);
		}

		public abstract IEnumerator Play(IPlayerCommandResult commandResult, string visualMode);

		public virtual IEnumerator Undo(IPlayerCommandResult commandResult)
		{
			Logger.Warn("Undo not supported for : " + this);
			yield break;
		}
	}
}
