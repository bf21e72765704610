/*
 * Imitates a player tap on a tile by dispatching the tile-selected signal with the Tile parameter
 * to whatever listens on that signal.
 */
using System.Collections;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
    [TriggerAction("MoveCursorAndTap", "Tap tile", "Tile", "Taps a tile as if the user.",
        "Tap ({0}).")]
    public class MoveCursorAndTapAction : TriggerAction
    {
        public override IEnumerator Execute()
        {
            // The action does not wait for the listeners' reactions and ends right after the
            // dispatch.
            tileSelectedSignal.Dispatch(tile);
            yield break;
        }

        [Inject]
        public TileSelectedSignal tileSelectedSignal { get; set; }

        [TriggerParam(0, "Tile")]
        TileModel tile
        {
            get { return GetParamValue<TileModel>(0); }
        }
    }
}
