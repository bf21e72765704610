using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RalveZa
{
	/// <summary>
	/// Reads one effect object of the "effect-*" data into the ComponentEffectVO subclass named by
	/// its "type" value, then fills that object from the same JSON. Types whose model reads only the
	/// base fields ("block") and unknown types give a plain ComponentEffectVO.
	/// </summary>
	public class ComponentEffectConverter : JsonConverter
	{
		/// <summary>
		/// Type ids are those given in [ComponentEffect] on the effect models; each subclass is the
		/// VO that model's Init casts to.
		/// </summary>
		private static readonly Dictionary<string, Type> voTypes = new Dictionary<string, Type>
		{
			{ "armor", typeof(ArmorComponentEffectVO) },
			{ "attack-damage", typeof(AttackDamageComponentEffectVO) },
			{ "charge", typeof(ChargeComponentEffectVO) },
			{ "dot", typeof(DamageOverTimeComponentEffectVO) },
			{ "displacement", typeof(DisplacementComponentEffectVO) },
			{ "frenzy", typeof(FrenzyComponentEffectVO) },
			{ "slow", typeof(SlowComponentEffectVO) },
			{ "stun", typeof(StunComponentEffectVO) }
		};

		/// <summary>
		/// Only the base type is converted, so the subclass this converter creates is filled by
		/// the serializer's normal rules.
		/// </summary>
		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(ComponentEffectVO);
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
			ComponentEffectVO effectVO = CreateEffectVO((string)json["type"]);
			using (JsonReader objectReader = json.CreateReader())
			{
				serializer.Populate(objectReader, effectVO);
			}
			return effectVO;
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			throw new NotSupportedException("ComponentEffectConverter only reads effect data");
		}

		private static ComponentEffectVO CreateEffectVO(string type)
		{
			Type voType;
			if (type != null && voTypes.TryGetValue(type, out voType))
			{
				return (ComponentEffectVO)Activator.CreateInstance(voType);
			}
			return new ComponentEffectVO();
		}
	}
}
