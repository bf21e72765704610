using System.Collections.Generic;

namespace RalveZa
{
	/**
	 * <summary>Provides calculations of damage change predictions based on other units actions.</summary>
	 */
	public interface IDamagePredictionService
	{	
		/**
		 * <summary>Calculates the predictive damage for defender based on the other expected locations of the attacker.</summary>
		 * <return>The amount the defender is predicted to take.</return>
		 */
		int GetPredictedDamage(UnitModel attacker, UnitModel defender, 
		                       AttackComponentModel attackComponent, 
		                       TileModel attackFromTile, TileModel originalAttackerTile, int damageToAttacker,
		                       TileModel defendFromTile, TileModel originalDefenderTile, bool isCounterAttack);

		/**
		 * <summary>Calculates the predictive damage for defender based on list of possible weapons and locations of the attacking unit.</summary>
		 * <return>The largest amount of damage defender could take.</return>
		 */		
		int GetMaxDamagePossible(UnitModel attacker, TileModel attackerTile, List<AttackComponentModel> possibleAttacks, UnitModel defender, TileModel defenderTile);
	}
}
