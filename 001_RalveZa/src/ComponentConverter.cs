using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RalveZa
{
	/// <summary>
	/// Reads one component object of the "component-*" data into the ComponentVO subclass named by
	/// its "type" value, then fills that object from the same JSON. A type with no subclass of its
	/// own gives a plain ComponentVO, which ComponentFactory turns into an unclassified
	/// ComponentModel.
	/// </summary>
	public class ComponentConverter : JsonConverter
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

		/// <summary>
		/// Only the base type is converted, so the subclass this converter creates is filled by
		/// the serializer's normal rules.
		/// </summary>
		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(ComponentVO);
		}

		public override bool CanWrite
		{
			get { return false; }
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.TokenType == JsonToken.Null)
			{
				return null;
			}

			JObject json = JObject.Load(reader);
			ComponentVO componentVO = CreateComponentVO((string)json["type"]);
			using (JsonReader objectReader = json.CreateReader())
			{
				serializer.Populate(objectReader, componentVO);
			}
			return componentVO;
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			throw new NotSupportedException("ComponentConverter only reads component data");
		}

		private static ComponentVO CreateComponentVO(string type)
		{
			Type voType;
			if (type != null && voTypes.TryGetValue(type, out voType))
			{
				return (ComponentVO)Activator.CreateInstance(voType);
			}
			return new ComponentVO();
		}
	}
}
