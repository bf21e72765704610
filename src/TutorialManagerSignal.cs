/*
 * Declares four parameterless tutorial signals that pass no data to their listeners.
 */
using strange.extensions.signal.impl;

namespace RalveZa
{
    public class TriggerTutorialSignal : Signal { }
    public class TriggerTutorialCEOGarageSignal : Signal { }
    public class TriggerTutorialUnitInventorySignal : Signal { }
    public class TutorialResetViewSignal : Signal { }

}
