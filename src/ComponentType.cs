using System.Collections.Generic;

/// <summary>
/// List of component types that exist, this is a container class for these constants to aid compile error checking and such
/// </summary>
namespace RalveZa {
    /// <summary>
    /// Registers each instance by both id and enum value, so either one can be used for lookup.
    /// </summary>
    public class ComponentType {
        private string _id;
        private ComponentTypeValue _value;

        /// <summary>
        /// Created lazily by the constructor because the static instances below are built during
        /// static initialization.
        /// </summary>
        private static Dictionary<string, ComponentType> idDict;
		private static Dictionary<ComponentTypeValue, ComponentType> valueDict;

		/// <summary>
		/// Creates a new component types that can be used in the grand game where the string id will both be visual and functional
		/// </summary>
		/// <param name="id">The name to be used either visually or functionally, as each component type needs function implementation</param>
		/// <param name="value">A unique enum value associated with the id, helps identify hardcoded types</param>
		public ComponentType(string id, ComponentTypeValue value) {
			if (idDict == null) {
				idDict = new Dictionary<string, ComponentType> ();
			}

			if (valueDict == null) {
				valueDict = new Dictionary<ComponentTypeValue, ComponentType> ();
			}

			this.id = id;
			this.value = value;
		}


		public static ComponentType ARMOR = new ComponentType("armor", ComponentTypeValue.ARMOR);
        public static ComponentType ATTACK = new ComponentType("attack", ComponentTypeValue.ATTACK);
        public static ComponentType ATTACK_POWER = new ComponentType("attack_power", ComponentTypeValue.ATTACK_POWER);
        public static ComponentType CHASSIS = new ComponentType("chassis", ComponentTypeValue.CHASSIS);
        public static ComponentType HEALTH = new ComponentType("health", ComponentTypeValue.HEALTH);
        public static ComponentType LOAD = new ComponentType("load", ComponentTypeValue.LOAD);
        public static ComponentType UNLOAD = new ComponentType("unload", ComponentTypeValue.UNLOAD);
        public static ComponentType LOOT = new ComponentType("loot", ComponentTypeValue.LOOT);
        public static ComponentType MOVEMENT = new ComponentType("movement", ComponentTypeValue.MOVEMENT);
        public static ComponentType UNIT = new ComponentType("unit", ComponentTypeValue.UNIT);
        public static ComponentType DEPLOY = new ComponentType("deploy", ComponentTypeValue.DEPLOY);
		public static ComponentType BUILDING = new ComponentType("building", ComponentTypeValue.BUILDING);
		public static ComponentType AURA = new ComponentType("aura", ComponentTypeValue.AURA);
		public static ComponentType AFFECT = new ComponentType("affect", ComponentTypeValue.AFFECT);
        /// <summary>
        /// The id uses a hyphen, unlike the other ids, so data must spell it exactly this way.
        /// </summary>
        public static ComponentType FUNDS_GENERATOR = new ComponentType("funds-generator", ComponentTypeValue.FUNDS_GENERATOR);
     

        public string id {

            get { return _id; }
            set {
                _id = value;
                // A duplicate id is logged and the first registration is kept.
                if (idDict.ContainsKey(value)) {
                    Logger.Error(value + " ID already exists");
                        return;

                }
                idDict.Add(value, this);

            }
        }

		public ComponentTypeValue value {
			get { return _value; }
			set {
				_value = value;
				// Unlike ids, a duplicate enum value throws here because Dictionary.Add is used.
				valueDict.Add (value, this);

			}
		}

        /// <summary>
        /// Returns null for null or unknown ids; callers must check for that.
        /// </summary>
        public static ComponentType GetById(string id) {

            ComponentType type = null;
			if(id == null) {
				Logger.Error("Component ID is null");
				return null;
			}
            idDict.TryGetValue(id, out type);

            return type;
        }

		/// <summary>
		/// Returns null when no type was registered with that value.
		/// </summary>
		public static ComponentType GetByValue(ComponentTypeValue value) {
			ComponentType type = null;
			valueDict.TryGetValue(value, out type);

			return type;
		}
    }
}
