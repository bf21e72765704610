using System.Collections;

namespace RalveZa
{
    /**
	 * The interface for defining the operation execucutor. Super simple for now. You give it a 
	 * standard IOperation or a coroutine.
	 **/
    public interface IOperationExecutor
    {
        /// <summary>
        /// Queue that operations passed to ExecuteOnMain are added to.
        /// </summary>
        OperationQueue mainQueue { get; }

        bool IsPaused();

        #region called from anything (UI, network callback, coroutine)

        /// <summary>
        /// Safe to call from UI, network callbacks or coroutines, since the work is sent to the
        /// main queue.
        /// </summary>
        void ExecuteOnMain(IEnumerable operation);
        void ExecuteOnMain(IEnumerator operation);
        #endregion

        #region called from UI 

        //non-blocking
        void Execute(IEnumerable operation);
        /// <summary>
        /// Starts the operation and returns right away.
        /// </summary>
        void Execute(IEnumerator operation);

        //blocking
        void ExecuteSync(IEnumerable operation);
        /// <summary>
        /// Blocks the caller until the operation has finished.
        /// </summary>
        void ExecuteSync(IEnumerator operation);

        //For use in IEnumerators--essentially a "wrapper" that blocks and returns 
        IEnumerator ExecuteYieldable(IEnumerable operation);
        /// <summary>
        /// Yield the returned enumerator inside a coroutine to wait for the operation.
        /// </summary>
        IEnumerator ExecuteYieldable(IEnumerator operation);

        void ExecutePausable(IEnumerable operation);
        /// <summary>
        /// These operations stop while PauseExecution is in effect; IsPaused reports that state.
        /// </summary>
        void ExecutePausable(IEnumerator operation);

        /// <summary>
        /// second starts only once first has completed.
        /// </summary>
        void ExecuteAfter(IEnumerator first, IEnumerator second);
        #endregion

        void ExecuteWithDelay(IEnumerator operation, float seconds);

        /// <summary>
        /// Runs the operation every frequency seconds; immediate runs it once at the start as well.
        /// </summary>
        void ExecuteRepeatable(IEnumerator operation, float frequency, bool immediate);
        void PauseExecution();
        void ResumeExecution();
        void Stop();

        /// <summary>
        /// Unlike Stop, this tears the executor down for good.
        /// </summary>
        void Destroy();
    }
}
