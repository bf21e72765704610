using Xunit;

namespace RalveZa.Tests
{
	public class UnitModelTests
	{
		[Fact]
		public void HealStopsAtMaxAStunWearsOffAfterItsTurnsAndDamageKillsAtZero()
		{
			UnitModel unit = new UnitModel(new UnitVO { uid = 7, id = "grunt_1", hp_max = 10, move_points = 3, armor = 1 });

			unit.ApplyDamage(4);
			unit.ApplyHeal(9);
			Assert.Equal(10, unit.hp);

			// A two-turn stun, counted down the way StartNewTurnPlayerCommand does: one
			// UpdateEffect per turn start.
			StunComponentEffectModel stun = new StunComponentEffectModel();
			stun.Init(new StunComponentEffectVO { id = "stun_test", type = "stun", duration = 2 });
			UnitStatusEffectModel status = stun.AddNewEffect(unit, 3);
			Assert.Equal(0, unit.movePoints);

			Assert.False(stun.UpdateEffect(unit, status, true));
			Assert.Equal(1, status.remainingTurns);
			Assert.Equal(0, unit.movePoints);

			Assert.True(stun.UpdateEffect(unit, status, true));
			Assert.Empty(unit.statusEffects);
			Assert.Equal(3, unit.movePoints);

			unit.ApplyDamage(25);
			Assert.Equal(0, unit.hp);
			Assert.False(unit.IsAlive());
		}
	}
}
