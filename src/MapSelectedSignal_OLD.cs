/*
 * Declares match setup signals that carry a map string, int and string pairs for unit config and
 * match type, options with a flag, or an objective string.
 */
using strange.extensions.signal.impl;
namespace RalveZa {

    public class MapSelectedSignal_OLD : Signal<string> { 
    }

    public class UnitConfigSelectedSignal : Signal<int, string> { }
    public class MatchTypeSelectedSignal : Signal<int, string> { }
    
    public class MatchOptionsUpdatedSignal : Signal<MatchSettingsVO, bool> { }
    
    public class MatchObjectiveUpdatedSignal : Signal<string>
    {
        
    }
}
