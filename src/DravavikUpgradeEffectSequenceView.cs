/*
 * Plays a unit's upgrade effect through an Animator. A start call records the unit container and
 * plays the upgrade state. The animation's events, the AnimEvent_ methods, then update that
 * container's stats and level badge, fire particles, and shake the menu UI and the camera. A final
 * event clears the container and signals completion. The current container doubles as the busy
 * flag, so a second start is refused while one runs. Abort clears it early and jumps to the hidden
 * state. onStarted and onFinished bracket each run for listeners such as the input mediator.
 */
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace RalveZa
{
    [RequireComponent(typeof(Animator))]
    public class DravavikUpgradeEffectSequenceView : View
    {
        //Inspector Props
        public DravavikUpgradesMenuView menuView;



        //Sequence Ready
        public readonly Signal onStarted = new Signal();
        public readonly Signal onFinished = new Signal();

        public Animator animator { get; private set; }

        public UnitUpgradesUnitContainerView currentUnitContainer { get; private set; }

        public GarageSceneView garageSceneView { get { return UIScenePrefabRefs.instance.garageSceneView; } }

        protected override void Awake()
        {
            // The base Awake is limited to play mode, while the Animator is fetched in either
            // mode.
            if (Application.isPlaying)
            {
                base.Awake();
            }
            animator = GetComponent<Animator>();
        }

        public void AbortCurrentSequence()
        {
            if (currentUnitContainer == null)
            {
                return;
            }
            animator.Play("hidden");
            currentUnitContainer = null;
            onFinished.Dispatch();
        }

        //Public API
        public void StartUpgradeSequence(UnitUpgradesUnitContainerView unitContainer)
        {
            // A non-null container means a sequence is running. A second request is logged and
            // dropped, so onStarted is not dispatched twice.
            if (currentUnitContainer != null)
            {
                Logger.Warn("Cannot play two upgrade effects at the same time!");
                return;
            }

            onStarted.Dispatch();

            currentUnitContainer = unitContainer;
            animator.Play("upgrade");

        }


        //Animator Events
        void AnimEvent_PlayStatsUpgrade()
        {
            // Outside play mode this guard is skipped. In play mode, an event that fires with no
            // sequence running, such as after an abort, does nothing.
            if (Application.isPlaying && currentUnitContainer == null)
            {
                return;
            }
            Debug.Log("AnimEvent_PlayStatsUpgrade");
            currentUnitContainer.unitUpgradeStatsContainer.UpdateStats(currentUnitContainer.associatedUnit, null, true);
        }

        void AnimEvent_PlayBadgeUpgrade()
        {
            if (Application.isPlaying && currentUnitContainer == null)
            {
                return;
            }
            Debug.Log("AnimEvent_PlayBadgeUpgrade");
            currentUnitContainer.levelBadge.ExitUpgradeMode(true);
        }

        void AnimEvent_PlayUpgradeParticles()
        {
            if (Application.isPlaying && currentUnitContainer == null)
            {
                return;
            }
            Debug.Log("AnimEvent_PlayUpgradeParticles");
            garageSceneView.PlayUpgradeEffectParticles();
        }

        void AnimEvent_DoScreenShake(float intensity = 1)
        {
            if (Application.isPlaying && currentUnitContainer == null)
            {
                return;
            }
            Debug.Log("AnimEvent_DoScreenShake");
            // Zero or negative intensities fall back to 1. For example, -2 becomes 1, while 1.5
            // stays 1.5.
            intensity = intensity <= 0 ? 1 : intensity;

            //Shake the UI
            WidgetShaker widShaker = menuView.GetComponent<WidgetShaker>();
            widShaker.ShakeShakeRecursive(intensity);


            //Shake the camera
            widShaker = garageSceneView.cameraInteractiveShot.gameObject.GetComponent<WidgetShaker>();
            widShaker.ShakeShakeRecursive(intensity);
        }

        void AnimEvent_UpdateTabs()
        {
            if (Application.isPlaying && currentUnitContainer == null)
            {
                return;
            }
            Debug.Log("AnimEvent_UpdateTabs");
        }

        /// <summary>
        /// Unlike the other events this one has no guard, so it clears the container and dispatches
        /// onFinished even when no sequence was set.
        /// </summary>
        void AnimEvent_Complete()
        {
            Debug.Log("AnimEvent_Complete");
            currentUnitContainer = null;
            onFinished.Dispatch();
        }
    }
}
