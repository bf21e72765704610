using System;

namespace RalveZa
{
    /**
	 * This interface defines the API for retrieving time events calculated from the remote server or playfab. 
	 * While we could call DateTime.UtcNow to get the local time, sometimes it's important WHAT the time is on the server
	 * instead of on the device. This is important for matches because then we'll know what their time is for timestamps, timeoutsx,
	 * and other match-relating time stamps. So, if user performed the match at their best time, we want to store the time the command
	 * happened at according to the server clock.
	 * 
	 * Also important for time limited content offered in the store, and obviously important for time limited matches.
	 **/
    public interface IServerTimeService
    {
        /// <summary>
        /// Milliseconds since the epoch on the server clock, not the device clock.
        /// </summary>
        long GetServerTimeSinceEpoch();
        /// <summary>
        /// Expects milliseconds since the epoch, in the same unit GetServerTimeSinceEpoch returns.
        /// </summary>
        void SetServerTime(long serverTimeSinceEpochMs);
    }
}
