/*
 * Paints a unit's movement and attack range onto the shared tile highlight view. Init stores the
 * unit. ShowRange clears earlier highlights, records the range and sorts each tile: drag-path
 * tiles are skipped, visible enemies the unit can hit get attack, walkable tiles and enemies out
 * of vision get move, and a unit able to carry this one gets load. HideRange and ResetRange clear
 * highlights only while a range is recorded.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace RalveZa {

public class UnitRangeView : View {
	[Inject]
	public ICurrentMatchService currentMatchService { get; set; }
	[Inject]
	public IAudioService audioService { get; set; }
	[Inject(NamedInjection.TILE_HIGHLIGHTS_VIEW)]
	public TileHighlightsView tileHighlightsView { get; set; }
	[Inject]
	public ICombatTableDataProvider combatTableData { get; set; }

	UnitModel associatedUnit = null;

	private UnitRange currentlyVisibleRange = null;

	public void Init(UnitModel unit) {
		associatedUnit = unit;
	}

	public void HideRange() {
		// Clears before forgetting the range, since ResetRange only acts while one is recorded.
		ResetRange();
		currentlyVisibleRange = null;
	}

	public void ShowRange(UnitRange range, TileModelCollection dragMovementPath,
	                      bool showAttackableTiles, bool showWalkableTiles) {
		// Assigned before ResetRange, so the clear runs whenever the new range is non-null.
		currentlyVisibleRange = range;
		audioService.PlayFX("Sounds/ui/solo_beeps_02", transform, 0.2f, false, false);

		ResetRange();

		Point2 currentUnitPosition = associatedUnit.currentTile.position;
		
		foreach (RangeTileModel rangeTileModel in currentlyVisibleRange.combinedTiles) {
			if (dragMovementPath != null && dragMovementPath.ContainsTile(rangeTileModel.tile)) {
				// Do not highlight tiles in the drag path
			} else if (rangeTileModel.isAttackable && rangeTileModel.tile.unit != null && associatedUnit.IsEnemy(rangeTileModel.tile.unit)) {
				bool unitInRangeAndHasAmmo = combatTableData.CanUnitAttackUnit(associatedUnit, rangeTileModel.tile.unit, 0);
				// Attack is allowed if the unit may end movement on its current tile or one attack
				// component can move and then attack.
				bool unitHasAttackableWalkCondition = associatedUnit.CanEndMovementOnTile(associatedUnit.currentTile);
				bool unitCanMoveAndAttack = associatedUnit.CanAnyAttackComponentMoveAndAttack();

				// An enemy seen on a visible tile may get an attack highlight; otherwise, if
				// walkable, it is shown as a move tile.
				if (associatedUnit.owner.IsTileVisible(rangeTileModel.tile)
				&& associatedUnit.owner.vision.IsUnitVisible(rangeTileModel.tile.unit, null)) {
					// Visible unit in range
					if (unitInRangeAndHasAmmo && showAttackableTiles 
					&& (unitHasAttackableWalkCondition || unitCanMoveAndAttack)) {
						tileHighlightsView.SetHighlight(TileHighlightType.Attack, rangeTileModel.tile.position, currentUnitPosition);
					}
				} else if (rangeTileModel.isWalkable && showWalkableTiles) {
					// Out of vision enemy unit
					tileHighlightsView.SetHighlight(TileHighlightType.Move, rangeTileModel.tile.position, currentUnitPosition);
				}
				
			} else if (rangeTileModel.isWalkable && showWalkableTiles) {
				TileHighlightType highlightType = TileHighlightType.Move;
				
				// A walkable tile holding a unit becomes load if that unit can carry this one,
				// otherwise None.
				if (rangeTileModel.tile.unit != null) {
					if (rangeTileModel.tile.unit.CanLoadUnit(associatedUnit)) {
						highlightType = TileHighlightType.Load;
					} else {
						highlightType = TileHighlightType.None;
					}
				}
				
				tileHighlightsView.SetHighlight(highlightType, rangeTileModel.tile.position, currentUnitPosition);
			}
		}
	}

	public void ShowAro(UnitModel unitModel, TileModel currentTile, bool canAttack) {
		ShowAro(unitModel, null, currentTile, canAttack);
	}

	public void ShowAro(UnitModel unitModel, IUnitAction activeAction, TileModel currentTile, bool canAttack) {}

	public void HideAro() {
		tileHighlightsView.HideAllHighlights();
	}

	public void ResetRange() {
		// Nothing is cleared while no range is recorded.
		if (currentlyVisibleRange != null) {
			tileHighlightsView.HideAllHighlights();
		}
	}
}

} // namespace RalveZa
