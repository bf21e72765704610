/*
 * Begins a turn for the player the match state marks as current. On turn 0 it first seeds building
 * stats. For both that player and the opponent it clears moved flags, updates status effects and
 * refreshes auras. It destroys the current player's dead units, rebuilds every player's vision and
 * adds income. Each outcome goes into a StartNewTurnPlayerCommandResult for the visual command,
 * including funds before and after income and two aura deltas, current player first and opponent
 * second.
 */
using System.Collections.Generic;

namespace RalveZa {
	public class StartNewTurnPlayerCommand : BasePlayerCommand {

        [Inject] public IComponentEffectFactory componentEffectFactory { get; set; }
		[Inject] public InitializePlayerStateVisionSignal initializePlayerStateVisionSignal { get; set; }
        [Inject] public ILootModelFactory lootModelFactory { get; set; }
        [Inject] public IAuraService auraService { get; set; }
        [Inject] public IMatchPlayers matchPlayers { get; set; }
		[Inject] public IDestroyUnitHelperService destroyUnitHelperService { get; set; }

        public override IPlayerCommandResult Execute(MatchModel match) {
			StartNewTurnPlayerCommandResult result = new StartNewTurnPlayerCommandResult();
			// The state's current player is already the one whose turn begins; its funds are
			// captured here, before income is added.
			PlayerStateModel nextPlayer = match.state.currentPlayerState;
			result.playerState = nextPlayer;
			result.initialFunds = nextPlayer.funds;
            // Runs only on the first turn, recording the buildings each player starts with as
            // owned.
            if (match.state.currentTurn == 0) {
                InitFirstTurn(match);
            }
            ResetAllUnitMovedTurnFlag(nextPlayer, match);
            PlayerStateModel opponentPlayer = match.state.playerStates.GetOpponent(nextPlayer);
            ResetAllUnitMovedTurnFlag(opponentPlayer, match);
            // Effects are updated before the dead-unit check, so any hp change made while updating
            // them is seen by DestroyDeadUnits.
            UpdateStatusEffectsOnAllUnits(nextPlayer, result);
            UpdateStatusEffectsOnAllUnits(opponentPlayer, result);
			// Only the player whose turn begins has dead units removed here.
			DestroyDeadUnits(match, nextPlayer, result);
            // Index 0 is the current player's delta and index 1 the opponent's; the visual command
            // dispatches both in that order.
            result.auraVisualDeltas.Add(auraService.UpdateOwnedUnitAuras(nextPlayer));
            result.auraVisualDeltas.Add(auraService.UpdateOwnedUnitAuras(opponentPlayer));
            InitializePlayersVision(match);
            // Income comes last, so finalFunds, set next, includes it.
            GenerateIncome(nextPlayer, match);
			result.finalFunds = nextPlayer.funds;
			return result;
		}

        private void InitFirstTurn(MatchModel match) {
            for (int i = 0; i < match.state.playerStates.Count; i++) {
                PlayerStateModel player = match.state.playerStates[i];
                player.stats.InitBuildingsOwned(player.buildings.Count);
            }
        }

        private void UpdateStatusEffectsOnAllUnits(PlayerStateModel player, StartNewTurnPlayerCommandResult result) {
            for (int i = 0; i < player.units.Count; i++) {
                var unit = player.units[i];
                // Only units with at least one status effect get an entry in effectChanges.
                if (unit.statusEffects.Count > 0) {
                    // Only the player whose turn begins passes true; the opponent's effects are
                    // updated as outside that unit's own turn.
                    result.effectChanges.Add(UpdateStatusEffects(unit, unit.statusEffects, player == result.playerState));
                }
            }
        }

        private BaseAffectedTarget UpdateStatusEffects(UnitModel unit, List<UnitStatusEffectModel> effectsList, bool isUnitsCurrentTurn) {
            BaseAffectedTarget ret = new BaseAffectedTarget();
            ret.targetUnit = unit;
            // Iterates a copy so the unit's own list can change during UpdateEffect without
            // disturbing the loop.
            var collectionCopy = new List<UnitStatusEffectModel>(effectsList);
            for (int i = 0; i < collectionCopy.Count; i++) {
                UnitStatusEffectModel statusEffect = collectionCopy[i];
                IComponentEffectModel effectModel = componentEffectFactory.GetEffect(statusEffect.effectId);
                // A true return sorts the effect into removedEffects and false into
                // updatedEffects; the visual command stops or restarts each effect view from these
                // lists.
                if (effectModel.UpdateEffect(unit, statusEffect, isUnitsCurrentTurn)) {
                    ret.targetEffectChanges.removedEffects.Add(new EffectTuple(effectModel, statusEffect));
                } else {
                    ret.targetEffectChanges.updatedEffects.Add(new EffectTuple(effectModel, statusEffect));
                }
            }
            return ret;
        }

        private void ResetAllUnitMovedTurnFlag(PlayerStateModel player, MatchModel match) {
            foreach (var playerUnit in player.units) {
                playerUnit.movedThisTurn = false;
            }
        }
			
        private void InitializePlayersVision(MatchModel match) {
			for (int i = 0; i < match.state.playerStates.Count; i++) {
                PlayerStateModel player = match.state.playerStates[i];
				initializePlayerStateVisionSignal.Dispatch(player, match.map.grid);
			}
		}

		private void DestroyDeadUnits(MatchModel match, PlayerStateModel playerState, StartNewTurnPlayerCommandResult result) {
			List<UnitModel> unitsDestroyed = new List<UnitModel>();
            for (int i = 0; i < playerState.units.Count; i++) {
                var unit = playerState.units[i];
                // Units inside a transport are skipped even at zero hp. The opponent of the unit's
                // owner is passed to the helper.
                if (!unit.isInTransport && unit.hp <= 0) {
                    result.unitsDestroyed.Add(
                            destroyUnitHelperService.Execute(matchPlayers.GetOpponent(unit.owner), unit));
                }
            }
		}

		private void GenerateIncome(PlayerStateModel playerState, MatchModel match) {
			// The player's position in playerStates picks the income entry; for example, the
			// second player gets funds_income[1].
			int playerIndex = match.state.playerStates.IndexOf(playerState);
			playerState.funds += match.settings.vo.funds_income[playerIndex];
		}

		private int Clamp(int value, int min, int max) {
			return value < min ? min : (value > max ? max : value);
		}
	}


	public class StartNewTurnPlayerCommandResult : BasePlayerCommandResult {
		public PlayerStateModel playerState;
		public int initialFunds;
		public int finalFunds;
		public List<DestroyUnitPlayerHelperCommandResult> unitsDestroyed = new List<DestroyUnitPlayerHelperCommandResult>();
        public List<BaseAffectedTarget> effectChanges = new List<BaseAffectedTarget>();
        public List<AuraVisualDelta> auraVisualDeltas;
        public StartNewTurnPlayerCommandResult() {
            auraVisualDeltas = new List<AuraVisualDelta>();
        }
	}
}
