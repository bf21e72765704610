/*
 * Keeps one objective row in step with that objective's state. Init has to run before any update:
 * it stores the state model, looks up the objective's static data by id, sets the title and
 * description, and shows the current state. Progress signals for other objective ids are ignored.
 * A matching signal redraws the row either as complete or as progress against the objective's max
 * progress.
 */
namespace RalveZa
{
	public class ObjectiveEntryMediator : ListenerMediator
	{
		[Inject]
		public ObjectiveEntryView view { get; set; }

		[Inject]
		public IVersionedKeyedGameDataProvider<MissionObjectiveVO> missionObjectiveDataProvider { get; set; }

		[Inject]
		public ObjectiveProgressUpdatedSignal objectiveProgressUpdatedSignal { get; set; }

		private ObjectiveStateModel associatedObjectiveStateModel;
		private MissionObjectiveVO missionObjectiveVo;
		
		public void Init(ObjectiveStateModel objectiveStateModel)
		{
			associatedObjectiveStateModel = objectiveStateModel;
			
			missionObjectiveVo = missionObjectiveDataProvider[associatedObjectiveStateModel.objectiveId];
			
			view.SetTitle(missionObjectiveVo.name);
			view.SetDescription(missionObjectiveVo.description);
			
			UpdateState();
		}
		
		protected override void RegisterListeners()
		{
			base.RegisterListeners();
			
			RegisterListener(objectiveProgressUpdatedSignal, OnObjectiveUpdated);
		}
		
		/// <summary>
		/// The state is read again from the shared model rather than taken from the signal's player
		/// and completion arguments.
		/// </summary>
		private void OnObjectiveUpdated(PlayerStateModel player, string objectiveId, bool isComplete)
		{
			if (objectiveId == associatedObjectiveStateModel.objectiveId)
			{
				UpdateState();
			}
		}
		
		private void UpdateState()
		{
			if (associatedObjectiveStateModel.state == ObjectiveState.Complete)
			{
				view.Complete();
			}
			else
			{
				view.UpdateProgress(associatedObjectiveStateModel.progress, missionObjectiveVo.max_progress);	
			}
		}
	}
}
