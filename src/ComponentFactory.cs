/*
 * Turns a component id into a typed ComponentModel. Known ids are read from componentsData and
 * dispatched on the exact runtime class of the VO to the matching model constructor. Attack, aura
 * and affect models are also linked to shared effect models from componentEffectFactory, one for
 * each effect link, together with its target. Ids not found in the data are tried as dynamic
 * component names, but that path never returns a model.
 */
using System;
using strange.extensions.injector;

namespace RalveZa {
    /// <summary>
    /// A factory to produce specific models for Unit components.
    /// </summary>
    public class ComponentFactory : IComponentFactory {
        /// <summary>
        /// Prefix marking a dynamic component id; it is followed by a field name and an integer,
        /// separated by underscores.
        /// </summary>
        public const string DYNAMIC_COMPONENT_IDENTIFIER = "comp_dynamic_";

        [Inject]
        public IVersionedKeyedGameDataProvider<ComponentVO> componentsData {get;set;}

        [Inject]
        public IComponentEffectFactory componentEffectFactory { get; set; }

        public ComponentModel CreateComponent(string componentId) {
            // Both null and empty ids throw ArgumentNullException; any other unknown id is logged
            // and returns null instead.
            if (componentId == null || string.IsNullOrEmpty(componentId)) {
                throw new ArgumentNullException("componentId");
            }
            
            if(componentsData.ContainsKey(componentId)) {
                ComponentVO componentVO = componentsData.GetItemData(componentId) as ComponentVO;
                ComponentModel componentModel = null;
                
                // Matching uses GetType() equality rather than is, so a VO whose class derives
                // from one of these types falls through to the generic ComponentModel branch
                // below.
                if (componentVO.GetType() == typeof(ActionComponentVO)) {
                    componentModel = new ActionComponentModel(componentVO as ActionComponentVO);
                }
                else if (componentVO.GetType() == typeof(ArmorComponentVO)) {
                    componentModel = new ArmorComponentModel(componentVO as ArmorComponentVO);
                }
                else if (componentVO.GetType() == typeof(DeployComponentVO)) {
                    componentModel = new DeployComponentModel(componentVO as DeployComponentVO);
                }
                else if (componentVO.GetType() == typeof(BuildingComponentVO)) {
                    componentModel = new BuildingComponentModel(componentVO as BuildingComponentVO);
                }
                else if (componentVO.GetType() == typeof(AttackComponentVO)) {
                    AttackComponentVO aVO = ((AttackComponentVO) componentVO);
                    AttackComponentModel model = new AttackComponentModel(aVO);
                    
                    // Each effect comes from the effect factory's cache, so every component that
                    // links the same effect id shares one instance. GetEffect logs and returns
                    // null for an unknown id, and the link is then still added with a null effect.
                    foreach(ComponentEffectLinkVO link in aVO.effect_components) {
                        var effect = componentEffectFactory.GetEffect(link.effectId);
                        model.effectTargetData.Add(new AttackEffectTargetData(effect,  link.target));
                    }

                    componentModel = model;
                }
                else if (componentVO.GetType() == typeof(AuraComponentVO)) {
                    AuraComponentVO aVO = ((AuraComponentVO) componentVO);
                    AuraComponentModel model = new AuraComponentModel(aVO);
                    
                    foreach(ComponentEffectLinkVO link in aVO.effect_components) {
                        var effect = componentEffectFactory.GetEffect(link.effectId);
                        model.effectTargetData.Add(new AuraEffectTargetData(effect, link.target));
                    }

                    componentModel = model;
                }
                else if (componentVO.GetType() == typeof(AttackPowerComponentVO)) {
                    componentModel = new AttackPowerComponentModel(componentVO as AttackPowerComponentVO);
                }
                else if (componentVO.GetType() == typeof(ChassisComponentVO)) {
                    componentModel = new ChassisComponentModel(componentVO as ChassisComponentVO);
                }
                else if (componentVO.GetType() == typeof(HealthComponentVO)) {
                    componentModel = new HealthComponentModel(componentVO as HealthComponentVO);
                }
                else if (componentVO.GetType() == typeof(LoadComponentVO)) {
                    componentModel = new LoadComponentModel(componentVO as LoadComponentVO);
                }
                else if (componentVO.GetType() == typeof(UnloadComponentVO)) {
                    componentModel = new UnloadComponentModel(componentVO as UnloadComponentVO);
                }
                else if (componentVO.GetType() == typeof(LootComponentVO)) {
                    componentModel = new LootComponentModel(componentVO as LootComponentVO);
                }
                else if (componentVO.GetType() == typeof(MovementComponentVO)) {
                    componentModel = new MovementComponentModel(componentVO as MovementComponentVO);
                }
                else if (componentVO.GetType() == typeof(UnitComponentVO)) {
                    componentModel = new UnitComponentModel(componentVO as UnitComponentVO);
                }
                else if (componentVO.GetType() == typeof(FundsGeneratorComponentVO)) {
                    componentModel = new FundsGeneratorComponentModel(componentVO as FundsGeneratorComponentVO);
                }
                else if (componentVO.GetType() == typeof(AffectComponentVO)) {
                    AffectComponentVO aVO = ((AffectComponentVO) componentVO);
                    AffectComponentModel model = new AffectComponentModel(aVO);
                    
                    foreach(ComponentEffectLinkVO link in aVO.effect_components) {
                        var effect = componentEffectFactory.GetEffect(link.effectId);
                        model.effectTargetData.Add(new AffectEffectTargetData(effect,  link.target));
                    }

                    componentModel = model;
                }
                else {
                    // Any other VO class is still wrapped in a base ComponentModel and logged as
                    // an error, rather than rejected.
                    Logger.Error("Trying to make unclassified component type : " + componentId);
                    componentModel = new ComponentModel(componentVO);
                }
                
                return componentModel;
            }
            else {
                // Even when the id parses as a dynamic component, the built model is discarded and
                // null is returned with an error. As a result, every id missing from
                // componentsData ends in null.
                ComponentModel dynamicComponent = ConstructDynamicComponent(componentId);
                if(dynamicComponent != null) {
                    Logger.Error("Dynamic compoment generation is disabled, can not be used until Engineering turns it back on");
                    return null;
                }
                else {
                    Logger.Error("CreateComponent : could not find component for id : " + componentId + " and is not dynamic component");
                    return null;
                }
            }
        }

