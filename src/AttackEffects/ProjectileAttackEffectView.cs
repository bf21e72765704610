/*
 * Fires a particle projectile from the attacker's locator toward the main target and shows an
 * impact there after a delay that grows with distance. It then dispatches one damage event and
 * destroys itself once the impact particles have died. Init picks normal or effective impact
 * particles. When constrainEmitterToLocator is set, Init also pins the emitter to the locator;
 * otherwise StartEffect places and aims the emitter once before the coroutine starts.
 */
using UnityEngine;
using System.Collections;

namespace RalveZa.AttackEffects
{
    public class ProjectileAttackEffectView : AttackEffectView
    {
        public ParticleSystem emitterParticles;
        public ParticleSystem impactParticles;
        public ParticleSystem effectiveImpactParticles;
        [Tooltip("Impact time in seconds delay per tile distance: \n1 => 1sec for 1 tile, 2sec for 2 tiles")]
        [Range(0, 0.3f)]
        public float impactDelayByDistance;

        /// <summary>
        /// Chooses between an emitter that follows the locator and one that is placed and aimed
        /// only once at start.
        /// </summary>
        public bool constrainEmitterToLocator;
        
        public override AttackEffectType effectType
        {
            get { return AttackEffectType.Projectile; }
        }

        private Transform emitterParent;
        private Transform impactParent;

        private ParticleSystem currentImpactParticles;

        private void Awake()
        {
            
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(false);
            }
        }

        public override void Init(UnitView attacker, AttackComponentModel attackComponentModel, AffectedTarget[] targets, GamePieceView[] targetGamePieces, Transform locator, bool isEffectiveAttack)
        {
            base.Init(attacker, attackComponentModel, targets, targetGamePieces, locator, isEffectiveAttack);
            
            currentImpactParticles = impactParticles;
            // The effective impact is used only when the attack is effective and that system is
            // assigned.
            if (isEffectiveAttack && effectiveImpactParticles)
            {
                currentImpactParticles = effectiveImpactParticles;
            }

            emitterParent = FindRootParent(emitterParticles.transform);
            impactParent = FindRootParent(currentImpactParticles.transform);

            if (constrainEmitterToLocator)
            {
                TransformConstraint tc = emitterParent.gameObject.AddComponent<TransformConstraint>();
                tc.target = locator;
                tc.updateRule = ConstraintUpdateRule.OnUpdate;   
            }
        }


        public override void StartEffect()
        {
            if (!constrainEmitterToLocator)
            {
                // An unconstrained emitter is placed at the locator and turned toward the target
                // once; this method never updates its position again.
                emitterParent.transform.position = locator.position;
                emitterParent.transform.LookAt(this.mainTargetPosition);
            }
            StartCoroutine(EffectCoroutine());
        }

        private IEnumerator EffectCoroutine()
        {
            emitterParent.gameObject.SetActive(true);
            emitterParticles.Play(true);
            audioService.PlayFX(emitSoundPath, locator.position);
            // Flight time is modelled as a delay linear in distance. For example, 0.2 per unit at
            // distance 4 waits 0.8 s before the impact.
            yield return new WaitForSeconds(impactDelayByDistance * mainTargetDistance);

            impactParent.gameObject.SetActive(true);
            impactParent.transform.position = this.mainTargetPosition;
            FaceAttacker(impactParent);
            currentImpactParticles.Play(true);
            audioService.PlayFX(impactSoundPath, this.mainTargetPosition);

            // Damage is dispatched as the impact starts, not after its particles finish.
            onDamageEnemy.Dispatch();
            while (currentImpactParticles.IsAlive(true))
            {
                yield return null;
            }

            Object.DestroyImmediate(gameObject);
        }

        /// <summary>
        /// Returns the direct child of this object that contains t, which is the group activated as
        /// a whole.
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
