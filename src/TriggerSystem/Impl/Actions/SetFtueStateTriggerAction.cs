/*
 * Trigger action that sets the static isFtueFlow flag on the Ftue type, which is aliased by the
 * using directive, from a boolean parameter.
 */
using System.Collections;
using RalveZa.TriggerSystem.Bridge;
using Ftue = RalveZa.Ftue;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	[TriggerAction(
		_uid: "SetFtueState",
		_name: "Set FTUE state",
		_category: "Ftue",
		_description: "Sets the ftue state",
		_summaryFormat: "Set FTUE state to ({0}).")]
	public class SetFtueStateTriggerAction : TriggerAction
	{
		[TriggerParam(0, Key = "New state")]
		bool newState { get { return GetParamValue<bool>(0); } }

		public override IEnumerator Execute()
		{
			// Because the flag is static, it is shared by every reader rather than tied to this
			// action instance.
			Ftue.isFtueFlow = newState;
			yield break;
		}
	}
}
