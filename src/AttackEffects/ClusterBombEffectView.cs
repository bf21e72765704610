/*
 * Flies a cluster-bomb projectile from the locator to the average of all target tiles, along an
 * arc shaped by two animation curves. The "open" trigger fires once, partway through the flight.
 * On landing the coroutine hides the projectile, raises onDamageEnemy, starts a camera shake,
 * plays impact particles and sound, and then destroys the whole effect object after 2.5 seconds.
 * Awake hides every direct child, so nothing shows until StartEffect runs.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace RalveZa.AttackEffects
{
    public class ClusterBombEffectView : AttackEffectView
    {
        [Inject]
        public IMatchCameraService matchCameraService { get; set; }

        public Animator projectileAnimator;

        public ParticleSystem impactParticles;
        public AnimationCurve heightAnimationCurve;
        public AnimationCurve locationAnimationCurve;

        public float animationDuration = 2f;
        public float maxHeight = 4f;
        /// <summary>
        /// This is a fraction of the flight in the range 0..1. At 0.5, "open" fires on the first
        /// frame after half of animationDuration has passed.
        /// </summary>
        public float openMissileTriggerPoint = 0.5f;
        public float delayBeforeRemovingMissile = 0.3f;

        // scale the missile additionally to show an explicit scale up and scale down movement
        public float additionalScale = 0.4f;

        public override AttackEffectType effectType
        {
            get { return AttackEffectType.Projectile; }
        }

        protected void Awake()
        {
            foreach (Transform transform in this.transform)
            {
                transform.gameObject.SetActive(false);
            }
        }

        public override void StartEffect()
        {
            StartCoroutine(MoveProjectileCoroutine());
        }

        IEnumerator MoveProjectileCoroutine()
        {
            // The animator's parent is the object that is moved, rotated and scaled, so the
            // animator itself rides along underneath it.
            var projectileGo = projectileAnimator.transform.parent.gameObject;

            projectileGo.SetActive(true);

            Vector3 initialPosition = locator.position;

            Vector3 finalPosition = Vector3.zero;

            // The landing point is the mean of all target tile positions, flattened to y = 0. For
            // example, targets at x = 2 and x = 4 land at x = 3.
            foreach (var target in targets)
            {
                finalPosition += gridService.TileToWorld(target.targetTile.position);
            }
            finalPosition /= targets.Length;
            finalPosition.y = 0f;

            Vector3 previousPosition = initialPosition;
            Vector3 initialScale = projectileGo.transform.localScale;
            
            audioService.PlayFX(emitSoundPath, initialPosition, 1f, false, false);

            float timeElapsed = 0;
            bool openIsTriggered = false;
            while (timeElapsed < animationDuration)
            {
                // The location curve turns percent into a fraction of the ground path. The height
                // curve times maxHeight lifts the projectile above that path; a curve value of 0.5
                // with maxHeight 4 gives 2 units of lift.
                float percent = (timeElapsed / animationDuration);

                Vector3 newPos = Vector3.Lerp(initialPosition, finalPosition, locationAnimationCurve.Evaluate(percent));


                float newHeight = heightAnimationCurve.Evaluate(percent) * maxHeight;

                projectileGo.transform.position = new Vector3(newPos.x, newPos.y + newHeight, newPos.z);

                // The heading comes from this frame's movement, so the projectile points along its
                // own path, including the climb and the dive.
                Vector3 direction = Vector3.Normalize(projectileGo.transform.position - previousPosition);

                projectileGo.transform.LookAt(projectileGo.transform.position + direction, Vector3.up);

                // Extra uniform scale follows the height curve. A curve value of 1 with
                // additionalScale 0.4 adds 0.4 on each axis at the peak, and the scale falls back
                // toward initialScale as the height curve falls.
                projectileGo.transform.localScale =  initialScale + Vector3.one * heightAnimationCurve.Evaluate(percent) * additionalScale;

                if (!openIsTriggered && percent > openMissileTriggerPoint)
                {
                    projectileAnimator.SetTrigger("open");
                    openIsTriggered = true;
                }

                // Time advances after the pose is set, so the curves are never sampled at exactly
                // percent 1.
                timeElapsed += Time.deltaTime;
                previousPosition = projectileGo.transform.position;
                yield return null;
            }

            projectileGo.SetActive(false);

            // Damage is signalled at landing, before the shake and impact visuals start.
            onDamageEnemy.Dispatch();

            StartCoroutine(matchCameraService.PlayAttackShakeAnimation());

            var impactGo = impactParticles.gameObject;

            impactGo.SetActive(true);
            impactGo.transform.position = finalPosition;
            impactParticles.Play();

            audioService.PlayFX(impactSoundPath, impactGo.transform.position, 1f, false, false);

            // The wait lets the impact particles and sound run before the effect and all its
            // children are destroyed.
            yield return new WaitForSeconds(2.5f);
            
            DestroyImmediate(gameObject);
        }
    }
}
