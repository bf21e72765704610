/*
 * Fixed set of effect target types, each pairing a string id with an EffectTargetTypeValue. Every
 * instance registers itself in two static lookup tables as it is built, so GetById and GetByValue
 * map configuration strings and enum values back to the shared instances.
 */
using System.Collections.Generic;

namespace RalveZa
{
	public class EffectTargetType
    {
        /// <summary>
        /// Created by the first constructor call. These fields have no initializer, so they stay
        /// null until a constructor runs.
        /// </summary>
        private static Dictionary<string, EffectTargetType> idDict;
        private static Dictionary<EffectTargetTypeValue, EffectTargetType> valueDict;

        public static readonly EffectTargetType SELF = new EffectTargetType("self", EffectTargetTypeValue.Self);
        public static readonly EffectTargetType ALLY = new EffectTargetType("ally", EffectTargetTypeValue.Ally);
		public static readonly EffectTargetType ENEMY = new EffectTargetType("enemy", EffectTargetTypeValue.Enemy);
		public static readonly EffectTargetType ALLIED = new EffectTargetType("allied", EffectTargetTypeValue.Allied);
		public static readonly EffectTargetType ALL = new EffectTargetType("all", EffectTargetTypeValue.All);

        private string _id;
        /// <summary>
        /// Setting id registers the instance under that id. Dictionary.Add throws on a duplicate
        /// key, and assigning a new id leaves the old one registered.
        /// </summary>
        public string id { get { return _id; } set { _id = value; idDict.Add(value, this); } }

        private EffectTargetTypeValue _value;
        public EffectTargetTypeValue value { get { return _value; } set { _value = value; valueDict.Add(value, this); } }

        public EffectTargetType(string id, EffectTargetTypeValue value)
        {
            if (idDict == null)
            {
                idDict = new Dictionary<string, EffectTargetType>();
            }
            if (valueDict == null)
            {
                valueDict = new Dictionary<EffectTargetTypeValue, EffectTargetType>();
            }
            this.id = id;
            this.value = value;
        }

        /// <summary>
        /// Returns null for an unknown id. A null id is logged and returns early, because
        /// TryGetValue throws on a null key.
        /// </summary>
        public static EffectTargetType GetById(string id)
        {
            EffectTargetType result = null;
            if (id == null)
            {
                Logger.Error("Affect Target ID is null");
                return result;
            }
            idDict.TryGetValue(id, out result);
            return result;
        }

        /// <summary>
        /// Returns null when no instance was built with this value.
        /// </summary>
        public static EffectTargetType GetByValue(EffectTargetTypeValue value)
        {
            EffectTargetType result = null;
            valueDict.TryGetValue(value, out result);
            return result;
        }
	}
}
