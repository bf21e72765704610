namespace RalveZa {

	/// <summary>
	/// List of component fields that exist. If a field is added or changed then it needs to be added here, used to detect XML errors before runtime
	/// </summary>
	//Please understand that every field should be accompanied by a Data type.
    public class ComponentField {
		/// <summary>
		/// Instances are never needed; the static fields exist so that constructing each one
		/// registers its name.
		/// </summary>
		public ComponentField() { }

		/// <summary>
		/// Id (mostly for an error holder)
		/// </summary>
		public static readonly ComponentFieldBase<string> ID = new ComponentFieldBase<string> ("id");
		/// <summary>
		/// Type of component (mostly for an error holder)
		/// </summary>
		public static readonly ComponentFieldBase<string> TYPE = new ComponentFieldBase<string> ("type");
		/// <summary>
		/// Value addition of component, (mostly for an error holder)
		/// </summary>
		public static readonly ComponentFieldBase<int> VALUE = new ComponentFieldBase<int> ("value");
		/// <summary>
		/// Name (mostly for an error holder)
		/// </summary>
		public static readonly ComponentFieldBase<string> NAME = new ComponentFieldBase<string> ("name");
		/// <summary>
		/// Amount of damage the component can resist
		/// </summary>
		public static readonly ComponentFieldBase<int> ARMOR = new ComponentFieldBase<int> ("armor");
		/// <summary>
		/// Amount of damage the component can deal
		/// </summary>
		public static readonly ComponentFieldBase<int> DAMAGE = new ComponentFieldBase<int> ("damage");
		/// <summary>
		/// Attack type of the component, this is whether it's a counter or can resist against certain types
		/// </summary>
		public static readonly ComponentFieldBase<string> ATTACK_TYPE = new ComponentFieldBase<string> ("attack_type");
		/// <summary>
		/// How much attack force the component can resist
		/// </summary>
		public static readonly ComponentFieldBase<int> ATTACK_POWER = new ComponentFieldBase<int> ("attack_power");
		/// <summary>
		/// If the unit with this component can both move and act
		/// </summary>
		public static readonly ComponentFieldBase<bool> CAN_MOVE_AND_ACT = new ComponentFieldBase<bool> ("can_move_and_act");
		/// <summary>
		/// Type of chassis
		/// </summary>
		public static readonly ComponentFieldBase<string> CHASSIS_TYPE = new ComponentFieldBase<string> ("chassis_type");
		/// <summary>
		/// Value max of the chassis (mostly for an error holder)
		/// </summary>
		public static readonly ComponentFieldBase<int> VALUE_MAX = new ComponentFieldBase<int> ("value_max");
		/// <summary>
		/// Health of the unit
		/// </summary>
		public static readonly ComponentFieldBase<int> HEALTH = new ComponentFieldBase<int> ("health");
		/// <summary>
		/// The maximum amount of units the unit can transport
		/// </summary>
		public static readonly ComponentFieldBase<int> TRANSPORT_MAX = new ComponentFieldBase<int> ("transport_max");
		/// <summary>
		/// Movement type as a string read from component data.
		/// </summary>
		public static readonly ComponentFieldBase<string> MOVEMENT_TYPE = new ComponentFieldBase<string> ("movement_type");
		/// <summary>
		/// How many movement points the unit has
		/// </summary>
		public static readonly ComponentFieldBase<int> MOVEMENT_POINTS = new ComponentFieldBase<int> ("movement_points");

    }
}
