/*
 * Turns input for "MATCH_INPUT_GROUP" back on, the counterpart of DisableMatchInputCommand, which
 * sets the same group to false.
 */
using strange.extensions.command.impl;

namespace RalveZa {
	public class EnableMatchInputCommand : Command {
		[Inject]
		public IInputService inputService { get; set; }

		public override void Execute() {
			inputService.SetInputState(true, "MATCH_INPUT_GROUP");
		}
	}
}
