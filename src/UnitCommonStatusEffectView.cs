/*
 * Plays a configurable status effect on a unit: optional one-shot hit particles when the status is
 * applied, optional loop particles that can be moved to the centre of the unit's bounding box and
 * scaled to it, and a text label on the unit indicator. The base class calls
 * InternalPlayNewEffect, then InternalStartEffectLoop, and later InternalStopEffect, which fades
 * the loop particles, removes the label and destroys this object. Depending on
 * statusLabelShowType, the label shows for the whole loop, only while the unit's tile is selected,
 * or never, and isStatusLabelVisible records its current state.
 */
using System.Collections;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace RalveZa
{
    public class UnitCommonStatusEffectView : UnitStatusEffectView
    {
        public enum StatusLabelShowType
        {
            // Stop the label from showing at all
            Hidden,
            // Turn the label on while this status is active
            ShowContinuous,
            // Turn the label on only when the unit is selected
            ShowWhileSelected,
        }

        public StatusLabelShowType statusLabelShowType;

        /// <summary>
        /// Text to show above the unit when this status is active.
        /// </summary>
        public string statusLabel;

        /// <summary>
        /// Particles used for Start/End effects in this status.
        /// </summary>
        public ParticleSystem hitParticles;

        /// <summary>
        /// Particles used for Loop effect of this status.
        /// </summary>
        public ParticleSystem loopParticles;

        /// <summary>
        /// Snaps the position of the particles to the bottom-center/center (depending on your particle position) of the unit bounding box.
        /// </summary>
        public bool snapParticlesToBounds;

        /// <summary>
        /// Scales the particles to the unit bounding box.
        /// </summary>
        public bool scaleParticlesToBounds;

        [Inject]
        public TileSelectedSignal tileSelectedSignal { get; set; }

        /// <summary>
        /// Kept in step with the label by SetStatusLabelVisible, so OnTileSelected only changes the
        /// label when selection moves to or away from this unit.
        /// </summary>
        private bool isStatusLabelVisible;

        protected override void Awake()
        {
            base.Awake();

            // Both particle fields may be left empty; every use checks for null first.
            if (hitParticles != null)
            {
                hitParticles.gameObject.SetActive(false);
            }

            if (loopParticles != null)
            {
                loopParticles.gameObject.SetActive(false);
            }
        }

        public override void Init(IComponentEffectModel effect, UnitStatusEffectModel status, UnitModel unit)
        {
            base.Init(effect, status, unit);

            // Only the ShowWhileSelected mode listens to tile selection; InternalStopEffect
            // removes the listener.
            if (statusLabelShowType == StatusLabelShowType.ShowWhileSelected)
            {
                tileSelectedSignal.AddListener(OnTileSelected);
            }
        }

        [ContextMenu("Replay Hit")]
        private void ReplayStart()
        {
            // Runs only the hit part from the editor context menu, with an empty visual id; the
            // loop is not started.
            StartCoroutine(InternalPlayNewEffect(string.Empty));
        }

        private void OnTileSelected(TileModel tileModel)
        {
            if (isStatusLabelVisible)
            {
                // Hides the label when the selection is cleared, lands on an empty tile, or lands
                // on another unit.
                if (tileModel == null || tileModel.unit == null || tileModel.unit != unit)
                {
                    SetStatusLabelVisible(false);
                }
            }
            else if (!isStatusLabelVisible && tileModel != null && tileModel.unit == unit)
            {
                SetStatusLabelVisible(true);
            }
        }

        protected override IEnumerator InternalPlayNewEffect(string visualId)
        {
            if (hitParticles != null)
            {
                // A looping system would stay alive and the wait below would never end, so looping
                // is switched off with a warning.
                if (hitParticles.loop)
                {
                    Logger.Warn("hitParticles should not be set to loop on status effect " + gameObject.GetPath(), gameObject);
                    hitParticles.loop = false;
                }

                if (snapParticlesToBounds)
                {
                    Bounds unitBounds = unitView.prefabSettings.visualSettings.boundingBox;
                    // The bounding box centre is written to localPosition, so it becomes the
                    // particles' offset from their parent.
                    hitParticles.transform.localPosition = unitBounds.center;
                }

                hitParticles.gameObject.SetActive(true);
                hitParticles.Play();

                while (hitParticles.IsAlive(true))
                {
                    yield return null;
                }

                hitParticles.gameObject.SetActive(false);
            }
        }

        protected override void InternalStartEffectLoop(string visualId)
        {
            if (loopParticles != null)
            {
                Bounds unitBounds = unitView.prefabSettings.visualSettings.boundingBox;

                if (snapParticlesToBounds)
                {
                    loopParticles.transform.localPosition = unitBounds.center;
                }

                if (scaleParticlesToBounds)
                {
                    // Scale is taken straight from the box size, e.g. a box of (2, 3, 2) gives a
                    // scale of (2, 3, 2).
                    loopParticles.transform.localScale = unitBounds.size;
                }

                loopParticles.gameObject.SetActive(true);
                loopParticles.Play();
            }

            if (statusLabelShowType == StatusLabelShowType.ShowContinuous)
            {
                SetStatusLabelVisible(true);
            }
        }

        protected override void InternalStopEffect(string visualId)
        {
            tileSelectedSignal.RemoveListener(OnTileSelected);
            StartCoroutine(StopEffectLoopCoroutine(visualId));
        }

        private IEnumerator StopEffectLoopCoroutine(string visualId)
        {
            if (loopParticles != null)
            {
                // Stop ends emission but lets existing particles finish, so the wait below lets
                // them fade out before the object is hidden and destroyed.
                loopParticles.Stop();

                while (loopParticles.IsAlive(true))
                {
                    yield return null;
                }

                loopParticles.gameObject.SetActive(false);
            }

            // The label is removed for both visible modes, even if ShowWhileSelected never showed
            // it.
            if (statusLabelShowType != StatusLabelShowType.Hidden)
            {
                SetStatusLabelVisible(false);
            }

            Object.Destroy(gameObject);
            yield break;
        }

        private void SetStatusLabelVisible(bool setVisible)
        {
            isStatusLabelVisible = setVisible;

            if (setVisible)
            {
                // The label text itself identifies the entry on the indicator, so removal passes
                // the same string.
                unitView.unitIndicator.statusEffectLabel.SetStatusEffectLabel(statusLabel);
            }
            else
            {
                unitView.unitIndicator.statusEffectLabel.RemoveStatusEffectLabel(statusLabel);
            }
        }
    }
}
