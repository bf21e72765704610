using strange.extensions.signal.impl;

namespace RalveZa
{
    public class FactoryButtonSelectedSignal : Signal<ComponentedUnitModel>
    {

    }

    public class GarageToggleSceneVisibilitySignal : Signal<bool> { }
    public class GarageDravavikChangedSignal : Signal<int> { }
    /// <summary>
    /// Bool first, then the GestureDetectable it applies to.
    /// </summary>
    public class GarageSceneSetDraggingEnabledSignal : Signal<bool, GestureDetectable> { }
    /// <summary>
    /// global:: picks the root-namespace Gesture over any RalveZa type of that name.
    /// </summary>
    public class GarageSceneOnDragStartSignal : Signal<global::Gesture> { }
    public class GarageSceneOnDragSignal : Signal<global::Gesture> { }
    public class GarageSceneOnDragEndedSignal : Signal<global::Gesture> { }
}
