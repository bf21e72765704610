using System.Collections.Generic;
using UnityEngine;


namespace RalveZa {
    /**
	 * Interface for defining how a turn/player command should be deserialized, presumably for downloading away or for our
	 * saved games.
	 **/
    public interface IPlayerCommandDeserializer<T> {
        /// <summary>
        /// Reverses IPlayerCommandSerializer; the list must come back in its original order for
        /// replays to match.
        /// </summary>
        List<IPlayerCommand> DeserializeCommandList(T serializedCommandList);
        /// <summary>
        /// Single commands always come from a string, whatever T is.
        /// </summary>
        IPlayerCommand DeserializeCommand(string serializedCommand);
    }

}
