/*
 * Trigger action that switches the player command service to a named visual mode and then waits
 * 0.4 seconds before it completes.
 */
using System.Collections;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl.Actions
{

	[TriggerAction(
		_uid: "SetPlayerCommandConfiguration",
		_name: "Set player command configuration",
		_category: "Commands",
		_description: "Sets the player command configuration",
		_summaryFormat: "Set ({0}) player command configuration.")]
	public class SetPlayerCommandConfigurationTriggerAction : TriggerAction
	{
		[Inject] public IPlayerCommandService playerCommandService { get; set; }


		[TriggerParam(0, Key = "Player command config")]
		string config { get { return GetParamValue<string>(0); } }

		public override IEnumerator Execute()
		{
			playerCommandService.SetVisualMode(config);

			// WaitForSeconds counts scaled game time, so the wait stretches or stalls along with
			// Time.timeScale. The action reports completion only after the wait ends.
			yield return new WaitForSeconds(0.4f);

		}
	}

}
