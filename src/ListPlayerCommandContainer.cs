using System.Collections.Generic;

namespace RalveZa
{
	/// <summary>
	/// Keeps a match's commands in memory as one list per turn. A turn ends with its
	/// EndTurnPlayerCommand, so the command after one starts the next turn; turn index i holds
	/// the commands played while the match state's currentTurn was i.
	/// </summary>
	public class ListPlayerCommandContainer : IPlayerCommandContainer
	{
		private readonly List<List<IPlayerCommand>> turns = new List<List<IPlayerCommand>>();

		/// <summary>
		/// Turns that hold at least one command, the one still being played included.
		/// </summary>
		public int totalTurns
		{
			get
			{
				return turns.Count;
			}
		}

		public void AddCommand(IPlayerCommand command)
		{
			if (command == null)
			{
				Logger.Warn("Tried to store a null player command.");
				return;
			}

			if (turns.Count == 0 || IsTurnEnded(turns[turns.Count - 1]))
			{
				turns.Add(new List<IPlayerCommand>());
			}
			turns[turns.Count - 1].Add(command);
		}

		/// <summary>
		/// Takes the command out of whichever turn holds it; a turn left empty is dropped, so an
		/// undone first command of a turn does not leave an empty turn behind.
		/// </summary>
		public void RemoveCommand(IPlayerCommand playerCommand)
		{
			for (int i = turns.Count - 1; i >= 0; i--)
			{
				if (turns[i].Remove(playerCommand))
				{
					if (turns[i].Count == 0)
					{
						turns.RemoveAt(i);
					}
					return;
				}
			}
			Logger.Warn("Tried to remove a player command that is not stored: " + playerCommand);
		}

		public T Serialize<T>(IPlayerCommandSerializer<T> serializer)
		{
			return serializer.SerializeCommandList(GetAllTurnCommands());
		}

		/// <summary>
		/// Replaces everything stored with the deserialized commands, regrouped into turns.
		/// </summary>
		public void Deserialize<T>(IPlayerCommandDeserializer<T> deserializer, T data)
		{
			Reset();
			List<IPlayerCommand> commands = deserializer.DeserializeCommandList(data);
			if (commands == null)
			{
				return;
			}
			foreach (IPlayerCommand command in commands)
			{
				AddCommand(command);
			}
		}

		/// <summary>
		/// A copy of the turn's commands in play order; an index with no stored turn gives an
		/// empty list.
		/// </summary>
		public List<IPlayerCommand> GetTurnCommands(int turnIndex)
		{
			if (turnIndex < 0 || turnIndex >= turns.Count)
			{
				Logger.Warn(string.Format("No stored commands for turn {0} (stored turns: {1}).", turnIndex, turns.Count));
				return new List<IPlayerCommand>();
			}
			return new List<IPlayerCommand>(turns[turnIndex]);
		}

		public void Reset()
		{
			turns.Clear();
		}

		public List<IPlayerCommand> GetAllTurnCommands()
		{
			List<IPlayerCommand> allCommands = new List<IPlayerCommand>();
			foreach (List<IPlayerCommand> turn in turns)
			{
				allCommands.AddRange(turn);
			}
			return allCommands;
		}

		private static bool IsTurnEnded(List<IPlayerCommand> turn)
		{
			return turn.Count > 0 && turn[turn.Count - 1] is EndTurnPlayerCommand;
		}
	}
}
