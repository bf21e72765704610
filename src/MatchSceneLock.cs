namespace RalveZa
{
    /// <summary>
    /// A mechanism that protects the app from dismissing the MatchScene via redux events while MatchScene
    /// may still be accessing the data or doing important operations.
    /// 
    /// 1) Provide a mechanism for lock acquisition.  Components that need to preserve the MatchScene data beyond
    /// redux events that would otherwise dismiss MatchScene acquires a lock which in this case is just a guid
    /// </summary>
    public class MatchSceneLock : IMatchSceneLock
    {
        #region Local Data

        /// <summary>
        /// Each entry is one holder's id; the scene may only be dropped when this list is empty.
        /// </summary>
        private System.Collections.Generic.List<string> locks;

        #endregion


        #region IMatchSceneLock Variables

        /// <summary>
        /// Once this is set, AddLockId refuses new locks, but locks already held stay in place.
        /// </summary>
        public bool isMatchSceneQueuedForUnload { get; set; }

        public bool isLockClear
        {
            get { return locks.Count == 0; }
        }

        #endregion


        #region IMatchSceneLock Implementation

        /// <summary>
        /// Adds the lock id.
        /// </summary>
        /// <returns><c>true</c>, if lock id was added, <c>false</c> otherwise.</returns>
        /// <param name="id">Identifier.</param>
        public bool AddLockId(string id)
        {
            // Don't allow any more locks to be added if we're about to unload the scene anyway.
            if (isMatchSceneQueuedForUnload)
                return false;

            // A duplicate id is refused, so each holder gets exactly one entry and one CleanLock
            // call releases it.
            if (locks.Contains(id))
            {
                Logger.Error("Lock with given ID already exists: " + id);
                return false;
            }
            locks.Add(id);
            return true;
        }

        /// <summary>
        /// An unknown id is ignored, so releasing the same lock twice does no harm.
        /// </summary>
        public void CleanLock(string id)
        {
            if (locks.Contains(id))
                locks.Remove(id);
        }

        #endregion


        #region Constructors

        public MatchSceneLock()
        {
            locks = new System.Collections.Generic.List<string>();
        }

        #endregion
    }
}
