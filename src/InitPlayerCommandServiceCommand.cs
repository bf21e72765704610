/*
 * Gives the player command service a new default PlayerCommandConfiguration as its visual
 * configuration; nothing from the match is read.
 */
using strange.extensions.command.impl;


namespace RalveZa {
	public class InitPlayerCommandServiceCommand : Command {
		[Inject]
		public IPlayerCommandService playerCommandService { get; set; }

		public override void Execute() {
			playerCommandService.SetVisualConfiguration(new PlayerCommandConfiguration());
		}
	}
}
