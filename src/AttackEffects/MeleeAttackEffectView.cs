/*
 * Drives a melee attack effect whose phases are called one at a time from the attacker's animation
 * events: an optional charge, the weapon effect, one or more impacts, a stop and a final cleanup.
 * Init picks normal or effective impact particles and constrains the weapon effect and any charge
 * group to the locator. Each TriggerImpact restarts the impact particles at the main target and
 * dispatches one damage event. OnAnimEnded starts a coroutine that destroys the object once none
 * of the involved particle systems is still alive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RalveZa.AttackEffects;

namespace RalveZa.AttackEffects
{
    public class MeleeAttackEffectView : AttackEffectView
    {
        public ParticleSystem chargeParticles;
        public Transform weaponEffectParent;
        public ParticleSystem impactParticles;
        public ParticleSystem effectiveImpactParticles;

        private Transform chargeParent;
        private Transform impactParent;

        private ParticleSystem currentImpactParticles;

        public override AttackEffectType effectType
        {
            get { return AttackEffectType.Melee; }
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
        
            currentImpactParticles = impactParticles;
            // The effective variant replaces the regular impact only when the attack is effective
            // and that system is assigned.
            if (isEffectiveAttack && effectiveImpactParticles)
            {
                currentImpactParticles = effectiveImpactParticles;
            }
            
            // The charge phase is optional. Without charge particles, chargeParent stays null and
            // StartCharging does nothing.
            if (chargeParticles != null)
            {
                chargeParent = FindRootParent(chargeParticles.transform);   
            }
            // Impact particles are required, and the chosen system must sit below this object.
            impactParent = FindRootParent(currentImpactParticles.transform);

            TransformConstraint tc = weaponEffectParent.gameObject.AddComponent<TransformConstraint>();
            tc.target = locator;
            tc.updateRule = ConstraintUpdateRule.OnUpdate;

            if (chargeParent != null)
            {
                TransformConstraint tc2 = chargeParent.gameObject.AddComponent<TransformConstraint>();
                tc2.target = locator;
                tc2.updateRule = ConstraintUpdateRule.OnUpdate;
            }
        }

        public override void StartCharging()
        {
            if (chargeParent != null)
            {
                chargeParent.gameObject.SetActive(true);
            }
        }

        public override void StartEffect()
        {
            weaponEffectParent.transform.position = locator.position;
            weaponEffectParent.gameObject.SetActive(true);
        }

        /// <summary>
        /// Can run several times in one attack. Each call produces exactly one damage dispatch.
        /// </summary>
        public override void TriggerImpact()
        {
            impactParent.gameObject.SetActive(true);
            impactParent.transform.position = this.mainTargetPosition;
            FaceAttacker(impactParent);
            
            // Stop & clear restart the particle systems, so every hit plays its own impact
            currentImpactParticles.Stop();
            currentImpactParticles.Clear();
            currentImpactParticles.Play();
            
            audioService.PlayFX(impactSoundPath, this.mainTargetPosition);
            
            onDamageEnemy.Dispatch();
        }

        public override void StopEffect()
        {
            // Only the weapon effect is hidden; the impact and charge particles are left to finish
            // on their own.
            weaponEffectParent.gameObject.SetActive(false);
        }

        public override void OnAnimEnded()
        {
            StartCoroutine(CleanUpOnCompletion());
        }

        IEnumerator CleanUpOnCompletion()
        {
            // Gathers the weapon effect's own particle systems, the chosen impact particles and,
            // when present, the charge particles. The object is destroyed only after none of them
            // is alive.
            List<ParticleSystem> particleSystems = weaponEffectParent.GetComponentsInChildren<ParticleSystem>().ToList();
            particleSystems.Add(currentImpactParticles);
            if (chargeParticles != null)
            {
                particleSystems.Add(chargeParticles);
            }

            while (particleSystems.Any(ps => ps.IsAlive(true)))
            {
                yield return null;
            }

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
