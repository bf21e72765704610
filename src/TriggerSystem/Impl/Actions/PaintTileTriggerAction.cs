using System.Collections;
using RalveZa;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;
namespace RalveZa.TriggerSystem.Impl.Actions
{
    // This action paints the map tiles using the highlight shader (which can change tile can be eg color on grid level)

    [TriggerAction("PaintTiles", "Paint tiles", "Tile", "Paints tiles with given color.",
        "Paint ({0}) ({1})")]
    public class PaintTileTriggerAction : TriggerAction
    {
        [TriggerParam(0, "Tile collection")]
        TileModelCollection tiles
        {
            get { return GetParamValue<TileModelCollection>(0); }
        }

        [TriggerParam(1, "Color")]
        Color tileColor
        {
            get { return GetParamValue<Color>(1); }
        }

        public override IEnumerator Execute()
        {
            // Uses the GridView singleton rather than an injected service.
            GridView gridView = GridView.Instance;
            // An empty collection paints nothing.
            foreach (TileModel tile in this.tiles)
            {
                // resets any tile state, like in editor mode converted tiles have different color to normal tiles
                gridView.ResetThemeByUid(tile.uid, true);

                // The reset comes first and the highlight second. In the reverse order, the theme
                // reset could clear the new color.
                gridView.HackySparkEditorOnlySetHighlight(tile.uid, tileColor);
            }

            yield break;
        }
    }
}