        /// <summary>
        /// Parses a dynamic id and, if ComponentFieldManager knows its field name, builds a
        /// DynamicFieldComponentModel for that field with the parsed value. A name without the
        /// prefix, or with an unknown field, returns null.
        /// </summary>
        public ComponentModel ConstructDynamicComponent(string componentName) {
            ComponentModel dynamicComponent = null;
            if(componentName.StartsWith(DYNAMIC_COMPONENT_IDENTIFIER)) {
                string sub = componentName.Remove(0, DYNAMIC_COMPONENT_IDENTIFIER.Length);
                // For example, comp_dynamic_foo_3 leaves foo_3, which splits into foo and 3,
                // giving field name foo and value 3. Empty parts are dropped, so foo__3 gives the
                // same result. A field name that itself contains an underscore is cut at it. A
                // missing second part throws IndexOutOfRangeException, and a non-numeric one
                // throws FormatException.
                string[] parameters = sub.Split(new char[] {'_'}, StringSplitOptions.RemoveEmptyEntries);
                string fieldName = parameters[0];
                int value = Convert.ToInt32(parameters[1]);
                
                if(ComponentFieldManager.ValidateFieldTypeExists(fieldName)) {
                    // The VO is built here rather than read from data, and its value is left at 0;
                    // the parsed number is passed separately to the model constructor.
                    ComponentVO componentVO = new ComponentVO();
                    componentVO.id = componentName;
                    componentVO.type = "dynamic_field";
                    componentVO.value = 0;
                    // The field is cast to ComponentFieldBase<int>, so any field of another type
                    // throws InvalidCastException here.
                    dynamicComponent = new DynamicFieldComponentModel(componentVO, (ComponentFieldBase<int>) ComponentFieldManager.StringToField(fieldName), value);
                }
            }
            return dynamicComponent;
        }
    }
}
