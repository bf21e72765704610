/*
 * Starts the playback controller on the injected list of player commands, passing the list on
 * unchanged.
 */
using strange.extensions.command.impl;
using System.Collections.Generic;

namespace RalveZa
{
	public class StartPlaybackCommand : Command
	{
		[Inject]
		public IPlaybackController playbackController { get; set; }

		[Inject]
		public List<IPlayerCommand> paramCommandList { get; set; }

		public StartPlaybackCommand()
		{
		}

		public override void Execute()
		{
			playbackController.StartPlayback(paramCommandList);
		}
	}
}
