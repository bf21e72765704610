using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// Plays a recorded turn back: each command is run through the command service (without being
	/// stored again) and the next one starts only when the previous one's visuals have finished,
	/// plus the pause its visual asked for. The turn counts as a non-player controller turn, so
	/// the usual started/ended signals frame it.
	/// </summary>
	public class PlaybackController : MonoBehaviour, IPlaybackController
	{
		/// <summary>
		/// Pause after a command whose visual asked for the playback delay (something the viewer
		/// should see happen).
		/// </summary>
		public float playbackDelay = 0.6f;

		/// <summary>
		/// Pause after a command whose visual asked for no delay, e.g. a unit waiting.
		/// </summary>
		public float shortPlaybackDelay = 0.2f;

		[Inject]
		public IPlayerCommandService playerCommandService { get; set; }

		[Inject]
		public VisualPlaybackCommandEndedSignal visualPlaybackCommandEndedSignal { get; set; }

		[Inject]
		public NonPlayerControllerStartedSignal nonPlayerControllerStartedSignal { get; set; }

		[Inject]
		public NonPlayerControllerEndedSignal nonPlayerControllerEndedSignal { get; set; }

		[Inject]
		public AllPlaybackCommandsCompleteSignal allPlaybackCommandsCompleteSignal { get; set; }

		public bool isPlayback { get; private set; }

		private Coroutine playbackRoutine;
		private bool waitingForCommand;
		private float nextCommandDelay;

		/// <summary>
		/// Any playback still running is cancelled first. The list is copied, so the caller may
		/// change it afterwards.
		/// </summary>
		public void StartPlayback(List<IPlayerCommand> playerCommands)
		{
			CancelPlayback();

			List<IPlayerCommand> commands = playerCommands != null ? new List<IPlayerCommand>(playerCommands) : new List<IPlayerCommand>();
			isPlayback = true;
			visualPlaybackCommandEndedSignal.AddListener(OnVisualPlaybackCommandEnded);
			nonPlayerControllerStartedSignal.Dispatch();
			playbackRoutine = StartCoroutine(PlayCommands(commands));
		}

		/// <summary>
		/// Stops before the next command; the one already handed to the command service still
		/// finishes. No completion signal is sent for a cancelled playback.
		/// </summary>
		public void CancelPlayback()
		{
			if (!isPlayback)
			{
				return;
			}

			if (playbackRoutine != null)
			{
				StopCoroutine(playbackRoutine);
				playbackRoutine = null;
			}
			EndPlayback();
		}

		private IEnumerator PlayCommands(List<IPlayerCommand> commands)
		{
			foreach (IPlayerCommand command in commands)
			{
				waitingForCommand = true;
				nextCommandDelay = 0f;
				playerCommandService.Execute(command, OnCommandComplete);

				while (waitingForCommand)
				{
					yield return null;
				}

				if (nextCommandDelay > 0f)
				{
					yield return new WaitForSeconds(nextCommandDelay);
				}
			}

			playbackRoutine = null;
			EndPlayback();
			allPlaybackCommandsCompleteSignal.Dispatch();
		}

		private void EndPlayback()
		{
			isPlayback = false;
			waitingForCommand = false;
			visualPlaybackCommandEndedSignal.RemoveListener(OnVisualPlaybackCommandEnded);
			nonPlayerControllerEndedSignal.Dispatch();
		}

		private void OnCommandComplete(IPlayerCommand command)
		{
			waitingForCommand = false;
		}

		private void OnVisualPlaybackCommandEnded(bool shouldShowDelay)
		{
			nextCommandDelay = shouldShowDelay ? playbackDelay : shortPlaybackDelay;
		}

		private void OnDestroy()
		{
			if (isPlayback)
			{
				isPlayback = false;
				if (visualPlaybackCommandEndedSignal != null)
				{
					visualPlaybackCommandEndedSignal.RemoveListener(OnVisualPlaybackCommandEnded);
				}
			}
		}
	}
}
