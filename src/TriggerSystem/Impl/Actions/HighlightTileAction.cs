/*
 * Trigger action that turns the highlight on a single tile on or off through the injected tile
 * highlights view, finishing in the same frame.
 */
using System.Collections;
using System.Collections.Generic;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	[TriggerAction( "HighlightTile", "Highlight tile", "Tile", "Highlights a tile", "Set highlight tile at ({0}) to ({1})." )]
	public class HighlightTileAction : TriggerAction
	{
        #region Params
        [TriggerParam( 0, "Tile" )]
		private TileModel tileModel
		{
			get{ return GetParamValue<TileModel>( 0 ); }
		}

		[TriggerParam( 1, "Highlight?" )]
		private bool enable
		{
			get{ return GetParamValue<bool>( 1 ); }
		}
        #endregion //Params

        #region Injects
        [Inject( NamedInjection.TILE_HIGHLIGHTS_VIEW )]
		public TileHighlightsView tileHighlightsView { get; set; }
		#endregion

		public override IEnumerator Execute()
        {
            // The tile's position is copied into a Point2. Enabling passes that same point as both
            // position arguments to SetHighlight, and disabling hides the highlight at that point.
            Point2 pos = new Point2(tileModel.position.x, tileModel.position.y);

            if (enable)
			{
				tileHighlightsView.SetHighlight( TileHighlightType.Highlight, pos, pos );
			}
			else
			{
				tileHighlightsView.HideHighlight( pos );
			}

            yield break;
		}
	}
}
