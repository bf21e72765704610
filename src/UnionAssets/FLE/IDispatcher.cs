/*
 * Declares an event dispatcher whose listeners are keyed by a string name or an int id. A listener
 * takes either no argument or a CEvent, and dispatching may carry an optional data object.
 */
namespace UnionAssets.FLE
{
    public delegate void DataEventHandlerFunction(CEvent e);

    public delegate void EventHandlerFunction();

    public interface IDispatcher
    {
        /// <summary>
        /// Listeners come in four forms, string or int key paired with a plain or a CEvent handler,
        /// and each add overload has a remove counterpart with the same parameters.
        /// </summary>
        void addEventListener(string eventName, EventHandlerFunction handler);
        void addEventListener(int eventID, EventHandlerFunction handler);
        void addEventListener(string eventName, DataEventHandlerFunction handler);
        void addEventListener(int eventID, DataEventHandlerFunction handler);

        void removeEventListener(string eventName, EventHandlerFunction handler);
        void removeEventListener(int eventID, EventHandlerFunction handler);
        void removeEventListener(string eventName, DataEventHandlerFunction handler);
        void removeEventListener(int eventID, DataEventHandlerFunction handler);

        void dispatchEvent(int eventID);
        void dispatchEvent(int eventID, object data);
        void dispatchEvent(string eventName);
        void dispatchEvent(string eventName, object data);

        /// <summary>
        /// dispatch offers the same four overloads as dispatchEvent.
        /// </summary>
        void dispatch(int eventID);
        void dispatch(int eventID, object data);
        void dispatch(string eventName);
        void dispatch(string eventName, object data);

        void clearEvents();
    }
}
