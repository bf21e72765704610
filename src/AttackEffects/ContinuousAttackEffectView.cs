/*
 * Plays a beam-style attack effect that stays on the attacker's locator. After a delay that grows
 * with distance, it lands an impact on the main target and then deals damage as a fixed number of
 * evenly spaced hits. Init picks the normal or effective impact particles and constrains the
 * emitter group to the locator. StartEffect runs the coroutine that handles emission, impact,
 * damage dispatches and teardown. The impact keeps playing until StopEffect has been called, so
 * the object destroys itself only after its owner calls StopEffect.
 */
using UnityEngine;
using System.Collections;

namespace RalveZa.AttackEffects
{
    public class ContinuousAttackEffectView : AttackEffectView
    {
        public ParticleSystem emitterParticles;
        public ParticleSystem impactParticles;
        public ParticleSystem effectiveImpactParticles;
        [Tooltip("Impact time in seconds delay per tile distance: \n1 => 1sec for 1 tile, 2sec for 2 tiles")]
        [Range(0, 0.3f)]
        public float impactDelayByDistance;

        [Tooltip("Number of hits to the unit per instance of this effect")]
        [SerializeField]
        [Range(1, 20)]
        private int _numHits = 1;
        
        public override AttackEffectType effectType
        {
            get { return AttackEffectType.Continuous; }
        }

        public override int numHits
        {
            get { return _numHits; }
        }

        private Transform emitterParent;
        private Transform impactParent;

        private ParticleSystem currentImpactParticles;

        /// <summary>
        /// Set by StopEffect and polled by the coroutine once all hits have been dealt.
        /// </summary>
        private bool emissionParticlesStopped;

        private void Awake()
        {
            
            // Hides every child, so nothing shows until the coroutine activates the emitter group
            // and the impact group.
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(false);
            }
        }

        public override void Init(UnitView attacker, AttackComponentModel attackComponentModel, AffectedTarget[] targets, GamePieceView[] targetGamePieces, Transform locator, bool isEffectiveAttack)
        {
            base.Init(attacker, attackComponentModel, targets, targetGamePieces, locator, isEffectiveAttack);
            
            currentImpactParticles = impactParticles;
            // The effective variant is used only when the attack is effective and that particle
            // system is assigned; otherwise the regular impact stays selected.
            if (isEffectiveAttack && effectiveImpactParticles)
            {
                currentImpactParticles = effectiveImpactParticles;
            }

            emitterParent = FindRootParent(emitterParticles.transform);
            impactParent = FindRootParent(currentImpactParticles.transform);

            TransformConstraint tc = emitterParent.gameObject.AddComponent<TransformConstraint>();
            tc.target = locator;
            tc.updateRule = ConstraintUpdateRule.OnUpdate;
        }


        public override void StartEffect()
        {
            StartCoroutine(EffectCoroutine());
        }

        public override void StopEffect()
        {
            emissionParticlesStopped = true;
        }

        private IEnumerator EffectCoroutine()
        {
            emitterParent.gameObject.SetActive(true);
            emitterParticles.Play();
            audioService.PlayFX(emitSoundPath, locator.position);
            // The wait is linear in target distance. For example, 0.1 per unit at distance 3 waits
            // 0.3 s.
            yield return new WaitForSeconds(impactDelayByDistance * mainTargetDistance);

            impactParent.gameObject.SetActive(true);
            impactParent.transform.position = this.mainTargetPosition;
            FaceAttacker(impactParent);

            currentImpactParticles.Play();
            audioService.PlayFX(impactSoundPath, this.mainTargetPosition);

            // Hits are spread over the configured duration. For example, 1 s with 4 hits gives
            // 0.25 s, with dispatches at 0, 0.25, 0.5 and 0.75 s and no wait after the last one.
            float delayBetweenHits = effectSettings.continuousEffectDuration / numHits;

            int numDamagesApplied = 0;
            while (true)
            {
                onDamageEnemy.Dispatch();
                numDamagesApplied++;
                
                if (numDamagesApplied >= numHits)
                    break;
                yield return new WaitForSeconds(delayBetweenHits);
            } 

            // All damage may be dealt before the stop call arrives; the impact keeps playing until
            // then.
            while (!emissionParticlesStopped)
            {
                yield return null;
            }
            currentImpactParticles.Stop();
            while (currentImpactParticles.IsAlive())
            {
                yield return null;
            }

            Object.DestroyImmediate(gameObject);
        }

        /// <summary>
        /// Walks up from t to the ancestor that is a direct child of this object, which is the
        /// group that gets activated as a whole. t must lie somewhere below this object.
        /// </summary>
        private Transform FindRootParent(Transform t)
        {
            if (t.parent == transform)
            {
                return t;
            }
            return FindRootParent(t.parent);
        }
    }
}
