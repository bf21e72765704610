using System;
using System.Collections.Generic;
using System.Linq;

namespace RalveZa {
	/// <summary>
	/// Base component for inheritance, used for creating aspects of units, whether that be mobility, defense, attack, loot, etc.
	/// Crowsky 3000 Template
	/// </summary>
    public class ComponentModel {
		/// <summary>
		/// Used to store unit its attached to, used for adding unit modifiers that should be added upon creation and deleted upon death or destruction 
		/// (e.g adding influence range, loct percentage)
		/// </summary>
        public UnitModel associatedUnit;

		/// <summary>
		/// Dictionary containing all the fields of a created component for easy referencing and changing. Will probably be unique for each component. Is a stand in for
		/// the varibles that will exist on the type of component you make.
		/// </summary>
        public ComponentFieldContainer fields;

		/// <summary>
		/// Occasionally you will want certain fields in a component to be able to be tracked between scenarios. State fields are fields that you can differenciate
		/// that will NOT be compared during aggregation. making something a state field means that that field is unique and will not be carried over via aggregation to 
		/// other components that may have the same name. Also makes it easier to access those fields with getter functions.
		/// </summary>
		public ComponentStateFieldContainer stateFields;



		/// <summary>
		/// Id of the component
		/// </summary>
		public string id;
		/// <summary>
		/// Type of component
		/// </summary>
		public string type;
		/// <summary>
		/// Additive value of a unit's price
		/// </summary>
		public int value;

		/// <summary>
		/// The parameterless constructor leaves fields and stateFields null, so field access on
		/// such an instance throws.
		/// </summary>
		public ComponentModel() {}


		/// <summary>
		/// ID, TYPE and VALUE are always present for components built from a VO, so GetFieldValue
		/// on them does not throw.
		/// </summary>
		public ComponentModel(ComponentVO vo) {
			this.fields = new ComponentFieldContainer();
			this.stateFields = new ComponentStateFieldContainer();
			fields.AddField(ComponentField.ID, vo.id);
			fields.AddField(ComponentField.TYPE, vo.type);
			fields.AddField(ComponentField.VALUE, vo.value);

			this.id = vo.id;
			this.type = vo.type;
			this.value = vo.value;
		}


		/// <summary>
		/// Members the fields into a single string for easy debugging.
		/// </summary>
		public override string ToString() {
			return string.Format("[ComponentModel: id={0}, type={1}, value={2}, fields=[{3}]]"
													, id, type, value, fields.ToString());
		}

		public virtual Dictionary<string, string> VisualFields() {
			return new Dictionary<string, string> ();
		}

		public virtual Dictionary<string, int> NumericalVisualFields() {
			return new Dictionary<string, int> ();
		}

		public virtual Dictionary<string, string> VisualDescriptors() {
			return new Dictionary<string, string> ();
		}

		public List<IComponentFieldBase> GetAllFields() {
			return this.fields.GetAllFields ();
		}

		/// <summary>
		/// Throws if the field was never added to this component.
		/// </summary>
		public T GetFieldValue<T>(ComponentFieldBase<T> field) {
			return this.fields.GetField<T>(field);
		}

		public T GetStateFieldValue<T>(ComponentStateFieldBase<T> field) {
			return this.stateFields.GetField<T>(field);
		}

		public void SetStateFieldValue<T>(ComponentStateFieldBase<T> field, T value) {
			this.stateFields.SetFieldValue<T>(field, value);
		}

		/// <summary>
		/// Parses through all the fields in the component and grabs any state field that belongs to each field and associates it in the component
		/// </summary>
		public void AddStateFields() {
			
			List<IComponentFieldBase> allFields = this.GetAllFields ();
			foreach (var field in allFields) {
				// Each state field can be added only once because
				// ComponentStateFieldContainer.AddField uses Dictionary.Add.
				field.AddStateFields (this.stateFields);
			}
		}

		public bool ContainsFieldKey(IComponentFieldBase field) {
			return this.fields.ContainsKey (field);
		}

		/// <summary>
		/// Are component states stored in save data, this serializes the state fields to be stored
		/// </summary>
		/// <returns>A list of component states that can be serialized to save data</returns>
		public List<ComponentState> GetComponentStateVOs(string componentIdentifier) {
			return this.stateFields.GetComponentStateVOs (componentIdentifier);
		}

