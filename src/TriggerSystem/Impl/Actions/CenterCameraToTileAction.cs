/*
 * Trigger action that centers the match camera on a tile and finishes in the same step. It
 * converts the tile's grid x and y to a world position through the grid service before centering.
 */
using System.Collections;
using System.Collections.Generic;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl.Actions
{
    [TriggerAction("CenterCameraToTile", "Center camera", "Camera", "Center camera.", "Center at ({0}).")]
    public class CenterCameraToTileAction : TriggerAction
    {
        [TriggerParam(0, "Tile")]
        private TileModel tileModel
        {
            get
            {
                return GetParamValue<TileModel>(0);
            }
        }

        [Inject]
        public IMatchCameraService matchCameraService { get; set; }

        [Inject]
        public IMatchGridService gridService { get; set; }

        public override IEnumerator Execute()
        {
            matchCameraService.CenterOnto(gridService.TileToWorld(tileModel.position.x, tileModel.position.y));
            yield break;
        }
    }
}
