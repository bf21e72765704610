/*
 * Flies a trail-rendered projectile from the locator to the main target at a random speed. It then
 * plays a particle impact, dispatches damage and destroys itself. StartEffect runs the flight
 * coroutine, which starts the impact coroutine when the projectile arrives. Damage is dispatched
 * as the impact begins, not after the particles finish.
 */
using UnityEngine;
using System.Collections;

namespace RalveZa.AttackEffects
{
    public class DefaultAttackEffectView : AttackEffectView
    {
        public TrailRenderer projectileTrail;
        public ParticleSystem impactParticles;
        public Animator impactSolidAnimator;
        
        public override AttackEffectType effectType
        {
            get { return AttackEffectType.Projectile; }
        }

        protected void Awake()
        {
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(false);
            }
            // The trail is reset to the root's origin, so it follows the root as the flight
            // coroutine moves it.
            projectileTrail.transform.localPosition = Vector3.zero;
        }

        public override void StartEffect()
        {
            StartCoroutine(DoProjectileAnimCoroutine());
        }

        IEnumerator DoProjectileAnimCoroutine()
        {
            Vector3 startPosition = locator.position;
            Vector3 targetPosition = this.mainTargetPosition;
            // The destination is flattened to a fixed height rather than taken from the target's
            // own height.
            targetPosition.y = 0.3f;
            float distance = Vector3.Distance(startPosition, targetPosition);
            // Integer arguments select the integer overload, so speed is a whole number from 20 to
            // 39.
            float speed = Random.Range(20, 40);
            // Converts speed into the fraction of the path covered per second. For example, speed
            // 30 over distance 15 gives 2, so u goes from 0 to 1 in about 0.5 s.
            float normSpeed = speed / distance;
            
            audioService.PlayFX(emitSoundPath, projectileTrail.transform);
            
            projectileTrail.gameObject.SetActive(true);
            projectileTrail.autodestruct = true;

            for (float u = 0; u <= 1f; u += ( normSpeed * Time.deltaTime ) )
            {
                transform.position = Vector3.Lerp(startPosition, targetPosition, u);
                yield return null;
            }

            // The loop ends once u passes 1, which can leave the projectile short of the end, so
            // its position is snapped to the target.
            transform.position = targetPosition;

            StartCoroutine(DoImpactAnimParticles());
        }

        IEnumerator DoImpactAnimParticles()
        {
            onDamageEnemy.Dispatch();
            GameObject impactGo = impactParticles.gameObject;
            impactGo.SetActive(true);
            impactGo.transform.position = this.mainTargetPosition;
            FaceAttacker(impactGo.transform);
            audioService.PlayFX(impactSoundPath, impactGo.transform.position);
            impactParticles.Play();
            // IsAlive(true) includes child systems, so destruction waits for all of them to
            // finish.
            while (impactParticles.IsAlive(true))
            {
                yield return null;
            }
            DestroySelf();
        }

        IEnumerator DoImpactAnimSolid()
        {
            onDamageEnemy.Dispatch();
            GameObject impactObj = impactSolidAnimator.gameObject;
            impactObj.SetActive(true);
            impactSolidAnimator.Play("explode", 0, 0.01f);

            // first wait until begin of animation
            while (!impactSolidAnimator.GetCurrentAnimatorStateInfo(0).IsName("explode"))
            {
                yield return null;
            }

            Material material = impactObj.GetComponentInChildren<Renderer>().sharedMaterial;
            Color c = material.color;

            // runtime till end of animation
            while (impactSolidAnimator.GetCurrentAnimatorStateInfo(0).IsName("explode"))
            {
                c.a = impactSolidAnimator.GetFloat("alpha");
                material.color = c;
                yield return null;
            }

            DestroySelf();
        }

        void DestroySelf()
        {
            Destroy(gameObject);
        }
    }
}
