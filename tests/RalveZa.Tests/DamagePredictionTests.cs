using System.Collections.Generic;
using Xunit;

namespace RalveZa.Tests
{
	public class DamagePredictionTests
	{
		/// <summary>The game's combat table holding one weapon row: shells do 1.5 times against tanks.</summary>
		class ShellCombatTable : CombatTableDataProvider
		{
			public ShellCombatTable()
			{
				keyedData = new Dictionary<string, Dictionary<string, UnitCombatRelationshipVO>>
				{
					{
						"shell", new Dictionary<string, UnitCombatRelationshipVO>
						{
							{ "tank", new UnitCombatRelationshipVO { multiple = 1.5f } },
							{ "infantry", new UnitCombatRelationshipVO { multiple = 1f } }
						}
					}
				};
			}
		}

		static UnitModel Unit(int uid, string chassis, int hp, int armor)
		{
			UnitModel unit = new UnitModel(new UnitVO { uid = uid, id = "unit" + uid, chassis_type = chassis, hp_max = hp, armor = armor });
			// Unit n stands on (n, 0), so units 1 and 2 are one tile apart, inside the attack's
			// range of 1.
			unit.currentTile = new TileModel(uid, uid, 0);
			return unit;
		}

		static AttackComponentModel Attack(int damage, float counter)
		{
			// attack_type "shell" must match the table row, or no multiple would be found for the
			// defender's chassis.
			return new AttackComponentModel { id = "cannon", damage = damage, attack_type = "shell", counterAttackMultiplier = counter, range = new List<int> { 1 }, aoe = new List<Point2>() };
		}

		[Fact]
		public void ThePredictedDamageIsWhatTheAttackThenDoes()
		{
			CombatCalculations combat = new CombatCalculations { combatRelationshipData = new ShellCombatTable() };
			DamagePredictionService prediction = new DamagePredictionService { combatCalculations = combat };
			UnitModel attacker = Unit(1, "infantry", 100, 2);
			UnitModel defender = Unit(2, "tank", 100, 5);
			AttackComponentModel cannon = Attack(27, 0.5f);

			int predicted = prediction.GetPredictedDamage(attacker, defender, cannon,
				attacker.currentTile, attacker.currentTile, 0, defender.currentTile, defender.currentTile, false);

			// The prediction leaves both units as they were.
			Assert.Equal(100, defender.hp);
			Assert.Equal(5, defender.armor);
			Assert.Equal(27, cannon.damage);

			// The attack command deals CalculateAttackDamage and applies it to the target.
			defender.ApplyDamage(combat.CalculateAttackDamage(attacker, defender, cannon, false));
			// 33 comes from damage 27 against a tank with armor 5 under the table's 1.5 for shell
			// against tank. The prediction and the real attack must agree.
			Assert.Equal(33, predicted);
			Assert.Equal(100 - predicted, defender.hp);

			// The counter is predicted from the damage the attack deals, and scaled like the real one.
			int counter = prediction.GetPredictedDamage(defender, attacker, cannon,
				defender.currentTile, defender.currentTile, 0, attacker.currentTile, attacker.currentTile, true);
			// The counter passes true, so counterAttackMultiplier 0.5 scales it in both the
			// prediction and the real attack.
			attacker.ApplyDamage(combat.CalculateAttackDamage(defender, attacker, cannon, true));
			Assert.Equal(100 - counter, attacker.hp);
		}

		[Fact]
		public void AUnitTheAttackWouldDestroyIsPredictedToDealNoCounter()
		{
			CombatCalculations combat = new CombatCalculations { combatRelationshipData = new ShellCombatTable() };
			DamagePredictionService prediction = new DamagePredictionService { combatCalculations = combat };
			UnitModel attacker = Unit(1, "infantry", 100, 0);
			UnitModel defender = Unit(2, "infantry", 20, 0);

			// The 20 passed here matches the defender's 20 hp, where the first test passes 0. With
			// that, no counter is predicted.
			int counter = prediction.GetPredictedDamage(defender, attacker, Attack(30, 1f),
				defender.currentTile, defender.currentTile, 20, attacker.currentTile, attacker.currentTile, true);

			Assert.Equal(0, counter);
		}
	}
}
