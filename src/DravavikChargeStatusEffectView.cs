/*
 * Drives the visuals of a two-stage charge status on a unit. On the first turn the unit plays a
 * special animation whose animation event fires the start and charging particles. On later turns
 * the charging particles give way to looping charged particles that follow the chest bone. The
 * base class calls InternalPlayNewEffect, then InternalStartEffectLoop, and later
 * InternalStopEffect, which stops the particles and destroys this object once they die out. The
 * first turn is told apart by comparing the effect's duration with the status's remaining turns.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using strange.extensions.injector.api;

namespace RalveZa
{
    public class DravavikChargeStatusEffectView : UnitStatusEffectView
    {
        [SerializeField]
        public ParticleSystem startParticles;

        [SerializeField]
        public ParticleSystem chargingParticles;

        [SerializeField]
        public ParticleSystem chargedParticles;

        [Inject]
        public IMatchCameraService cameraService { get; set; }

        [Inject]
        public IAudioService audioService { get; set; }

        #region Methods - Lifecycle

        public override void Init(IComponentEffectModel effect, UnitStatusEffectModel status, UnitModel unit)
        {
            base.Init(effect, status, unit);

            // StartChargeEffect runs only when the unit's animation raises this event;
            // InternalPlayNewEffect waits for it to activate the start particles, and OnDestroy
            // removes the listener again.
            unitView.animationEventSignals.onChargeStatusEffectStart.AddListener(StartChargeEffect);

            startParticles.gameObject.SetActive(false);
            startParticles.loop = false;

            chargingParticles.gameObject.SetActive(false);
            chargedParticles.gameObject.SetActive(false);
            
            // The charged particles loop until InternalStopEffect stops them, while the start
            // particles run once so the play coroutine can wait for them to finish.
            chargedParticles.loop = true;

            // Get the chest bone from the unit and add it as a constraint to the 'chargedParticles'
            Transform chestBone = unitView.transform.FindChildRecursive("chest");
            PositionConstraint positionConstraint = chargedParticles.gameObject.AddComponent<PositionConstraint>();
            positionConstraint.SetTarget(chestBone);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            unitView.animationEventSignals.onChargeStatusEffectStart.RemoveListener(StartChargeEffect);
        }

        /// <summary>
        /// True makes the base StartEffectLoop call InternalStartEffectLoop again even while
        /// already looping, so each turn can switch from charging to charged particles.
        /// </summary>
        protected override bool needsUpdateEveryTurn => true;

        #endregion

        #region Methods - Effect

        private void StartChargeEffect()
        {
            audioService.PlayFX("Sounds/unit_attacks/dravavik_charge_charge", transform);

            StartCoroutine(cameraService.PlayAttackShakeAnimation());
            
            startParticles.gameObject.SetActive(true);
            startParticles.Play();

            chargingParticles.gameObject.SetActive(true);
            chargingParticles.Play();
        }

        protected override IEnumerator InternalPlayNewEffect(string visualId)
        {
            // Example: duration 2 with 2 remaining turns gives 0, the first turn, and a
            // special_state_weight of 1; with 1 remaining turn it gives 1 and a weight of 0.
            int actualTurnsActive = associatedEffect.duration - associatedStatusEffect.remainingTurns;
            bool isFirstTurn = actualTurnsActive == 0;

            unitView.animator.SetTrigger("on_action_special");
            unitView.animator.SetFloat("special_state_weight", isFirstTurn ? 1 : 0);

            // Wait until the unit's "ChargeStatusEffectStart" event is called
            float totalWaitTime = 0;

            // Time is summed from deltaTime, so after more than 3 seconds without the animation
            // event the coroutine warns and returns, leaving the start particles hidden.
            while (!startParticles.gameObject.activeInHierarchy)
            {
                totalWaitTime += Time.deltaTime;

                if (totalWaitTime > 3)
                {
                    Logger.Warn("DravavikFocusStatusEffectView: expecting 'ChargeStatusEffectStart' animation event to be triggered from unit 'action_special' anim clip!");
                    yield break;
                }

                yield return null;
            }

            // IsAlive(false) checks only the root start system, not its children, before hiding it
            // again.
            while (startParticles.IsAlive(false))
            {
                yield return null;
            }

            startParticles.gameObject.SetActive(false);
        }

        protected override void InternalStartEffectLoop(string visualId)
        {
            int actualTurnsActive = associatedEffect.duration - associatedStatusEffect.remainingTurns;
            bool isFirstTurn = actualTurnsActive == 0;

            if (isFirstTurn)
            {
                unitView.animator.SetFloat("special_state_weight", 1);

                chargingParticles.gameObject.SetActive(true);
                chargingParticles.Play();
            }
            else
            {
                unitView.animator.SetFloat("special_state_weight", 0);

                // Later turns stop emitting the charging particles and switch to the looping
                // charged ones.
                chargingParticles.Stop();

                chargedParticles.gameObject.SetActive(true);
                chargedParticles.Play();
            }
        }

        protected override void InternalStopEffect(string visualId)
        {
            unitView.animator.SetFloat("special_state_weight", 0);

            chargingParticles.Stop();
            chargedParticles.Stop();

            // Both systems are stopped first so the coroutine can wait for the charged particles
            // to die out before the object is destroyed.
            StartCoroutine(StopEffectLoopCoroutine());
        }

        private IEnumerator StopEffectLoopCoroutine()
        {
            while (chargedParticles.IsAlive())
            {
                yield return null;
            }

            Object.Destroy(gameObject);
            yield break;
        }

        #endregion
    }
}
