/*
 * Applies an affect component's status effects to units in an area around a target tile, then
 * shows those effects on the unit views. Init stores the target tile uid and the component id.
 * Execute uses them to collect the area's tiles, with the target tile first, and picks units for
 * each effect-target entry by SELF, ALLY or ENEMY. It applies each effect to living units and
 * records one BaseAffectedTarget per applied effect in the result. The visual command reads only
 * those records.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using strange.extensions.mediation.impl;
using System.Collections;

namespace RalveZa
{
	/// <summary>
	/// Carries the target tile, the area and the per-unit effect records from Execute to the visual
	/// command.
	/// </summary>
	public class AffectUnitCommandResult : MoveOrActCommandResult {
		//=====================
		//VISUAL STUFF - THINGS USED TO DECIDE WHICH ANIMATION OR EFFECT SHOULD PLAY
		//=====================
		public TileModel targetTile;
		public List<TileModel> affectedTiles;
		/// <summary>
		/// Starts empty so Play can loop over it even when no effect was applied.
		/// </summary>
		public List<BaseAffectedTarget> affectedTargets = new List<BaseAffectedTarget>();
	}

	public class AffectUnitPlayerCommand : MoveOrActUnitPlayerCommand<AffectUnitCommandResult>
	{
		public int targetTileUid { get; private set; }
		public string affectComponentId { get; private set; }

		/// <summary>
		/// Execute reads both values, so Init must run first; it returns this so it can be chained
		/// onto a newly created command.
		/// </summary>
		public AffectUnitPlayerCommand Init(int targetTile, string affectCompId)
		{
			targetTileUid = targetTile;
			affectComponentId = affectCompId;
			return this;
		}

		protected override AffectUnitCommandResult Execute(MatchModel match, AffectUnitCommandResult result)
		{
			UnitModel unit = result.unit;

			TileModel targetTile = match.map.grid.GetTileByUid(targetTileUid);
			AffectComponentModel acm = unit.GetAffectComponentById(affectComponentId);

			result.targetTile = targetTile;
			// OrderBy on a bool puts false first, and the key is false only for the target tile;
			// the sort is stable, so other tiles keep their order. Tiles 5,7,9 with target 7
			// become 7,5,9.
			result.affectedTiles = match.map.grid.GetTilesByOffset (targetTile.position, acm.aoe)
				.OrderBy(t => t.uid != targetTileUid)
				.ToList ();

			foreach ( AffectEffectTargetData aed in acm.effectTargetData)
			{
				// Each entry of effectTargetData picks its own units, so one unit can receive
				// several effects and gets a separate record for each.
				List<UnitModel> affectedUnitTargets = GetAffectedUnits(unit, aed.targetType, result.affectedTiles);
				foreach (UnitModel targetUnit in affectedUnitTargets)
				{
					EffectTuple effectApplied = ApplyStatusEffectsIfApplicable (targetUnit, aed.effect, unit);
					// Null means the entry had no effect or the unit was dead, and no record is
					// made.
					if (effectApplied != null) {
						BaseAffectedTarget affectedTarget = new BaseAffectedTarget ();
						affectedTarget.targetEffectChanges.newEffects.Add (effectApplied);
						affectedTarget.targetUnit = targetUnit;
						affectedTarget.targetTile = targetUnit.currentTile;
						affectedTarget.targetOwner = targetUnit.owner;
						
						result.affectedTargets.Add (affectedTarget);
					}
				}
			}

			// The caster counts as having acted even when no unit was affected.
			unit.movedThisTurn = true;
			return result;
		}
		List<UnitModel> GetAffectedUnits(UnitModel castingUnit, EffectTargetType affectType, List<TileModel> affectedTiles)
		{
			List<UnitModel> targetUnits = new List<UnitModel>();
			// SELF ignores the tile area, so the caster is included even when it stands outside
			// it.
			if (affectType == EffectTargetType.SELF) {
				targetUnits.Add (castingUnit);
			}
			else if (affectType == EffectTargetType.ALLY)
			{
				// ALLY keeps occupied tiles whose unit is not the caster and not an enemy of it;
				// the ENEMY branch below differs only in requiring IsEnemy.
				targetUnits = new List<TileModel> (affectedTiles)
					.Where (t => t.unit != null && t.unit != castingUnit && !t.unit.IsEnemy (castingUnit))
					.ToList ().ConvertAll<UnitModel> (t => t.unit);
			}
			else if (affectType == EffectTargetType.ENEMY)
			{
				targetUnits = new List<TileModel> (affectedTiles)
					.Where (t => t.unit != null && t.unit != castingUnit && t.unit.IsEnemy (castingUnit))
					.ToList ().ConvertAll<UnitModel> (t => t.unit);
			}
			targetUnits = targetUnits.OrderBy (t => t.uid != targetTileUid).ToList ();;
			return targetUnits;
		}
		/// <summary>
		/// Returns the effect paired with the status it created on the target, or null when nothing
		/// was applied.
		/// </summary>
		EffectTuple ApplyStatusEffectsIfApplicable(UnitModel targetUnit, IComponentEffectModel effect, UnitModel sourceUnit)
		{
			if (effect == null) {
				return null;
			}

			if(!targetUnit.IsAlive())
			{
				return null;
			}

			// The caster's uid is passed as the source of the new status.
			UnitStatusEffectModel status = effect.AddNewEffect (targetUnit, sourceUnit.uid);

			EffectTuple newEffect = new EffectTuple (effect, status);
			return newEffect;
		}
	}

	public class AffectUnitVisualPlayerCommand : MoveOrActUnitVisualCommand<AffectUnitCommandResult>{
		[Inject]
		public IGameObjectService<UnitModel> unitGameObjectService { get; set; }

		/// <summary>
		/// Each new effect gets a view component whose animation starts as its own coroutine, and
		/// Play ends at once without waiting for it. Removed effects get a view component and have
		/// StopEffect called on it.
		/// </summary>
		protected override IEnumerator Play(AffectUnitCommandResult result, PlayerCommandVisualMode visualMode) {
			// Display all effects
			foreach (BaseAffectedTarget atTarget in result.affectedTargets) {
				UnitView targetUnitView = unitGameObjectService.GetGameObject (atTarget.targetUnit).GetComponent<UnitView> ();
				foreach (EffectTuple effectTuple in atTarget.targetEffectChanges.newEffects) {

					var statusEffectView = effectTuple.effect.AddViewComponent (targetUnitView.gameObject, effectTuple.status);

					StartCoroutine (statusEffectView.PlayNewEffect ());
				}
				foreach (EffectTuple effectTuple in atTarget.targetEffectChanges.removedEffects) {

					var statusEffectView = effectTuple.effect.AddViewComponent (targetUnitView.gameObject, effectTuple.status);

					statusEffectView.StopEffect ();
				}
			}

			yield break;
		}
	}
}
