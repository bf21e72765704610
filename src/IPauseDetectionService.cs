namespace RalveZa {
    /// <summary> 
    /// Determine if the app has been paused or unpaused since the last call of hasPausedSinceLastReset().
    /// Mainly used by bug proof services to be given the chance to recheck the app state after unpause in case
    /// some 3rd party plugin messed with the reference of data or cause other issues.
    /// </summary>
    public interface IPauseDetectionService {
        /// <summary>
        /// timeThreshold limits how long ago the unpause may have happened to still count.
        /// </summary>
        bool DidAppJustUnpause(float timeThreshold);
        void ResetPauseDetection();
        /// <summary>
        /// Stays true after a pause until ResetPauseDetection is called.
        /// </summary>
        bool HasPausedSinceLastReset();
    }
}
