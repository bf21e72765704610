using System;
using System.Collections.Generic;

namespace RalveZa
{
	/// <summary>
	/// Reads one component object of the "component-*" data into the ComponentVO subclass named by
	/// its "type" value, then fills that object from the same JSON. A type with no subclass of its
	/// own gives a plain ComponentVO, which ComponentFactory turns into an unclassified
	/// ComponentModel.
	/// </summary>
	public class ComponentConverter : TypeNamedConverter<ComponentVO>
	{
		/// <summary>
		/// Type ids are the ComponentType ids. "capture" is an action with no fields of its own
		/// (the action views test for it by type).
		/// </summary>
		private static readonly Dictionary<string, Type> voTypes = new Dictionary<string, Type>
		{
			{ ComponentType.ARMOR.id, typeof(ArmorComponentVO) },
			{ ComponentType.ATTACK.id, typeof(AttackComponentVO) },
			{ ComponentType.ATTACK_POWER.id, typeof(AttackPowerComponentVO) },
			{ ComponentType.CHASSIS.id, typeof(ChassisComponentVO) },
			{ ComponentType.HEALTH.id, typeof(HealthComponentVO) },
			{ ComponentType.LOAD.id, typeof(LoadComponentVO) },
			{ ComponentType.UNLOAD.id, typeof(UnloadComponentVO) },
			{ ComponentType.LOOT.id, typeof(LootComponentVO) },
			{ ComponentType.MOVEMENT.id, typeof(MovementComponentVO) },
			{ ComponentType.UNIT.id, typeof(UnitComponentVO) },
			{ ComponentType.DEPLOY.id, typeof(DeployComponentVO) },
			{ ComponentType.BUILDING.id, typeof(BuildingComponentVO) },
			{ ComponentType.AURA.id, typeof(AuraComponentVO) },
			{ ComponentType.AFFECT.id, typeof(AffectComponentVO) },
			{ ComponentType.FUNDS_GENERATOR.id, typeof(FundsGeneratorComponentVO) },
			{ "capture", typeof(ActionComponentVO) }
		};

		public ComponentConverter() : base(voTypes)
		{
		}
	}
}
