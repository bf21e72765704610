/*
 * Trigger action that sets a unit's VIP flag on its model and then refreshes the VIP indicator on
 * the unit's view. It also tells the indicator whether the unit belongs to the local player.
 */
using System.Collections;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl.Actions
{

	[TriggerAction(
		_uid: "SetVipUnit",
		_name: "Set VIP unit",
		_category: "Unit",
		_description: "Sets the VIP flag on a unit.",
		_summaryFormat: "Set VIP flag on ({0}) to ({1}).")]
	public class SetVipUnitTriggerAction : TriggerAction
	{
		[Inject] public IGameObjectService<UnitModel> unitGameObjectService { get; set; }

		[Inject] public IMatchPlayers matchPlayers { get; set; }


		[TriggerParam(0, Key = "Unit")]
		UnitModel unit { get { return GetParamValue<UnitModel>(0); } }

		[TriggerParam(1, Key = "VIP flag")]
		bool vip { get { return GetParamValue<bool>(1); } }

		public override IEnumerator Execute()
		{
			var u = unit;
			// The model is updated before the lookups. The flag therefore stays set even when the
			// game object or the view is missing and the action ends early with a warning.
			u.isVip = vip;

			GameObject unitGo = unitGameObjectService.GetGameObject(u);
			if (unitGo == null) { 
				Logger.Warn("Could not find unit game object of " + unit); yield break; 
			}

			UnitView unitView = unitGo.GetComponent<UnitView>();
			if (unitView == null) { 
				Logger.Warn("Could not find unit view of " + unit); yield break; 
			}

			// The second argument is true only when the unit's owner is the local player.
			unitView.unitIndicator.UpdateVipIndicator(u.isVip, u.owner == matchPlayers.localPlayer);
		}
	}
}
