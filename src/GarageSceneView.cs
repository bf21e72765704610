/*
 * Controls the garage 3D scene: camera shots for the HQ and upgrades modes, showing and hiding the
 * scene behind a screen blur, and loading the displayed unit model. SetCurrentDravavik starts a
 * coroutine that replaces the model instance. That coroutine waits for the prefab to load, then
 * instantiates it under the locator and sets up its animators, shadows and player colour. The HQ
 * intro shot is used until the camera animation reports its end. At that point the camera blends
 * to the HQ shot, unless upgrades mode has been entered. OnEnable restarts a load that
 * deactivation interrupted and applies material settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace RalveZa
{
    public class GarageSceneView : View
    {
        public Camera garageCamera;
        public CameraShotsManager cameraShotsManager;
        public AnimationDetectable cameraHqAnimDetectable;

        public CameraShot cameraHqIntroShot;
        public CameraShot cameraHqShot;
        public CameraShot cameraInteractiveShot;

        public AnimationCurve cameraBlendCurve;
        [Range(0, 2)] public float cameraShotBlendSpeed = 0.25f;

        public ParticleSystem upgradeEffectsParticles;
        [Space(10)]
        public GarageSceneTurntableView turnTableView;
        public Transform dravavikModelLocator;
        public ParticleSystem equipSparksParticleSystem;
        public RuntimeAnimatorController dravavikPartAnimController;
        
        [Inject] public IUnitPrefabService unitPrefabService { get; set; }
        [Inject] public IShaderLibraryService shaderLib { get; set; }
        [Inject] public IPlayerColorService playerColorService { get; set; }
        [Inject] public IScreenBlurService screenBlurService { get; set; }

        public ComponentedUnitModel currentDravavikUnit { get; private set; }
        public GameObject currentDravavikInstance { get; private set; }
        public UnitPrefabSettings currentDravavikPrefabSettings { get; private set; }

        public bool introCompleted { get; private set; }
        
        public IScreenBlurLayer blurLayer { get; private set; }

        public bool isVisible { get; private set; }
        
        bool shadersInitialized;
        Coroutine setCurrentDravavikCoroutineInstance;

        bool targetVisibility;
        GarageDravavikVisualsView dravavikVisualsView;
        bool inUpgradesMode;

        protected override void Awake()
        {
            base.Awake();

            cameraHqAnimDetectable.animationEndedSignal.AddListener(OnIntroAnimComplete);
            // A single visuals view lives on the locator and is pointed at each new model in turn,
            // so every loaded model resumes its animation after the scene is shown again.
            dravavikVisualsView = dravavikModelLocator.gameObject.AddComponent<GarageDravavikVisualsView>();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        private void OnEnable()
        {
            isVisible = true;

            // Deactivation ends a load that is still running, so it is started again here.
            if (setCurrentDravavikCoroutineInstance != null)
            {
                // The restarted load uses currentDravavikUnit, which the interrupted coroutine had
                // already set.
                setCurrentDravavikCoroutineInstance = StartCoroutine(SetCurrentDravavikCoroutine(currentDravavikUnit));
            }

            if (!shadersInitialized)
            {
                var materialSettings = GetComponent<BundledPrefabMaterialSettings>();
                if (materialSettings != null)
                {
                    materialSettings.ApplyMaterialSettings(shaderLib);
                }

                // With the debug settings menu on, the flag stays false, so material settings are
                // reapplied on every enable.
                if (GameProperties.debugSettingsMenu != true)
                {
                    shadersInitialized = true;
                }
            }
        }

        private void OnDisable()
        {
            isVisible = false;
        }

        /// <summary>
        /// Nothing happens if the scene is already in the requested state. Showing activates the
        /// object immediately. Hiding first creates the blur layer from the garage camera, or
        /// refreshes the existing one, then keeps the scene active for 0.1 seconds before
        /// deactivating it.
        /// </summary>
        public IEnumerator SetVisibilityCoroutine(bool visible)
        {
            if (isVisible == visible)
            {
                yield break;
            }

            targetVisibility = visible;
            if (visible == true)
            {
                gameObject.SetActive(targetVisibility);
            }
            else
            {
                if (blurLayer == null)
                {
                    blurLayer = screenBlurService.BlurFromCameras(new Camera[] {garageCamera});
                }
                else
                {
                    screenBlurService.RefreshBlurLayer(blurLayer);
                }

                yield return new WaitForSeconds(0.1f);

                gameObject.SetActive(targetVisibility);
            }
        }

        /// <summary>
        /// Before the intro has completed, this cuts straight to the intro shot; after that, it
        /// blends smoothly to the HQ shot.
        /// </summary>
        public void EnterHqMode()
        {
            inUpgradesMode = false;

            if (introCompleted)
            {
                cameraShotsManager.BlendToShot(cameraHqShot, cameraShotBlendSpeed, cameraBlendCurve);
            }
            else
            {
                cameraShotsManager.SetCurrentShot(cameraHqIntroShot);
            }
        }

        public void EnterUpgradesMode()
        {
            // This flag stops a later intro completion from pulling the camera back to the HQ
            // shot.
            inUpgradesMode = true;
            
            cameraShotsManager.BlendToShot(cameraInteractiveShot, cameraShotBlendSpeed, cameraBlendCurve);
        }

        /// <summary>
        /// A null model is ignored, and so is a model with the same visual id as the current one
        /// unless forceUpdate is set. A new request cancels any load in progress, so only the
        /// latest model is shown.
        /// </summary>
        public void SetCurrentDravavik(ComponentedUnitModel dravavikUnitModel, bool forceUpdate = false)
        {
            if (dravavikUnitModel == null)
            {
                return;
            }

            if (!forceUpdate && currentDravavikUnit != null && currentDravavikUnit.GetVisualId() == dravavikUnitModel.GetVisualId())
            {
                return;
            }
            
            if (setCurrentDravavikCoroutineInstance != null)
            {
                StopCoroutine(setCurrentDravavikCoroutineInstance);
            }
            setCurrentDravavikCoroutineInstance = StartCoroutine(SetCurrentDravavikCoroutine(dravavikUnitModel));
        }
        
        IEnumerator SetCurrentDravavikCoroutine(ComponentedUnitModel dravavikUnit)
        {
            if (currentDravavikInstance != null)
            {
                // The old model is destroyed before loading starts, so the locator is empty while
                // the new prefab loads.
                Destroy(currentDravavikInstance);
            }
            
            // currentDravavikUnit is set before loading, so the same-id check in SetCurrentDravavik
            // already sees it while the prefab is still loading.
            currentDravavikUnit = dravavikUnit;
            yield return StartCoroutine(unitPrefabService.LoadUnitPrefabCoroutine(dravavikUnit.GetVisualId()));

            // The instance is created only after the load coroutine finishes, because
            // CreateUnitInstance uses the loaded prefab.
            currentDravavikInstance = unitPrefabService.CreateUnitInstance(dravavikUnit.GetVisualId(), dravavikModelLocator);
            currentDravavikPrefabSettings = currentDravavikInstance.GetComponent<UnitPrefabSettings>();
            // The model and all of its children are put on this scene's layer.
            GameObjectUtil.SetLayerRecursive(currentDravavikInstance, gameObject.layer);

            dravavikVisualsView.Init(currentDravavikInstance);

            currentDravavikInstance.AddComponent<UnitAnimationEventSignals>();
            
            var animator = currentDravavikInstance.GetComponent<Animator>();
            animator.runtimeAnimatorController = currentDravavikPrefabSettings.visualSettings.garageAnimController;
            // Rebind is needed after the controller is swapped so the animator binds to the new
            // controller's animations.
            animator.Rebind();

            // Play "intro" before culling mode is set to "always".
            animator.Play("intro", 0, 0);
            
            animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;

            // Each visual part is set to cast and receive shadows and has its animator switched to
            // the shared part controller and rebound.
            foreach (var visualPart in currentDravavikPrefabSettings.visualSettings.visualParts)
            {
                var rend = visualPart.transform.renderer;
                rend.castShadows = true;
                rend.receiveShadows = true;
                visualPart.animator.runtimeAnimatorController = dravavikPartAnimController;
                visualPart.animator.Rebind();
            }

            foreach (var shadowCaster in currentDravavikPrefabSettings.visualSettings.shadowMeshRenderers)
            {
                // The prefab's separate shadow mesh renderers are turned off.
                shadowCaster.enabled = false;
            }

            playerColorService.UpdatePlayerColor(currentDravavikInstance);
            // Clearing the handle marks the load as finished, so OnEnable will not start it again.
            setCurrentDravavikCoroutineInstance = null;
        }

        public void PlayUpgradeEffectParticles()
        {
            upgradeEffectsParticles.Play();
        }

        /// <summary>
        /// Records that the intro finished, so EnterHqMode will blend to the HQ shot from now on.
        /// </summary>
        void OnIntroAnimComplete(AnimationDetectable ad)
        {
            introCompleted = true;
            
            if (!inUpgradesMode)
            {
                cameraShotsManager.BlendToShot(cameraHqShot, cameraShotBlendSpeed, cameraBlendCurve);
            }
        }
    }
}
