using System;
using System.Collections.Generic;

namespace RalveZa
{
	/** <summary>Interface for the AuraService.</summary> */
	public interface IAuraService
	{
		/**
		 * <summary>Updates the Aura effects for the units of the current player prior to the player's 
		   current turn. This is in case of aura collateral after the player must play.</summary>
		 * <returns>Visual changes that had to be reported.</returns>
		 */
		AuraVisualDelta UpdateOwnedUnitAuras(PlayerStateModel playerState);
		
		/** <summary>Updates the effect of the dead unit's auras.</summary> */
		AuraVisualDelta KillUnit(UnitModel unit);
		
		/** <summary>Updates the emitter's auras.</summary> */
		AuraVisualDelta UnitMoved(UnitModel movingUnit, TileModel oldLocation);

		/** <summary>Sets an emitting unit's aura toggled or not toggled</summary> */
		AuraVisualDelta SetAuraActive(UnitModel emittingUnit, bool isActive);

		/**<summary>Updates the affected units when a new emitter is created</summary> */
		AuraVisualDelta UpdateNewlyCreatedUnit(UnitModel unit);

		/**
		 * <summary>Returns all Auras currently in effect for the target unit or every unit.</summary>
		 * <param name="targetUnit">the unit to check for aura effects; if null, all units are checked.</param>
		 * <returns>A collection of Unit, AuraComponent tuple pairs, representing each aura effect in play.</returns>
		 */
		List<EmittingUnitAuraTuple> GetCurrentlyActiveAuras(UnitModel targetUnit = null);

		/**
		 * <summary>Returns all Auras that would affect a target tile or a target unit.</summary>
		 * <param name="targetTile">The tile that would be affected.</param>
		 * <param name="targetUnit">The unit that would be affected.</param>
		 * <returns>A collection of Unit, AuraComponent tuple pairs, representing each aura effect that would target the provided unit or tile.</returns>
		 */
		List<EmittingUnitAuraTuple> GetAurasEffectingTile(TileModel targetTile, UnitModel targetUnit = null);
		
		/** <summary>Returns all tiles that would be affected by an aura emitted from the position.</summary> */
		TileModelCollection GetTilesAffectedByAura(Point2 position, AuraComponentModel auraModel);

		/** <summary>Modifies the local aura table's values derived from the specified dummy unit's aura components.</summary> */
		void UpdateDummyAuraEffects(TileModel originalTile, TileModel projectedTile, UnitModel unit, DummyUnitModel dummyModel);

		/**
		 * <summary>Gets the total unit's total attack value from all Aura Bonuses.</summary>
		 * <param name="aura">Outputs the net relationship of emitters.</param>
		 * <returns>A value for attack.</returns>
		 */
		int GetAttackBonus(UnitModel unit, out AuraIndicatorStatus aura);

		/**
		 * <summary>Gets the total unit's total armor value from all Aura Bonuses.</summary>
		 * <param name="aura">Outputs the net relationship of emitters.</param>
		 * <returns>A value for armor.</returns>
		 */
		int GetArmorBonus(UnitModel unit, out AuraIndicatorStatus aura);

		/**
		 * <summary>Gets the total unit's total movement value from all Aura Bonuses.</summary>
		 * <param name="aura">Outputs the net relationship of emitters.</param>
		 * <returns>A value for movement.</returns>
		 */
		int GetMovementBonus(UnitModel unit, out AuraIndicatorStatus aura);

		/**
		 * <summary>Gets a list of all the effects of a particular type affecting a unit and the net relationship of aura emitters.</summary>
		 * <param name="aura">Outputs the net relationship of emitters.</param>
		 * <returns>The status effects of that type.</returns>
		 */
		List<UnitStatusEffectModel> GetStatusEffects(UnitModel unit, String type, out AuraIndicatorStatus aura);
	}
}
