/*
 * Connects match signals to one unit's visual state view. Tile selection, damage, turn start and
 * end, finished moves and aura changes are forwarded to the view or turned into ready-state and
 * aura updates. Turn starts during an enemy team's turn are ignored, and ready state is set
 * through the unit indicators service after the view has handled the event. Aura visuals are
 * recomputed from the aura service whenever a unit finishes its moves or an aura's visuals turn on
 * or off.
 */
using System.Collections.Generic;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	public class UnitVisualStateMediator : ListenerMediator
	{
		#region Injected

		[Inject]
		public UnitVisualStateView view { get; set; }

		[Inject]
		public PlayerSelectedTileSignal playerSelectedTileSignal { get; set; }

		[Inject]
		public UnitDamagedSignal unitDamagedSignal { get; set; }

		[Inject]
		public PlayerTurnEndedSignal playerTurnEndedSignal { get; set; }

		[Inject]
		public StartPlayerTurnSignal startPlayerTurnSignal { get; set; }

		[Inject]
		public UnitFinishedAllMovesSignal unitFinishedAllMovesSignal { get; set; }

		[Inject]
		public AuraVisualsActiveChangedSignal auraVisualsActiveChanged { get; set; }

		[Inject]
		public IUnitIndicatorsService unitIndicatorsService { get; set; }

		[Inject]
		public IAuraService auraService { get; set; }

		[Inject]
		public IMatchPlayers matchPlayers { get; set; }

		#endregion Injected

		#region Methods - Lifecycle

		protected override void RegisterListeners()
		{
			base.RegisterListeners();

			RegisterListener(playerSelectedTileSignal, OnPlayerSelectedTile);
			// Damage and turn end go straight to the view; the other signals pass through handlers
			// here that add filtering or indicator updates.
			RegisterListener(unitDamagedSignal, view.OnUnitDamaged);
			RegisterListener(startPlayerTurnSignal, OnPlayerTurnStarted);
			RegisterListener(playerTurnEndedSignal, view.OnPlayerTurnEnded);
			RegisterListener(unitFinishedAllMovesSignal, OnUnitFinishedAllMoves);
			RegisterListener(auraVisualsActiveChanged, OnAuraVisualsActiveChanged);
		}

		#region Methods - Signals

		private void OnPlayerTurnStarted(BattleFlowBlackboard battleFlowBlackboard)
		{
			if (battleFlowBlackboard.currentMatch.state.currentPlayerState.team == PlayerTeam.Enemy) // Enemy turn doesn't count for UI purposes.
				return;

			view.OnPlayerTurnStarted(battleFlowBlackboard);

			// Only units not on the enemy team are marked ready at the start of a player turn.
			bool isEnemyUnit = view.unitModel.team == PlayerTeam.Enemy;
			unitIndicatorsService.SetUnitReadyState(view.unitModel, !isEnemyUnit); // Set this after we set the unit selected on the unit, since unit selected logic resets the indicator
		}

		private void OnPlayerSelectedTile(TileModel selectedTile)
		{
			view.OnPlayerSelectedTile(selectedTile);
		}

		private void OnUnitFinishedAllMoves(UnitModel unitModel, bool visualsUpdated)
		{
			// The signal can carry any unit, so each branch decides the ready state of this view's
			// own unit, not necessarily the one that moved.
			if (unitModel.team == PlayerTeam.Enemy) // Battle point turns don't count for UI purposes.
			{
				unitIndicatorsService.SetUnitReadyState(view.unitModel, false);
			}
			else if (unitModel == view.unitModel)
			{
				unitIndicatorsService.SetUnitReadyState(unitModel, false);
			}
			else // Don't change ready state of our units, unless they were set prior, those can still be ready
			{
				bool isEnemyUnit = view.unitModel.team == PlayerTeam.Enemy;
				// Example: an own unit that has not moved this turn stays ready when another unit
				// finishes; once movedThisTurn is true it shows as not ready.
				unitIndicatorsService.SetUnitReadyState(view.unitModel, (!isEnemyUnit && !view.unitModel.movedThisTurn));
			}

			UpdateUnitAuraVisuals();
		}

		/// <summary>
		/// The arguments are ignored; every change triggers a full recompute for this unit's tile.
		/// </summary>
		private void OnAuraVisualsActiveChanged(EmittingUnitAuraTuple auraTuple, bool active)
		{
			UpdateUnitAuraVisuals();
		}

		private void UpdateUnitAuraVisuals()
		{
			// A unit without a tile has no position to check auras for, so its aura visuals are
			// left unchanged.
			if (view.unitModel.currentTile == null)
			{
				return;
			}

			List<EmittingUnitAuraTuple> auras = auraService.GetAurasEffectingTile(view.unitModel.currentTile, view.unitModel);
			view.OnAuraVisualsChanged(auras, matchPlayers.localPlayer);
		}

		#endregion Methods - Signals
		#endregion
	}
}
