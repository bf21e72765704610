/*
 * Runs match rules directly on model and command objects, with no game session: heal and damage
 * limits, turn-counted stun and armor-break effects, replacing an effect of the same stack type,
 * undoing a CEO deploy, and when a burn ticks. Two nested helpers stand in for the factories the
 * commands are given: one keeps the uid counter in a field, and the other returns a single effect
 * for any id or type.
 */
using System.Collections.Generic;
using Xunit;

namespace RalveZa.Tests
{
	public class UnitModelTests
	{
		[Fact]
		public void HealStopsAtMaxAStunAndAnArmorBreakWearOffAfterTheirTurnsAndDamageKillsAtZero()
		{
			UnitModel unit = new UnitModel(new UnitVO { uid = 7, id = "grunt_1", hp_max = 10, move_points = 3, armor = 1 });

			// Damage leaves 10 - 4 = 6 hp; the heal of 9 would make 15, but it stops at hp_max, so
			// hp is 10.
			unit.ApplyDamage(4);
			unit.ApplyHeal(9);
			Assert.Equal(10, unit.hp);

			// A two-turn stun, counted down the way StartNewTurnPlayerCommand does: one
			// UpdateEffect per turn start.
			StunComponentEffectModel stun = new StunComponentEffectModel();
			stun.Init(new StunComponentEffectVO { id = "stun_test", type = "stun", duration = 2 });
			// The stun sets the unit's move points to 0 as soon as it is added.
			UnitStatusEffectModel status = stun.AddNewEffect(unit, 3);
			Assert.Equal(0, unit.movePoints);

			// The first turn-start update takes remainingTurns from 2 to 1 and returns false, so
			// the effect stays; the second returns true, removes it and gives back the 3 move
			// points.
			Assert.False(stun.UpdateEffect(unit, status, true));
			Assert.Equal(1, status.remainingTurns);
			Assert.Equal(0, unit.movePoints);

			Assert.True(stun.UpdateEffect(unit, status, true));
			Assert.Empty(unit.statusEffects);
			Assert.Equal(3, unit.movePoints);

			// The data's two-turn armor break takes its armor once, however many turns start.
			ArmorComponentEffectModel armorBreak = new ArmorComponentEffectModel();
			armorBreak.Init(new ArmorComponentEffectVO { id = "eff_armor_break", type = "armor", duration = 2, armor = -1 });
			status = armorBreak.AddNewEffect(unit, 3);
			// An update with false counts no turn, so armor stays at 1 + (-1) = 0; the turn-start
			// update that follows brings it back to 1.
			armorBreak.UpdateEffect(unit, status, false);
			Assert.Equal(0, unit.armor);
			armorBreak.UpdateEffect(unit, status, true);
			Assert.Equal(1, unit.armor);

			// A stronger break of the same stack type replaces a standing one, giving back what that one took.
			armorBreak.Init(new ArmorComponentEffectVO { id = "eff_armor_break", type = "armor", duration = 2, armor = -1, stack_type = "armor_break" });
			armorBreak.AddNewEffect(unit, 3);
			// The factory hands back the first break for any id or type, so the stronger break
			// finds the standing one through it.
			ArmorComponentEffectModel strongerBreak = new ArmorComponentEffectModel { componentEffectFactory = new OneEffect { effect = armorBreak } };
			strongerBreak.Init(new ArmorComponentEffectVO { id = "eff_armor_break_strong", type = "armor", duration = 2, armor = -2, stack_type = "armor_break" });
			// Armor is 0 with the first break; the stronger one gives back its 1 and takes 2, so 1
			// - 2 = -1.
			strongerBreak.AddNewEffect(unit, 3);
			Assert.Equal(-1, unit.armor);

			// Damage beyond the remaining hp stops at 0 rather than going negative.
			unit.ApplyDamage(25);
			Assert.Equal(0, unit.hp);
			Assert.False(unit.IsAlive());
		}

		class LocalUids : UnitModelFactory
		{
			/// <summary>
			/// The uid counter lives in this instance field, starting at 6.
			/// </summary>
			int uid = 6;
			protected override int currentUid { get { return uid; } set { uid = value; } }
		}

		[Fact]
		public void UndoingAFreeCeoDeployGivesNoFundsBack()
		{
			PlayerStateModel player = new PlayerStateModel("p1", new PlayerStateVO { funds = 300, hqDeployedUnits = new List<string>(), stats = new MatchPlayerStatsVO(), objectiveStates = new List<ObjectiveStateVO>() }, null);
			UnitModel ceo = new UnitModel(new UnitVO { uid = 5, id = UnitClassId.DRAVAVIK_PREFIX + "1", hp_max = 10, deploy_cost = 200 });
			ceo.owner = player;
			player.units.Add(ceo);

			BaseCreateUnitPlayerCommand deploy = new BaseCreateUnitPlayerCommand { unitModelFactory = new LocalUids(), auraService = new AuraService() };
			deploy.commandResult = new CreateUnitCommandResult { unitCreated = ceo, affectedPlayerState = player };
			// Funds were 300 before the undo and are still 300, even though the CEO's deploy_cost
			// is 200.
			deploy.Undo(null);

			Assert.Equal(300, player.funds);
		}

		class OneEffect : IComponentEffectFactory
		{
			public IComponentEffectModel effect;
			public void UpdateCache() { }
			public IComponentEffectModel GetEffect(string effectId) { return effect; }
			public IComponentEffectModel GetEffectType(string effectType) { return effect; }
		}

		[Fact]
		public void ABurnTicksOnlyAtTheStartOfItsOwnersTurn()
		{
			MatchModel match = new MatchModel(new MatchVO { match_id = "m", state = "inprogress", match_type = "pve", players = new List<PlayerVO>(), match_settings = "{ 'funds_income': [ 0, 0 ] }" }, new MapVO { size = new Point2(2, 1) });
			PlayerStateModel first = new PlayerStateModel("first", new PlayerStateVO(), null);
			PlayerStateModel second = new PlayerStateModel("second", new PlayerStateVO(), null);
			match.state.playerStates.Add(first);
			match.state.playerStates.Add(second);
			UnitModel burning = new UnitModel(new UnitVO { uid = 1, id = "grunt_1", hp_max = 10 });
			second.units.Add(burning);
			DamageOverTimeComponentEffectModel burn = new DamageOverTimeComponentEffectModel();
			burn.Init(new DamageOverTimeComponentEffectVO { id = "burn", type = "dot", duration = 5, damage_burn = 2 });
			burn.AddNewEffect(burning, 3);
			StartNewTurnPlayerCommand startTurn = new StartNewTurnPlayerCommand { componentEffectFactory = new OneEffect { effect = burn },
				initializePlayerStateVisionSignal = new InitializePlayerStateVisionSignal(), auraService = new AuraService() };

			// The first player's turn starts: the second player's unit does not burn.
			match.state.currentTurn = 1;
			// With turn 1 on the first player, the burn on the second player's unit does nothing
			// and hp stays 10.
			startTurn.Execute(match);
			Assert.Equal(10, burning.hp);

			// Once the second player's turn starts, the burn deals its damage_burn of 2, so hp
			// goes from 10 to 8.
			match.state.playerStates.NextPlayerState(true);
			startTurn.Execute(match);
			Assert.Equal(8, burning.hp);
		}
	}
}
