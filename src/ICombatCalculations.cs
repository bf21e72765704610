namespace RalveZa
{
	/**
	 * <summary>An interface providing various attack and combat calculation info.</summary>
	 */
	public interface ICombatCalculations
	{
		/**
		 * <summary>Computes the attack damange of the attacking unit against the target with the attackComponent.</summary>
		 * <param name="attacker">The attacking unit.</param>
		 * <param name="target">The unit being attacked.</param>
		 * <param name="acm">The attack component being used.</param>
		 * <param name="isCounterAttack">Whether or not the attack is an acctual attack or a counter to an attack.</param>
		 * <returns>The attack damage.</returns>
		 */
		int CalculateAttackDamage( UnitModel attacker, UnitModel target, AttackComponentModel acm, bool isCounterAttack);

		/**
		 * <summary>Computes the attack component giving the attacker the target killshot else the one which would deal the most damage.</summary>
		 * <param name="attackingUnit">The attacking unit.</param>
		 * <param name="targetUnit">The unit being attacked.</param>
		 * <param name="allowIndirect">If indirect attacks are allowed.</param>
		 * <returns>The selected attack component.</returns>
		 */
		AttackComponentModel GetBestAttack(UnitModel attackingUnit, UnitModel targetUnit, bool allowIndirect = true);


		/**
		 * <summary>Determines if the attacker can kill the target with the provided attack.</summary>
		 * <param name="attacker">The attacking unit.</param>
		 * <param name="target">The unit being attacked.</param>
		 * <param name="acm">The attack component being used.</param>
		 * <returns>A boolean determining the answer.</returns>
		 */
		bool IsKillShot(UnitModel attacker, UnitModel target, AttackComponentModel acm);

		/**
		 * <summary>Determines if the provided unit attack is considered effective (times more than 1 damage).</summary>
		 * <param name="attacker">The attacking unit.</param>
		 * <param name="target">The unit being attacked.</param>
		 * <param name="acm">The attack component being used.</param>
		 * <returns>A boolean determining the answer.</returns>
		 */
		bool IsEffectiveAttack(UnitModel attacker, UnitModel target, AttackComponentModel acm); 
	}
}
