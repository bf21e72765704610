/*
 * Connects a building game piece to the board. It builds a unit state machine whose states share
 * one blackboard holding the model, view and this mediator, and it toggles the building's open
 * animation when tiles are selected. OnRegister sets up and starts the machine, Init binds the
 * model and waits for the view, and OnDestroy unsubscribes and stops the machine.
 */
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.mediation.impl;
using strange.extensions.pool.api;
using strange.extensions.pool.impl;
using strange.extensions.signal.examples.basic;
using System.Collections;
using System.Collections.Generic;
using strange.extensions.signal.api;
using UnityEngine;

namespace RalveZa
{
  public class BuildingMediator : GamePieceMediator
  {
    [Inject] public BuildingView view { get; set; }

    [Inject] public TileSelectedSignal tileSelectedSignal { get; set; }
    [Inject] public IMatchPlayers matchPlayers {get;set;}

    public override IEnumerator Init(GamePieceModel gamePieceModel)
    {
      // Need to wait until the model is fully initialized (the associated model will be available after the set from the framework)
      associatedModel = gamePieceModel;
      // If OnRegister already built the blackboard, its model is replaced here so the states see
      // this model.
      if (unitStateMachine.data != null)
      {
        unitStateMachine.data.model = gamePieceModel;
      }
      // The cast gives null when the model is not a BuildingModel.
      yield return StartCoroutine(view.Init(gamePieceModel as BuildingModel));
    }

    public override void OnRegister()
    {
      base.OnRegister();
      tileSelectedSignal.AddListener(OnTileSelected);

      UnitStateBlackboard data = new UnitStateBlackboard();
      data.model = associatedModel;
      data.view = view;
      data.mediator = this;

      // Cleared first so no states from an earlier setup stay registered.
      unitStateMachine.Clear();
      unitStateMachine.data = data;

      unitStateMachine.AddState<UnitWaitingTurnStartState>(data).AddFrom<UnitFinishedTurnState>().AddFrom<UnitUnselectedState>();
      unitStateMachine.AddState<UnitUnselectedState>(data).AddFrom<UnitSelectedState>().AddFrom<UnitWaitingTurnStartState>().AddFrom<UnitGhostState>()
                      .AddFrom<UnitFinishedTurnState>().AddFrom<UnitExecutingActionState>();
      unitStateMachine.AddState<UnitSelectedState>(data).AddFrom<UnitUnselectedState>().AddFrom<UnitGhostState>();
      unitStateMachine.AddState<UnitExecutingActionState>(data).AddFrom<UnitSelectedState>();
      unitStateMachine.AddState<UnitFinishedTurnState>(data);

      unitStateMachine.SetInitialState<UnitWaitingTurnStartState>();
      unitStateMachine.Start();
    }

    private void OnDestroy()
    {
      tileSelectedSignal.RemoveListener(OnTileSelected);
      base.OnRemove();
      unitStateMachine.Stop();
    }

    private void OnTileSelected(TileModel tile)
    {
      if (associatedModel == null)
      {
        return;
      }

      // Any owner other than the current player counts as AI here. The animation opens only on the
      // current player's building when its own tile is selected, and it closes on any other
      // selection.
      bool isAi = !(associatedModel.owner == matchPlayers.currentPlayer);
      view.SetOpenAnimationState(!isAi && associatedModel.currentTile == tile);
    }
  }
}
