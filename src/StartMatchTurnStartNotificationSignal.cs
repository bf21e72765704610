/*
 * Declares objective notification signals that carry nothing, a bool, two strings, or a string,
 * float, bool and int.
 */
using strange.extensions.signal.impl;
namespace RalveZa
{
    public class ShowObjectiveAtMatchStartSignal : Signal
    { }

    public class HideObjectiveAtMatchStartSignal : Signal<bool>
    { }
	
	public class SetObjectiveTextSignal : Signal<string, string>
    { }
    
    public class SetObjectiveMessageSignal : Signal<string, float, bool, int>
    { }
}
