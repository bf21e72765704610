/*
 * Creates ComponentedUnitModel instances either from a unit id, resolved through unitData, or from
 * an already loaded ComponentedUnitVO. Either way the model receives the injected
 * attachmentFactory. A modelUid of -1 is the default when the caller gives none, and the model
 * receives the value unchanged.
 */
using strange.extensions.injector.api;

namespace RalveZa {

    public interface IComponentedUnitFactory {
        ComponentedUnitModel CreateComponentedUnit(string unitId, int modelUid = -1);
        ComponentedUnitModel CreateComponentedUnit(ComponentedUnitVO componentedUnitVO, int modelUid = -1);
    }

    public class ComponentedUnitFactory : IComponentedUnitFactory {
        
        [Inject(GameSceneInjection.INJECTION_BINDER)]
        public ICrossContextInjectionBinder injectionBinder {get;set;}

        [Inject]
        public IAttachmentFactory attachmentFactory {get;set;}
        
        [Inject]
        public IUnitDataProvider unitData {get;set;}
        
        public ComponentedUnitModel CreateComponentedUnit(string unitId, int modelUid = -1) {
            return new ComponentedUnitModel(unitData.GetItemData(unitId), modelUid, attachmentFactory);
        }
        
        public ComponentedUnitModel CreateComponentedUnit(ComponentedUnitVO componentedUnitVO, int modelUid = -1) {
            return new ComponentedUnitModel(componentedUnitVO, modelUid, attachmentFactory);
        }
    }
}
