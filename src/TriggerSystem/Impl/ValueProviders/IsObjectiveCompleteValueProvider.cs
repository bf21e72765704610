using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// Whether the player's objective with the given id is complete; false with an error when the
	/// player has no such objective.
	/// </summary>
	[TriggerValue("IsObjectiveComplete", "Is objective complete", TriggerCateogy.Objectives, "whether ({0}) is complete for ({1})")]
	public class IsObjectiveCompleteValueProvider : TriggerValue<bool>
	{
		[TriggerParam(0, "Objective ID")]
		private string objectiveId
		{
			get { return GetParamValue<string>(0); }
		}

		[TriggerParam(1, "Player")]
		private PlayerStateModel player
		{
			get { return GetParamValue<PlayerStateModel>(1); }
		}

		public override bool GetValue()
		{
			ObjectiveStateModel objectiveState = player.objectiveStates.Find(state => state.objectiveId == objectiveId);
			if (objectiveState == null)
			{
				Logger.Error(string.Format("Could not find object with ID {0} in player with {1}.", objectiveId, player.id));
				return false;
			}

			return objectiveState.state == ObjectiveState.Complete;
		}
	}
}
