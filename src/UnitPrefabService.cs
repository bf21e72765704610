/*
 * Keeps one inactive template GameObject per unit visual id, loaded from asset bundles, and clones
 * it into live unit instances on request. Loading starts once the bundle service reports ready and
 * restarts on every manifest reload, which destroys the cached templates and reloads the "empty"
 * fallback template. LoadUnitPrefabCoroutine must finish for an id before CreateUnitInstance is
 * called with it; a failed load is replaced by a clone of the fallback. CreateUnitInstance sets up
 * materials, animators and freeze components on each instance not yet flagged as initialized.
 */
using UnityEngine;
using System;
using System.Text;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Beebyte.Obfuscator;

namespace RalveZa 
{
    [SkipRename]
    public class UnitPrefabService : MonoBehaviour, IUnitPrefabService
    {
        public const string UNIT_SHADER_NAME = "SuperDravavik/Dravavik_Units";
                
        private GameObject unitEmptyPrefab;
        /// <summary>
        /// Maps each visual id to its inactive template; a null value means a load for that id is
        /// still in progress.
        /// </summary>
        private Dictionary<string, GameObject> unitPrefabs;

        [Inject]
        public IBundleService bundleService { get; set; }
        [Inject]
        public IShaderLibraryService shaderLibService { get; set; }
        [Inject]
        public BundleServiceReadySignal bundleServiceReadySignal { get; set; }
        [Inject]
        public BundleManifestReloadedSignal bundleManifestReloadedSignal { get; set; }


        [PostConstruct]
        public void PostConstruct()
        {

            unitPrefabs = new Dictionary<string, GameObject>();

            // Loads now if the bundle service is already ready, otherwise waits for its ready
            // signal; the reload listener is added in both cases.
            if(bundleService.isReady)
            {
                OnBundleManifestLoaded();
            }
            else
            {
                bundleServiceReadySignal.AddListener(OnBundleManifestLoaded);
            }


            bundleManifestReloadedSignal.AddListener(OnBundleManifestLoaded);
        }

        private void OnBundleManifestLoaded(){
            Logger.Debug("UnitPrefabService.OnBundleManifestLoaded");
        
            //if there's alredy an empty prefab. Destroy it.
            if (unitEmptyPrefab != null) {
                // ClearUnits does not destroy the fallback template, so it is removed here before
                // LoadDefaultAssets makes a new one.
                DestroyImmediate(unitEmptyPrefab);
            }

            ClearUnits();
            LoadDefaultAssets();
        }

        private void LoadDefaultAssets()
        {
            bundleService.LoadBundle<UnitPrefabBundle>("empty", (name, bundle) => {
                //we make an actual instance instead of adding the bundle prefab. this ensures we can destroy the bundle while game objects are loaded
                unitEmptyPrefab = Instantiate(bundle.prefab, Vector3.one * 9000.0f, Quaternion.identity) as GameObject;
                unitEmptyPrefab.name = name;
                unitEmptyPrefab.SetActive(false);
                unitEmptyPrefab.transform.parent = this.gameObject.transform;
                unitEmptyPrefab.transform.localPosition = Vector3.zero;
                
                // Stored under the bundle prefab's own name, so the fallback can also be looked up
                // like any other template.
                unitPrefabs.Add(bundle.prefab.name, unitEmptyPrefab);
            });
        }
        
        public IEnumerator LoadUnitPrefabCoroutine(string unitVisualId)
        {
            // Another caller has already started this id, so this one waits until its template
            // replaces the null placeholder.
            if (unitPrefabs.ContainsKey (unitVisualId)) {
                while(unitPrefabs[unitVisualId] == null)
                {
                  yield return null;
                }
                yield break;
            }

            // The null placeholder claims the id, so concurrent calls wait instead of loading the
            // bundle twice.
            unitPrefabs.Add(unitVisualId, null);

            GameObject unitGO = null;
            string failedName = null;
            bundleService.LoadBundle<UnitPrefabBundle>(unitVisualId, (name, bundle) => {
                unitGO = Instantiate(bundle.prefab, Vector3.one * 9000.0f, Quaternion.identity) as GameObject;
                unitGO.name = name;
            }, (name)=>{
                // If the fallback template is not loaded yet, the failed name is recorded and the
                // loop below builds the fallback clone once the fallback appears.
                if (unitEmptyPrefab == null) {
                    failedName = name;
                    return;
                }
                unitGO = Instantiate(unitEmptyPrefab, Vector3.one * 9000.0f, Quaternion.identity) as GameObject;
                // A failed id such as "tank" yields a template named "tank_FailedToLoad".
                unitGO.name = name + "_FailedToLoad";
              
            });

            while(unitGO == null)
            {
                if (failedName != null && unitEmptyPrefab != null)
                {
                    unitGO = Instantiate(unitEmptyPrefab, Vector3.one * 9000.0f, Quaternion.identity) as GameObject;
                    unitGO.name = failedName + "_FailedToLoad";
                    break;
                }
                yield return null;
            }

            // Templates stay inactive under this service; instances are activated in
            // CreateUnitInstance.
            unitGO.SetActive(false);
            unitGO.transform.parent = this.gameObject.transform;
            unitGO.transform.localPosition = Vector3.zero;
                
            unitPrefabs[unitVisualId] = unitGO;
        }
        
