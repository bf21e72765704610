/*
 * Moves a unit along a given path of tiles by running a WaitUnitPlayerCommand. Init turns the path
 * into a list of tile uids and sets up the movement from it.
 */
using System.Collections.Generic;
using RalveZa;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
    [TriggerAction("ExecuteMoveUnitPlayerCommand", "Move unit", "Unit", "Moves a units.",
        "Move ({0}) along path ({1})")]
    public class ExecuteMoveUnitPlayerCommandTriggerAction : ExecutePlayerCommandTriggerAction<WaitUnitPlayerCommand>
    {
        [TriggerParam(0, "Unit")]
        UnitModel unit
        {
            get { return GetParamValue<UnitModel>(0); }
        }

        [TriggerParam(1, "Path")]
        List<TileModel> path
        {
            get { return GetParamValue<List<TileModel>>(1); }
        }

        protected override void Init(WaitUnitPlayerCommand playerCommand)
        {
            // ConvertAll keeps the path order, so tiles with uids 4, 5 and 9 reach the command as
            // [4, 5, 9].
            List<int> tileUids = path.ConvertAll(delegate (TileModel tile) { return tile.uid; });
            playerCommand.InitMovement(unit.uid, tileUids);
            // Movement is set first, and Init itself takes no arguments here.
            playerCommand.Init();
        }
    }
}
