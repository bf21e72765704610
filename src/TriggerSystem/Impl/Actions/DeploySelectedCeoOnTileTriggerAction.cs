/*
 * Trigger action that only logs an obsolete error and completes in the same step, so triggers that
 * use it deploy nothing.
 */
using System.Collections;
using System.Collections.Generic;
using RalveZa.TriggerSystem.Bridge;
namespace RalveZa.TriggerSystem.Impl.Actions
{
    [TriggerAction("DeploySelectedCeoOnTile", "Deploy selected CEO on tile", "Unit", "Displays CEO selection and deploys on tile.", "Display CEO selection and deploy selected CEO on ({0}) tile.")]
    public class DeploySelectedCeoOnTileTriggerAction : TriggerAction
    {

        [TriggerParam(0, "Tile")]
        private TileModel tile
        {
            get
            {
                return GetParamValue<TileModel>(0);
            }
        }

        public override IEnumerator Execute()
        {
            Logger.Error("This trigger action is now obsolete");
            yield break;
        }

    }

}