		/// <summary>
		/// When first created, components store all their state fields to a container, this retreives those values or overwrites them at times.
		/// For example, if a unit is moved from spot A to spot B, the cooldown value that is stored at spot A is copied to the B unit and this function is called
		/// to overwrite the value stored upon creation, which will store the same amount that spot A was storing, thus making a unit able to freely move without losing cooldown
		/// </summary>
		/// <param name="stateData">State data.</param>
		public void GrabStateFieldValue(ComponentState stateData) {
			// An unknown field name gives a null field, and the dictionary write below then
			// throws.
			string stringKey = stateData.field;
			var field = ComponentFieldStateManager.StringToField (stringKey);

			var value = stateData.value; //This should already be properly serialized 

			// Overwrites the default created when the state field was added, or adds the entry if
			// it is missing.
			this.stateFields.SetFieldValue (field, value);
		}

		/// <summary>
		/// Returns 0 for component types other than armor, health and attack.
		/// </summary>
		public int GetUpgradePrimaryValue() {
			var primaryValue = 0;

			var stringValue = this.GetFieldValue (ComponentField.TYPE);
			// An unknown type string gives null here, and reading ename.value then throws.
			ComponentType ename = ComponentType.GetById (stringValue);

			switch (ename.value) {
			case ComponentTypeValue.ARMOR:
				primaryValue = this.GetFieldValue (ComponentField.ARMOR);
				break;
			case ComponentTypeValue.HEALTH:
				primaryValue = this.GetFieldValue (ComponentField.HEALTH);
				break;
			case ComponentTypeValue.ATTACK:
				primaryValue = this.GetAttackPrimaryUpgradeValue ();
				break;
			}
            

			return primaryValue;
		}

		private int GetAttackPrimaryUpgradeValue() {
			// Assumes that components typed "attack" are AttackComponentModel instances, otherwise
			// model is null.
			AttackComponentModel model = this as AttackComponentModel;
			return model.damage;
            
		}
        public string iconName {
            get {

                // Specific component IDs take priority over the generic icon chosen by type.
                switch (this.id) {
                    case "comp_affect_charge_basic":
                        return "dravavik_ability_charge";
                    case "comp_attack_unit_dravavik_dotlauncher_0":
                        return "dravavik_ability_dotlauncher";
                    case "comp_funds_generator_standard":
                        return "dravavik_ability_fundraiser";
                    case "comp_dravavik_attack_knockback":
                        return "dravavik_ability_knockback";
                    case "comp_unload_dravavik_longdeploy":
                        return "dravavik_ability_longdeploy";
                    case "comp_dravavik_attack_revenge":
                        return "dravavik_ability_revenge";
                    case "comp_dravavik_attack_turtle":
                        return "dravavik_ability_turtle";
                }

                switch (this.type) {
                    case "attack":
                        var atkComp = this as AttackComponentModel;

                        // The first recognized effect wins; targets with other effects are
                        // skipped, so the icon then falls back to the attack type.
                        foreach(AttackEffectTargetData target in atkComp.effectTargetData) {
                            IComponentEffectModel effectModel = target.effect;
                            if (effectModel is DamageOverTimeComponentEffectModel)
                                return "icon_dot";
                            else if (effectModel is SlowComponentEffectModel)
                                return "icon_slow";
                            else if (effectModel is StunComponentEffectModel)
                                return "icon_stun";
                            else {
                                continue;
                            }
                        }

                        switch (atkComp.attack_type) {
                            case "anti_light":
                                return "icon_attack_light";
                            case "anti_medium":
                                return "icon_attack_medium";
                            case "anti_heavy":
                                return "icon_attack_heavy";
                            case "all_round":
                                return "icon_attack_allround";
                            default:
                                return "icon_attack";
                        }
                    case "affect":
                        var affectComp = this as AffectComponentModel;
                        // Depends on the affect name matching the lower-case suffix of an icon
                        // name.
                        return "dravavik_ability_" + affectComp.name.ToLower();
                    case "loot":
                        return "icon_pickup_loot";
                    case "loader":
                    case "load":
                        return "icon_load";
                    case "capture":
                        return "icon_capture";
                    case "stun":
                        return "icon_stun";
                    case "slow":
                        return "icon_slow";
                    default:
                        // An empty string means the component has no icon.
                        return string.Empty;

                }


            }
        }
    }
}
