/*
 * Declares factory signals that carry a ComponentedUnitModel list with a DeployComponentModel, a
 * bool, or nothing.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;

namespace RalveZa
{
    public class ShowFactoryActionsSignal : Signal<List<ComponentedUnitModel>, DeployComponentModel>
    {

    }

    public class HideFactoryActionsSignal : Signal<bool>
    {

    }
	
	public class OpenFactoryActionsViewSignal : Signal
    {
    }
}
