using System.Collections.Generic;

namespace RalveZa
{
	/// <summary>
	/// Plain result of a player command: no sub-commands, input left on while its visuals play,
	/// and free to play beside other visuals. Results that need more derive from it.
	/// </summary>
	public class BasePlayerCommandResult : IPlayerCommandResult
	{
		/// <summary>
		/// Commands this one spawned; the command service runs them right after it, depth first.
		/// Null means none.
		/// </summary>
		public List<IPlayerCommand> subCommands { get; set; }

		/// <summary>
		/// False by default; results whose visuals must not be interrupted (a deployment, a kill)
		/// override it.
		/// </summary>
		public virtual bool visualsDisableInput
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// True by default; results whose visuals must play one at a time (moves) override it.
		/// </summary>
		public virtual bool visualsCanRunInParallel
		{
			get
			{
				return true;
			}
		}
	}
}
