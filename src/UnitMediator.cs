using System.Collections;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

namespace RalveZa {

/// <summary>
/// Connects a unit's view to its model and to a state machine that runs its turn behaviour. Init
/// stores the model, builds a blackboard holding model, view and this mediator, registers the unit
/// states, starts the machine in the waiting state, then initializes the view. The public signals
/// let other code reset, relocate, unload or launch the unit, and a long tap on the unit's own
/// visible tile enters the attack-range state. Listeners are attached in OnRegister and removed in
/// OnRemove.
/// </summary>
public class UnitMediator : GamePieceMediator {
    [Inject]
    public UnitView view { get; set; }
    [Inject]
    public PlayerLongTappedTileSignal tileLongTapped { get; set; }
	[Inject]
	public IMatchCameraService matchCameraService { get; set; }

	public readonly Signal resetPosition = new Signal();
	public readonly Signal ghostReachedDestination = new Signal();
	public readonly Signal<bool> unitUnloaded = new Signal<bool> (); // true if when unloaded the unit has already finished its move phase
	public readonly Signal unitLaunched = new Signal ();
	public readonly Signal<TileModel> forceLocation = new Signal<TileModel> ();
	/// <summary>
	/// Dispatched with false when a long tap on the unit's tile is released.
	/// </summary>
	public readonly Signal<bool> tapAndHold = new Signal<bool>();

	public override IEnumerator Init(GamePieceModel unitModel) {
		associatedModel = unitModel;
		
		// Every state receives this same blackboard, so they share the model, view and mediator.
		UnitStateBlackboard unitBlackboard = new UnitStateBlackboard();
		unitBlackboard.model = associatedModel;
		unitBlackboard.view = view;
		unitBlackboard.mediator = this;

		// Clearing first keeps states from an earlier Init out of the machine.
		unitStateMachine.Clear();
		unitStateMachine.AddState<UnitWaitingTurnStartState> (unitBlackboard);
		unitStateMachine.AddState<UnitBeingDeployedState> (unitBlackboard);
		unitStateMachine.AddState<UnitUnselectedState> (unitBlackboard);
		unitStateMachine.AddState<UnitShowAttackRangeState>(unitBlackboard);
		unitStateMachine.AddState<UnitSelectedState> (unitBlackboard);
		// Only the ghost and executing states are registered with AddFrom source states; the
		// others take none.
		unitStateMachine.AddState<UnitGhostState> (unitBlackboard).AddFrom<UnitSelectedState>();
		unitStateMachine.AddState<UnitExecutingActionState> (unitBlackboard).AddFrom<UnitGhostState>().
			AddFrom<UnitSelectedState>().AddFrom<UnitBeingDeployedState>();
		unitStateMachine.AddState<UnitFinishedTurnState> (unitBlackboard);
		
		// The initial state is set before Start so the machine begins waiting for the turn.
		unitStateMachine.SetInitialState<UnitWaitingTurnStartState>();
		unitStateMachine.Start();
		
		// The view is initialized after the machine starts; a model that is not a UnitModel
		// reaches it as null.
		view.Init(unitModel as UnitModel);
		yield break;
	}

	public override void OnRegister() {
		base.OnRegister();
		resetPosition.AddListener(OnResetPosition);
		unitUnloaded.AddListener(OnUnitUnloaded);
		unitLaunched.AddListener(OnUnitLaunched);
		forceLocation.AddListener(OnForceLocation);
        tileLongTapped.AddListener(ShowAttackRange);
	}

    public override void OnRemove() {
		base.OnRemove();
        resetPosition.RemoveListener(OnResetPosition);
        unitUnloaded.RemoveListener(OnUnitUnloaded);
        unitLaunched.RemoveListener(OnUnitLaunched);
        forceLocation.RemoveListener(OnForceLocation);
        tileLongTapped.RemoveListener(ShowAttackRange);
	}

    /// <summary>
    /// Reacts only to taps on this unit's own tile that its owner can see. Press enters the
    /// attack-range state unless already there; release dispatches tapAndHold with false.
    /// </summary>
    private void ShowAttackRange(TileModel tile, bool isDown) {
        UnitModel unitModel = (UnitModel)associatedModel;
        if (associatedModel.currentTile == tile && unitModel.owner.IsTileVisible(tile)) {
            if (isDown) {
                if (!(unitStateMachine.currentState is UnitShowAttackRangeState)) {
                    unitStateMachine.ChangeState<UnitShowAttackRangeState>();
                }
            } else {
                tapAndHold.Dispatch(false);
            }
        }
    }

	private void OnResetPosition() {
		view.SetPosition(associatedModel.currentTile);
	}
	private void OnForceLocation (TileModel tile) {
		view.SetPosition (tile);
	}

	private void OnUnitUnloaded(bool movedThisTurn) {
		view.SetPosition(associatedModel.currentTile);
		// A unit that already moved this turn keeps its current state; otherwise it returns to
		// unselected.
		if (!movedThisTurn)
			unitStateMachine.ChangeState<UnitUnselectedState>();
	}

	private void OnUnitLaunched() {
		// Snaps the view back onto its model tile before selecting the unit.
		OnResetPosition();
		unitStateMachine.ChangeState<UnitSelectedState>();
	}

	public void FaceTeamDirection() {
		view.FaceTeamDirection();
	}

	public void FocusCameraOnUnit() {
		// Runs on this mediator, so the camera move ends if the mediator is destroyed.
		StartCoroutine(matchCameraService.CenterOntoCoroutine(new TileModel[] { associatedModel.currentTile }));
	}

	private void OnDestroy() {
		base.OnRemove();
		// Stops the state machine when this object is destroyed.
		unitStateMachine.Stop();
	}
}

} // namespace RalveZa
