/*
 * Creates a unit model on a tile for the current player, or for an overridden player. It charges
 * the unit's deploy cost and records aura and global effect results into a
 * CreateUnitCommandResult. Undo reverses the creation from that stored result. Because Undo reads
 * commandResult, Execute must have run on the same instance first.
 */
using UnityEngine;

namespace RalveZa
{
    public class BaseCreateUnitPlayerCommand : BasePlayerCommand
    {
        [Inject]
        public IUnitModelFactory unitModelFactory { get; set; }

        [Inject]
        public ISwfUnitRangeGenerator unitRangeGenerator { get; set; }

        [Inject] 
        public IGlobalStatusEffectService globalStatusEffectService { get; set; }

        [Inject]
        public UnitFinishedAllMovesSignal unitFinishedAllMovesSignal { get; set; }

        [Inject]
        public IAuraService auraService { get; set; }

        [Inject(NamedInjection.TILE_HIGHLIGHTS_VIEW)]
        public TileHighlightsView tileHighlightsView { get; set; }

        public string unitVoId { get; protected set; }

        public string unitSkinId { get; protected set; }

        public int tileSelectedUid { get; protected set; }

        public bool isNewlyDeploying { get; protected set; }

        /// <summary>
        /// A value of -1 means no override. Execute then uses the current player and lets the
        /// factory pick the uid.
        /// </summary>
        protected int playerIndexOverride = -1;
        protected int unitUidOverride = -1;

        public CreateUnitCommandResult commandResult;

        /// <summary>
        /// Creates the unit, charges its deploy cost unless isDravavik is set, and records funds
        /// before and after.
        /// </summary>
        public override IPlayerCommandResult Execute(MatchModel match)
        {
            bool canBeFunded = true;
            CreateUnitCommandResult result = new CreateUnitCommandResult();
            result.isNewlyDeploying = this.isNewlyDeploying;
            TileModel tileSelected = match.map.grid.GetTileByUid(tileSelectedUid);

            PlayerStateModel currentPlayer = match.state.currentPlayerState;
            if (playerIndexOverride != -1)
            {
                currentPlayer = match.state.playerStates[playerIndexOverride];
            }

            UnitModel unit = null;
            if (unitUidOverride != -1)
            {
                // With a uid override the unit is flagged deployedFromTrigger. For such a unit,
                // the visual command skips camera centring and the being-deployed state.
                unit = unitModelFactory.CreateUnitModel(unitVoId, unitSkinId, tileSelected.position.x, tileSelected.position.y, currentPlayer, unitUidOverride);
                result.deployedFromTrigger = true;
            }
            else
            {
                unit = unitModelFactory.CreateUnitModel(unitVoId, unitSkinId, tileSelected.position.x, tileSelected.position.y, currentPlayer);
            }

            // isDravavik units are not funded, so funds stay unchanged and no spend is recorded.
            if (unit.isDravavik)
            {
                canBeFunded = false;
            }
            // isDravavik and isChief units are listed in hqDeployedUnits; an isDravavik unit also
            // becomes selectedCeoUnitID. Undo removes both.
            if (unit.isDravavik || unit.isChief)
            {
                currentPlayer.hqDeployedUnits.Add(unit.id);
                if (unit.isDravavik)
                {
                    currentPlayer.selectedCeoUnitID = unit.id;
                }
            }

            result.globalStatusEffect = globalStatusEffectService.ApplyGlobalEffect(unit);

            unit.activeRange = unitRangeGenerator.GetRangePaths(unit, unit.currentTile, 0);
            currentPlayer.stats.UnitConstructed();

            if (canBeFunded)
            {
                currentPlayer.stats.FundsSpent(unit.deployCost);
            }

            // For example, with 500 funds and a deploy cost of 200, the result records 500 then
            // 300. An unfunded unit records the same value twice.
            if (canBeFunded)
            {
                result.warFundsInitialValue = currentPlayer.funds;
                currentPlayer.funds -= unit.deployCost;
                result.warFundsFinalValue = currentPlayer.funds;
            }
            else
            {
                result.warFundsInitialValue = currentPlayer.funds;
                currentPlayer.funds = currentPlayer.funds;
                result.warFundsFinalValue = currentPlayer.funds;
            }

            result.unitCreated = unit;
            result.affectedPlayerState = currentPlayer;

            tileHighlightsView.HideAllHighlights();
            // With DEBUG_DEPLOY_STYLE 1 the finished-all-moves signal is not sent, and the visual
            // command puts the unit in the unselected state instead.
            if (match.state.DEBUG_DEPLOY_STYLE != 1)
            {
                unitFinishedAllMovesSignal.Dispatch(unit, false);
            }
            // This delta is the only entry, so it sits at index 0, where the visual command reads
            // it.
            AuraVisualDelta newAuraDelta = auraService.UpdateNewlyCreatedUnit(unit);
            result.auraVisualDeltas.Add(newAuraDelta);

            this.commandResult = result;

            return result;
        } 

        /// <summary>
        /// Works only on the result stored by Execute, and reverses its steps on the same player
        /// state.
        /// </summary>
        public override IPlayerCommandResult Undo(MatchModel match)
        {
            UnitModel unit = commandResult.unitCreated;
            // The factory entry is cleared and its uid counter is stepped back by one.
            unitModelFactory.ClearEntry(unit.uid);
            unitModelFactory.DecrementUID();
            unit.owner.DestroyUnit(unit);

            // The list is replaced so that index 0 now holds the kill delta, which the visual Undo
            // dispatches.
            commandResult.auraVisualDeltas = new System.Collections.Generic.List<AuraVisualDelta>();
            commandResult.auraVisualDeltas.Add(auraService.KillUnit(unit));

            //Re-add total funds spent.
            PlayerStateModel currentPlayer = commandResult.affectedPlayerState;
            if (unit.isDravavik || unit.isChief)
            {
                currentPlayer.hqDeployedUnits.Remove(unit.id);
                if (unit.isDravavik)
                {
                    currentPlayer.selectedCeoUnitID = null;
                }
            }

            if (!unit.isDravavik)
            {
                currentPlayer.stats.FundsSpent(-unit.deployCost);
            }
            currentPlayer.stats.UndoUnitCostruction();

            // The funds pair runs the other way from Execute, for example 300 before and 500 after
            // the refund.
            commandResult.warFundsInitialValue = currentPlayer.funds;
            if (!unit.isDravavik)
            {
                currentPlayer.funds += unit.deployCost;
            }
            commandResult.warFundsFinalValue = currentPlayer.funds;

            return commandResult;
        }
    }
}
