/*
 * Turns off input for the "MATCH_INPUT_GROUP" group; EnableMatchInputCommand passes true for the
 * same key to turn it back on.
 */
using strange.extensions.command.impl;

namespace RalveZa {
	public class DisableMatchInputCommand : Command {
		[Inject]
		public IInputService inputService { get; set; }

		public override void Execute() {
			inputService.SetInputState(false, "MATCH_INPUT_GROUP");
		}
	}
}
