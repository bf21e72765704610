/*
 * Declares two parameterless signals that pass no data to their listeners.
 */
using strange.extensions.signal.impl;
namespace RalveZa {
    public class LoadQuickMatchSignal : Signal {
    }
    public class RematchMatchSignal : Signal {
    }
}
