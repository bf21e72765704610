/*
 * Builds one shared effect model per ComponentEffectVO and serves these models by id or by type.
 * UpdateCache uses reflection over ComponentEffectAttribute once to map type strings to classes,
 * then rebuilds both caches from the data provider. GetEffect and GetEffectType only read those
 * caches, so UpdateCache must run before either is called.
 */
using System;
using System.Collections.Generic;
using strange.extensions.injector;
using strange.extensions.injector.api;

namespace RalveZa {
    public class ComponentEffectFactory : IComponentEffectFactory {
        private Dictionary<string, IComponentEffectModel> effectCache;
        private Dictionary<string, IComponentEffectModel> effectTypesCache;

        private static Dictionary<string, Type> effectTypes;

        [Inject(GameSceneInjection.INJECTION_BINDER)]
        public ICrossContextInjectionBinder injectionBinder {get;set;}

        [Inject]
        public IVersionedKeyedGameDataProvider<ComponentEffectVO> componentEffectData {get;set;}

        public void UpdateCache() {
            // The type map is static and is filled only on the first call; later calls, from any
            // instance, reuse it.
            if(effectTypes == null) {
                effectTypes = AttributeUtil.GetAttributeDictionary<ComponentEffectAttribute>();
            }
            
            // The caches are replaced before the null check, so a null data list leaves them empty
            // rather than stale.
            effectCache = new Dictionary<string, IComponentEffectModel>();
            effectTypesCache = new Dictionary<string, IComponentEffectModel>();
            List<ComponentEffectVO> effectData = componentEffectData.GetListData();
            if(effectData == null) {
                Logger.Error("componentEffectData returned null list data");
                return;
            }

            foreach (ComponentEffectVO cVO in effectData) {
                
                if(effectTypes.ContainsKey(cVO.type)) {
                    IComponentEffectModel model = (IComponentEffectModel) Activator.CreateInstance(effectTypes[cVO.type]);
                    
                    // Injection runs before Init, so the model's injected properties are already
                    // set when Init reads its data.
                    injectionBinder.injector.Inject(model);
                    
                    model.Init(cVO);
                    
                    effectCache[cVO.id] = model;
                    // Several effects can share a type, and the type cache keeps whichever comes
                    // last in the list. A repeated id likewise overwrites the earlier entry.
                    effectTypesCache[cVO.type] = effectCache[cVO.id];
                }
                else {
                    Logger.Error("Could not find effect of type '" + cVO.type + "'");
                }
            }
        }
        
        public IComponentEffectModel GetEffect(string effectId) {
            if(!effectCache.ContainsKey(effectId)) {
                Logger.Error("Could not find effect with ID '" + effectId + "'");
                return null;
            }
            return effectCache[effectId];
        }

        public IComponentEffectModel GetEffectType(string effectType) {
            if(!effectTypesCache.ContainsKey(effectType)) {
                Logger.Error("There is no effect of type '" + effectType + "'");
                return null;
            }
            return effectTypesCache[effectType];
        }
    }
}
