/*
 * Takes a player state out of a player group, both given as trigger parameters, and finishes in
 * the same frame.
 */
using System.Collections;
using RalveZa;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl.Actions
{
    [TriggerAction("RemovePlayerStateFromPlayerStateGroup", "Remove player from player group", "Player", "Removes a player from a player group.",
        "Remove ({0}) from ({1}).")]
    public class RemovePlayerStateFromPlayerStateGroupTriggerAction : TriggerAction
    {
        [TriggerParam(0, "Player")]
        PlayerStateModel playerState
        {
            get { return GetParamValue<PlayerStateModel>(0); }
        }

        [TriggerParam(1, "Player group")]
        PlayerStateCollection playerStateGroup
        {
            get { return GetParamValue<PlayerStateCollection>(1); }
        }

        public override IEnumerator Execute()
        {
            // The return value of Remove is ignored, so the action ends the same way whether or
            // not the player was in the group.
            this.playerStateGroup.Remove(this.playerState);
            yield break;
        }
    }
}
