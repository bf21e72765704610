/*
 * Runs one upgrade effect at a time on a unit container, driven by an Animator.
 * StartUpgradeSequence stores the container, dispatches onStarted and plays the "upgrade" state
 * from its start. Animation events in that clip then call the AnimEvent_ methods in turn to update
 * stats and badge, play particles and screen shake, fill the corp bar and animate the building
 * tabs. AnimEvent_Complete or AbortCurrentSequence clears the stored container and dispatches
 * onFinished. Sounds are never played here; their paths go out through onPlaySoundFX for a
 * listener to play. The stored container is shared state: it blocks a second sequence from
 * starting, and in play mode the event handlers do nothing while it is empty.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

namespace RalveZa
{
    [RequireComponent(typeof(Animator))]
    public class UnitUpgradeEffectSequenceView : View
    {

        //Component Public References
        public UnitUpgradesMenuView menuView;
        public UnitUpgradesCorpBarView corpBarView;

        public UnitUpgradesUnitContainerView debugPreviewContainerView;
        public ParticleSystem upgradeParticles;
        public ParticleSystem upgradeBurstParticles;

        //Instance Public Properties
        public Animator animator { get; private set; }

        /// <summary>
        /// Backing field that is non-null only while a sequence runs; the methods below test this
        /// field, not the property, so the debug fallback never counts as a running sequence.
        /// </summary>
        UnitUpgradesUnitContainerView _currentUnitContainer;
        public UnitUpgradesUnitContainerView currentUnitContainer
        {
            //Use the debugPreviewContainerView when no container is set (for debugging purposes in the editor) //
            get 
            { 
                // With no running sequence the getter returns the debug container, which lets the
                // AnimEvent_ handlers act on something outside play mode, where their guard lets
                // them through.
                if (_currentUnitContainer == null) return debugPreviewContainerView;
                else return _currentUnitContainer; 
            }
            set { _currentUnitContainer = value; }
        }


        //Signals//
        public readonly Signal onStarted = new Signal();
        public readonly Signal onFinished = new Signal();
        public readonly Signal<string> onPlaySoundFX = new Signal<string>(); 
        

        //Instance Private Methods

        protected override void Awake()
        {
            // The base View setup runs only in play mode, but the Animator is fetched in both
            // cases because the events and Play calls need it.
            if (Application.isPlaying) base.Awake();

            animator = GetComponent<Animator>();
        }

        public void AbortCurrentSequence()
        {
            // With no running sequence an abort dispatches nothing, so onFinished is not sent
            // without an earlier onStarted.
            if (_currentUnitContainer == null) return;
            // Jumping layer 0 to the start of "hidden" leaves the upgrade clip; clearing the
            // container afterwards makes any later AnimEvent_ call in play mode return early.
            animator.Play("hidden", 0, 0f);
            _currentUnitContainer = null;
            onFinished.Dispatch();
        }

        public void StartUpgradeSequence(UnitUpgradesUnitContainerView unitContainer)
        {
            // A second request while one runs is logged and dropped, not queued.
            if (_currentUnitContainer != null)
            {
                Logger.Warn("Cannot play two upgrade effects at the same time!");
                return;
            }

            // onStarted goes out before the container is set; the mediator answers it by turning
            // input off.
            onStarted.Dispatch();

            //Begin Upgrade Animation//
            currentUnitContainer = unitContainer;
            // Normalized time 0 restarts the clip from its beginning even if the Animator is
            // already in "upgrade".
            animator.Play("upgrade", 0, 0f);
            onPlaySoundFX.Dispatch("Sounds/ui/upgrade1");
        }


        //Unit State Toggling
        private void AnimEvent_PlayStatsUpgrade()
        {
            // In play mode an event that arrives after an abort, or with no sequence, is ignored;
            // in the editor it runs against the debug container.
            if (Application.isPlaying && _currentUnitContainer == null) return;
            Debug.Log("AnimEvent_PlayStatsUpgrade");
            currentUnitContainer.unitUpgradeStatsContainer.UpdateStats(currentUnitContainer.associatedUnit);
        }

        private void AnimEvent_PlayBadgeUpgrade()
        {
            if (Application.isPlaying && _currentUnitContainer == null) return;
            Debug.Log("AnimEvent_PlayBadgeUpgrade");
            currentUnitContainer.levelBadge.ExitUpgradeMode(true);
        }

        //Upgrade Animation Effects//
        private void AnimEvent_PlayUpgradeParticles()
        {
            if (Application.isPlaying && _currentUnitContainer == null) return;
            Debug.Log("AnimEvent_PlayUpgradeParticles");
            upgradeParticles.transform.position = currentUnitContainer.image.transform.position;
            upgradeParticles.Play();
            onPlaySoundFX.Dispatch("Sounds/ui/upgrade2");
        }

        private void AnimEvent_PlayUpgradeBurstParticles()
        {
            if (Application.isPlaying && _currentUnitContainer == null) return;
            Debug.Log("AnimEvent_PlayUpgradeBurstParticles");
            upgradeBurstParticles.transform.position = currentUnitContainer.image.transform.position;
            upgradeBurstParticles.Play();
        }

        private void AnimEvent_DoScreenShake(float intensity = 1)
        {
            if (Application.isPlaying && _currentUnitContainer == null) return;
            Debug.Log("AnimEvent_DoScreenShake");
            // A non-positive intensity becomes 1, so an event whose float parameter is left at 0
            // shakes at 1, while 0.5 stays 0.5.
            intensity = intensity <= 0 ? 1 : intensity;

            var shaker = menuView.GetComponent<WidgetShaker>();
            shaker.ShakeShakeRecursive(intensity);
            onPlaySoundFX.Dispatch("Sounds/ui/upgrade3");
        }

        //Sequence Finishing Behaviors//

        private void AnimEvent_UpdateCorporationBar()
        {
            if (Application.isPlaying && _currentUnitContainer == null) return;
            Debug.Log("AnimEvent_UpdateCorporationBar");
            corpBarView.UnitUpgradedPipAdded();
        }

        private void AnimEvent_UpdateBuildingLevels()
        {
            if (Application.isPlaying && _currentUnitContainer == null) return;
            Debug.Log("AnimEvent_UpdateBuildingLevels");
            onPlaySoundFX.Dispatch("Sounds/ui/upgrade4");
            // Each tab decides for itself whether it has an upgrade animation to play.
            foreach (var buildingTab in menuView.buildingTabButtons) { buildingTab.PlayUpgradeAnimIfNeeded(); }
        }


        /// <summary>
        /// Unlike the other handlers this one has no guard; it always clears the container and
        /// dispatches onFinished, which the mediator uses to turn input back on.
        /// </summary>
        void AnimEvent_Complete()
        {
            Debug.Log("AnimEvent_Complete");
            currentUnitContainer = null;
            onFinished.Dispatch();
        }






    }
}
