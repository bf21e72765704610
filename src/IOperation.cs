using System;

namespace RalveZa
{
    /**
	 * Interface that defines what an operation is and how it's defined. Each goal in our game
	 * will be defined as an operation. Operations can be created using 
	 * Unity's coroutines (IOperationCoroutine/SwfMonoBehavior) or with standard methods 
	 * (SwfOperationMethod).
	 * 
	 * This interface is meant to be easily implemented if you aren't able to use coroutines.
	 **/
    public interface IOperation
    {
        /// <summary>
        /// Raised once the operation finishes; isDone reports the same state for polling.
        /// </summary>
        event Action onComplete;
        bool isDone { get; }
        /// <summary>
        /// Polled by the executor to report how far the operation has run.
        /// </summary>
        float progress { get; }
        /// <summary>
        /// A repeating operation starts again after it completes.
        /// </summary>
        bool repeat { get; }
        void Start();
    }
}
