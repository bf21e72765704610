using System;

namespace RalveZa {
    /* Reason to have an additional lock for this match scene
     * Lock reasons:
     * Match Scene Transition. (engine)
     * Unity Light Probe Computation.(engine)
     * Map tutorial dialog display in GameplayUIContainerView (map tutorial)
     */
    public interface IMatchSceneLock  {

        /// <summary>
        /// Set when an unload of the match scene is pending, so it can run once the lock clears.
        /// </summary>
        bool isMatchSceneQueuedForUnload { get; set; }
        bool isLockClear { get; }

        /// <summary>
        /// Each id stands for one reason to hold the scene; isLockClear holds only once every id
        /// has been cleaned.
        /// </summary>
        bool AddLockId(String id);

        void CleanLock(String id);


    }
}
