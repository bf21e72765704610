/*
 * Centres the match camera on the middle of the current map by converting half its width and
 * height to a world position through the grid service.
 */
using System.Collections;
using RalveZa;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl.Actions
{
    [TriggerAction("RecenterCamera", "Recenter camera", "Camera", "Recenters camera.",
       "Recenters camera.")]
    public class RecenterCameraAction : TriggerAction
    {
        [Inject]
        public ICurrentMatchService currentMatchService { get; set; }

        [Inject]
        public IMatchCameraService matchCameraService { get; set; }

        [Inject]
        public IMatchGridService gridService { get; set; }

        public override IEnumerator Execute()
        {
            MapModel map = this.currentMatchService.currentMatch.map;
            // A 20 by 15 map gives tile coordinates (10, 7.5); the float arguments allow half-tile
            // centres when a side is odd.
            Vector3 mapCenter = this.gridService.TileToWorld((float)map.width * 0.5f, (float)map.height * 0.5f);

            this.matchCameraService.CenterOnto(mapCenter);
            yield break;
        }
    }
}