        public GameObject CreateUnitInstance(string unitVisualId, Transform parentTo)
        {
            // The dictionary indexer throws for an id that was never requested, and the value is
            // still null while its load is running.
            GameObject unitTemplate = unitPrefabs[unitVisualId];
            GameObject unitPrefabInstance = Instantiate(unitTemplate) as GameObject;
            unitPrefabInstance.name = unitVisualId + " (Instance)";
            unitPrefabInstance.transform.parent = parentTo;
            // Copies the template's local pose, which is a local position of zero as set when the
            // template was stored.
            unitPrefabInstance.transform.localPosition = unitTemplate.transform.localPosition;
            unitPrefabInstance.transform.localRotation = unitTemplate.transform.localRotation;
            unitPrefabInstance.transform.localScale = unitTemplate.transform.localScale;
            unitPrefabInstance.SetActive(true);
            
            var settings = unitPrefabInstance.GetComponent<UnitPrefabSettings>();
            // Visuals are set up only on objects whose settings are not flagged as initialized;
            // ids starting with "dravavik" get no freeze components.
            if(!settings.isInitialized)
            {
                //the visuals need to be setup
                bool isDravavik = unitVisualId.StartsWith("dravavik");
                SetupUnitVisuals(settings, isDravavik);
            }
            return unitPrefabInstance;
        }

        public bool IsUnitPrefabLoaded(string unitVisualId)
        {
            // Also true while a load is in progress, because the placeholder entry is added when
            // loading starts.
            return unitPrefabs.ContainsKey (unitVisualId);
        }


        public void DestroyUnit(GameObject unit) {
            DestroyImmediate(unit);
        }

        /// <summary>
        /// Deletes the unit assets (prefabs)
        /// </summary>
        public void ClearUnits() {
            // Skips the fallback template, which OnBundleManifestLoaded destroys separately, then
            // empties the whole map, including the fallback's entry.
            var unitPrefabsValues = unitPrefabs.Values;
            foreach (var unitPrefab in unitPrefabsValues) {
                if (unitPrefab == unitEmptyPrefab) {
                    continue;
                }
                DestroyImmediate(unitPrefab);
            }
            unitPrefabs.Clear();
        }

        private void SetupUnitVisuals(UnitPrefabSettings settings, bool isDravavik)
        {
           
             MaterialUtil.MakeMaterialsUniqueInObject(settings.gameObject);
             var materialSettings = settings.gameObject.GetComponent<BundledPrefabMaterialSettings>();
             materialSettings.ApplyMaterialSettings(shaderLibService);
                           
            foreach(var visualPart in settings.visualSettings.visualParts) 
            {
                //save the material for later use (setting from lowend for example)
                visualPart.material = visualPart.transform.transform.renderer.sharedMaterial;
                               
                //animator setup. Manage the bump animation
                visualPart.animator = visualPart.transform.gameObject.AddComponent<Animator>();

                //Dravavik don't use idle animation so no need for freezing
                if(!isDravavik)
                {
                    // Added disabled and linked to the parent's Animator; SetSimpleGraphics
                    // enables it while simple graphics are on.
                    var freeze = visualPart.transform.gameObject.AddComponent<UnitFreezeWhenIdle>();
                    freeze.unitAnimator = visualPart.transform.parent.GetComponent<Animator>();
                    freeze.enabled = false;
                }
            }

            //Save all the shared materials and not change them inside the game
            settings.visualSettings.sharedMaterials = settings.visualSettings.visualParts.Select(p => p.material).Distinct().ToArray();
            
            //necessary when using the cache
            settings.isInitialized = true;
        }             
        
        public override string ToString() {
            StringBuilder s = new StringBuilder();
            // With two templates, the output reads "Loaded Unit Bundles (2): " followed by one " -
            // id" line per key.
            s.AppendFormat("Loaded Unit Bundles ({0}): \n - {1}\n", unitPrefabs.Count, string.Join("\n - ", unitPrefabs.Keys.ToArray()));
            return s.ToString();
        }

    } //class
} //namespace
