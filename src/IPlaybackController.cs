using System.Collections.Generic;
namespace RalveZa
{
    /**
	 * The interface that classes using the "playback" pattern should implement. Basically, given player commands, it should
	 * determine what method to use (via the command.execute and command.undo) to "play" back these commands. 
	 **/
    public interface IPlaybackController
    {
        /// <summary>
        /// True while commands are being played back; input that would change the match should wait
        /// until it ends.
        /// </summary>
        bool isPlayback { get; }
        /// <summary>
        /// Commands are played back in list order.
        /// </summary>
        void StartPlayback(List<IPlayerCommand> playerCommands);
        void CancelPlayback();
    }
}
