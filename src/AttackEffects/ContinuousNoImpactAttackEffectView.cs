/*
 * Plays an emitter-only attack effect pinned to the attacker's locator, with no impact at the
 * target. StartEffect starts the emission. StopEffect stops the emitter, and the coroutine waits
 * for that before dispatching a single damage event and destroying the object. Damage therefore
 * arrives only after StopEffect is called.
 */
using UnityEngine;
using System.Collections;

namespace RalveZa.AttackEffects
{
    public class ContinuousNoImpactAttackEffectView : AttackEffectView
    {
        public ParticleSystem emitterParticles;

        private Transform emitterParent;

        public override AttackEffectType effectType
        {
            // Reports the projectile type even though the emitter stays on the locator.
            get { return AttackEffectType.Projectile; }
        }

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
            
            emitterParent = FindRootParent(emitterParticles.transform);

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
            emitterParticles.Stop();
        }

        private IEnumerator EffectCoroutine()
        {
            emitterParent.gameObject.SetActive(true);
            emitterParticles.Play();
            audioService.PlayFX(emitSoundPath, locator.position);
        
            // Polled each frame until the Stop issued by StopEffect has taken effect.
            while (!emitterParticles.isStopped)
            {
                yield return null;
            }

            // This is the effect's only damage dispatch, whatever numHits reports.
            onDamageEnemy.Dispatch();
            Object.DestroyImmediate(gameObject);
        }

        /// <summary>
        /// Returns the direct child of this object that contains t. t must lie below this object.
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
