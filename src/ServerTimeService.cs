using System;

namespace RalveZa
{
    /// <summary>
    /// Keeps the server clock as an offset from the local clock, so later reads need no network
    /// call.
    /// </summary>
    public class ServerTimeService : IServerTimeService
    {
        private long serverTimeOffset; // the difference between the server time (the source of truth) and local time
        
        public void SetServerTime(long serverTime)
        {
            // Example: a local time of 1000 ms and a server time of 1500 ms give an offset of
            // +500.
            this.serverTimeOffset = serverTime - GetCurrentTimeSinceEpoch();
        }
        
        public long GetServerTimeSinceEpoch()
        {
            return GetCurrentTimeSinceEpoch() + this.serverTimeOffset;
        }
         
        private long GetCurrentTimeSinceEpoch()
        {
            // Uses local DateTime.Now, so a change of time zone or clock shifts results until
            // SetServerTime is called again.
            return (long)(DateTime.Now - DateTimeUtil.epoch).TotalMilliseconds;
        }
    }
}
