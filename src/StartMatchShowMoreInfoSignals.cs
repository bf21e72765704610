/*
 * Declares three parameterless more-info signals and two that carry a UnitModel or a TerrainModel.
 */
using strange.extensions.signal.impl;

namespace RalveZa
{
    public class ShowMoreInfoUnitSignal : Signal { }
    public class ShowMoreInfoTerrainSignal : Signal { }
    public class HideMoreInfoSignal : Signal { }
    public class SetUnitMoreInfoSignal : Signal<UnitModel> { }
    public class SetTerrainMoreInfoSignal : Signal<TerrainModel> { }
}
