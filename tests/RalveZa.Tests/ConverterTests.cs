using System.Collections.Generic;
using Newtonsoft.Json;
using Xunit;

namespace RalveZa.Tests
{
	public class ConverterTests
	{
		[Fact]
		public void ComponentConverterReadsEachTypeIntoItsSubclass()
		{
			// Each "type" string picks a subclass, including the hyphenated "funds-generator". An
			// unknown type must still load, as the base class.
			string json = @"[
				{ ""id"": ""comp_attack"", ""type"": ""attack"", ""value"": 5, ""name"": ""Cannon"", ""attack_type"": ""anti_light"",
				  ""damage"": 4, ""range"": [1, 2], ""aoe"": [{ ""x"": 0, ""y"": 1 }], ""counterattack"": 0.5,
				  ""effect_components"": [{ ""effectId"": ""eff_slow"", ""target"": ""enemy"" }] },
				{ ""id"": ""comp_deploy"", ""type"": ""deploy"", ""deploy_range"": 2, ""build_unit_class_ids"": [""tank"", ""jeep""] },
				{ ""id"": ""comp_funds"", ""type"": ""funds-generator"", ""name"": ""Fundraiser"", ""funds"": 50 },
				{ ""id"": ""comp_aura"", ""type"": ""aura"", ""application"": ""active"", ""range"": [1] },
				{ ""id"": ""comp_odd"", ""type"": ""no-such-type"", ""value"": 3 }
			]";

			List<ComponentVO> components = JsonConvert.DeserializeObject<List<ComponentVO>>(json, new ComponentConverter());

			AttackComponentVO attack = Assert.IsType<AttackComponentVO>(components[0]);
			Assert.Equal("comp_attack", attack.id);
			Assert.Equal(5, attack.value);
			Assert.Equal("Cannon", attack.name);
			Assert.Equal(4, attack.damage);
			Assert.Equal(new List<int> { 1, 2 }, attack.range);
			Assert.Equal(1, attack.aoe[0].y);
			Assert.Equal(0.5f, attack.counterattack);
			Assert.Equal("eff_slow", attack.effect_components[0].effectId);
			Assert.Equal("enemy", attack.effect_components[0].target);

			DeployComponentVO deploy = Assert.IsType<DeployComponentVO>(components[1]);
			Assert.Equal(2, deploy.deploy_range);
			Assert.Equal(new List<string> { "tank", "jeep" }, deploy.build_unit_class_ids);

			FundsGeneratorComponentVO funds = Assert.IsType<FundsGeneratorComponentVO>(components[2]);
			Assert.Equal("Fundraiser", funds.name);
			Assert.Equal(50, funds.funds);

			AuraComponentVO aura = Assert.IsType<AuraComponentVO>(components[3]);
			Assert.Equal("active", aura.application);
			// The aura JSON has no effect_components at all, yet the list comes back empty rather
			// than null.
			Assert.Empty(aura.effect_components);

			// IsType checks the exact type, so this proves an unknown type gives the base
			// ComponentVO with its type and value kept, not some subclass.
			ComponentVO unknown = Assert.IsType<ComponentVO>(components[4]);
			Assert.Equal("no-such-type", unknown.type);
			Assert.Equal(3, unknown.value);
		}

		[Fact]
		public void ComponentEffectConverterReadsEachTypeIntoItsSubclass()
		{
			// "statusPolarity" is given as an enum name string. "block" has no subclass, so it
			// falls back to the base type and keeps duration -1.
			string json = @"[
				{ ""id"": ""eff_dot"", ""type"": ""dot"", ""duration"": 3, ""visual_id"": ""burn"", ""statusPolarity"": ""Negative"",
				  ""damage_initial"": 2, ""damage_burn"": 1 },
				{ ""id"": ""eff_slow"", ""type"": ""slow"", ""stack_type"": ""slow"", ""move_points"": -2 },
				{ ""id"": ""eff_attack"", ""type"": ""attack-damage"", ""percent"": 25 },
				{ ""id"": ""eff_block"", ""type"": ""block"", ""duration"": -1 }
			]";

			List<ComponentEffectVO> effects = JsonConvert.DeserializeObject<List<ComponentEffectVO>>(json, new ComponentEffectConverter());

			DamageOverTimeComponentEffectVO dot = Assert.IsType<DamageOverTimeComponentEffectVO>(effects[0]);
			Assert.Equal("eff_dot", dot.id);
			Assert.Equal(3, dot.duration);
			Assert.Equal("burn", dot.visual_id);
			Assert.Equal(StatusEffectPolarity.Negative, dot.statusPolarity);
			Assert.Equal(2, dot.damage_initial);
			Assert.Equal(1, dot.damage_burn);

			SlowComponentEffectVO slow = Assert.IsType<SlowComponentEffectVO>(effects[1]);
			Assert.Equal("slow", slow.stack_type);
			Assert.Equal(-2, slow.move_points);

			AttackDamageComponentEffectVO attack = Assert.IsType<AttackDamageComponentEffectVO>(effects[2]);
			Assert.Equal(25, attack.percent);

			ComponentEffectVO block = Assert.IsType<ComponentEffectVO>(effects[3]);
			Assert.Equal("block", block.type);
			Assert.Equal(-1, block.duration);
		}
	}
}
