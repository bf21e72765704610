using System.Collections;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	/// <summary>
	/// Sets the progress of an objective to a value, where IncrementObjectiveProgress adds to it.
	/// No cap or completion check; an unknown ID only logs an error and sends no signal.
	/// </summary>
	[TriggerAction("UpdateObjectiveProgress", "Update objective progress", "Objectives", "Sets the progress of the given objective.", "Set the progress of the ({0}) objective for ({1}) to ({2}).")]
	public class UpdateObjectiveProgressTriggerAction : TriggerAction
	{
		[Inject]
		public ObjectiveProgressUpdatedSignal objectiveProgressUpdatedSignal { get; set; }

		[TriggerParam(0, "Objective ID")]
		private string objectiveTriggerFileId
		{
			get { return GetParamValue<string>(0); }
		}

		[TriggerParam(1, "Player")]
		private PlayerStateModel player
		{
			get { return GetParamValue<PlayerStateModel>(1); }
		}

		[TriggerParam(2, "Progress")]
		private int progress
		{
			get { return GetParamValue<int>(2); }
		}

		public override IEnumerator Execute()
		{
			PlayerStateModel objectivePlayer = player;
			ObjectiveStateModel objectiveState = objectivePlayer.objectiveStates.Find(state => state.objectiveId == objectiveTriggerFileId);

			if (objectiveState == null)
			{
				Logger.Error(string.Format("Could not find object with ID {0} in player with {1}.", objectiveTriggerFileId, objectivePlayer.id));
				yield break;
			}

			objectiveState.progress = progress;
			// The false flag marks this as a progress update, not a completion.
			objectiveProgressUpdatedSignal.Dispatch(objectivePlayer, objectiveTriggerFileId, false);
		}
	}
}
