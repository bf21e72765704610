using System.Collections.Generic;

namespace RalveZa {
    /**
	 * Interface for classes that wish to store player commands.
	 * These classes can be used to "store" commands for replays and
	 * serverless matches.
	 **/
    public interface IPlayerCommandContainer {
        /// <summary>
        /// Commands are grouped by turn; totalTurns gives the number of groups.
        /// </summary>
        int totalTurns { get; }
        void AddCommand(IPlayerCommand command);
        void RemoveCommand(IPlayerCommand playerCommand);

        /// <summary>
        /// The serializer chooses the output type, so the container does not depend on one data
        /// format.
        /// </summary>
        T Serialize<T>(IPlayerCommandSerializer<T> serializer);
        void Deserialize<T>(IPlayerCommandDeserializer<T> deserializer, T data);
        /// <summary>
        /// turnIndex should be below totalTurns.
        /// </summary>
        List<IPlayerCommand> GetTurnCommands(int turnIndex);

        /// <summary>
        /// Drops all stored commands, for example before a new match or replay.
        /// </summary>
        void Reset();

        /// <summary>
        /// Get all commands in all turn action. This method should only be used for replays/checks.
        /// </summary>
        /// <returns>The all turn commands.</returns>
        List<IPlayerCommand> GetAllTurnCommands();

    }
}
