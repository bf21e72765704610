/*
 * Carries the list of player commands an AI turn returns.
 */
using System.Collections.Generic;

namespace RalveZa.Spark.Impl {
	public class FinalCommands {
		public FinalCommands() {
			commands = new List<IPlayerCommand>();
		}

		public List<IPlayerCommand> commands { get; set; }
	}
}
