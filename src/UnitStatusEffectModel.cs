/*
 * One status effect as carried by a unit: effect id, type, remaining turns, source unit uid, stack
 * type, and effect-specific extra data kept as a JSON string. One constructor rebuilds the entry
 * from a UnitStatusEffectVO, and ToVO writes the same six values back. The other constructor takes
 * the values AddNewEffect builds.
 */
using Newtonsoft.Json;

namespace RalveZa
{
	public class UnitStatusEffectModel
	{
        public UnitStatusEffectModel(UnitStatusEffectVO vo)
        {
            effectId = vo.effect_id;
            visualEffectType = vo.effect_type;
            remainingTurns = vo.remaining_turns;
            extraData = vo.extra_data;
            sourceUnitUID = vo.source_unit_uid;
            stackType = vo.stack_type;
        }

        public UnitStatusEffectModel(string effectId, string effectType, int duration, string serializedExtraData, int sourceUnitUID, string stackType)
        {
            this.effectId = effectId;
            this.visualEffectType = effectType;
            this.remainingTurns = duration;
            this.extraData = serializedExtraData;
            this.sourceUnitUID = sourceUnitUID;
            this.stackType = stackType;
        }

		public string visualEffectType { get; private set; }
        public string effectId { get; private set; }
		/// <summary>
		/// Has a public setter so UpdateEffect can count it down.
		/// </summary>
		public int remainingTurns { get; set; }
		/// <summary>
		/// JSON text produced by Json.NET, never a typed object.
		/// </summary>
		public string extraData { get; private set; }
		public int sourceUnitUID { get; private set; }
		public string stackType { get; private set; }

		public UnitStatusEffectVO ToVO()
		{
			return new UnitStatusEffectVO()
			{
                effect_id = effectId,
				effect_type = visualEffectType,
				remaining_turns = remainingTurns,
				extra_data = extraData,
				source_unit_uid = sourceUnitUID,
				stack_type = stackType,
			};
		}

		/// <summary>
		/// Deserializes on every call and returns a new object. Changes to that object are lost
		/// unless passed to UpdateExtraData, and the type must match what InitEffect stored.
		/// </summary>
		public TExtraData GetExtraData<TExtraData>()
		{
			TExtraData model = JsonConvert.DeserializeObject<TExtraData>(extraData);
			return model;
		}

		/// <summary>
		/// Replaces the stored JSON with the serialized form of data.
		/// </summary>
		public void UpdateExtraData(object data)
		{
			extraData = JsonConvert.SerializeObject(data);
		}

        public override string ToString()
        {
            // Leaves out remaining turns, stack type and extra data.
            return "[" + effectId + " : " + visualEffectType + " : " + sourceUnitUID + "]";
        }
	}
}
