using Battle;
using Battle.GridActions;
using Battle.ViewModel;
using TileMap;
using TurboLog;
using View;

namespace RalveZa
{
    /// <summary>
    /// Positive is 0 and the default polarity.
    /// </summary>
    public enum StatusEffectPolarity { Positive, Negative }
}
