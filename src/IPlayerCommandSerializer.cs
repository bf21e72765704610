using System.Collections.Generic;
namespace RalveZa
{

    /**
	 * Interface for defining how a turn/player command should be serialized.
	 * Uses generics for serialization, similar to how the swfDataParsers work.
	 **/
    public interface IPlayerCommandSerializer<T>
    {
        /// <summary>
        /// T is the output format; it must be readable by the matching IPlayerCommandDeserializer.
        /// </summary>
        T SerializeCommandList(List<IPlayerCommand> commandList);
        T SerializeCommand(IPlayerCommand serializedCommand);
    }
}
