/*
 * Flies a projectile from startLocator to a fixed finalPosition along a curve-driven arc, using
 * the same path, heading and scale rules as the cluster bomb. Launch particles are shown at the
 * start point. On landing the projectile is hidden, the impact particles play and the done flag is
 * set. The object destroys itself 2.5 seconds after landing. It raises no event, so callers learn
 * of the landing by polling done.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace RalveZa
{
    public class LongDeployEffectView : MonoBehaviour
    {
        public GameObject projectileGo;

        public Transform startLocator;

        /// <summary>
        /// This is a world-space landing point. Its y is used as given, and the arc height is added
        /// on top of it.
        /// </summary>
        public Vector3 finalPosition;
        public float animationDuration;

        public AnimationCurve locationAnimationCurve;
        public AnimationCurve heightAnimationCurve;

        public float maxHeight;
        public ParticleSystem launchParticles;
        public ParticleSystem impactParticles;

        // scale the missile additionally to show an explicit scale up and scale down movement
        public float additionalScale;
        /// <summary>
        /// Turns true at landing, when the impact particles start, and stays true until the object
        /// is destroyed.
        /// </summary>
        public bool done;


        /// <summary>
        /// Hides the projectile and both particle objects, so nothing appears before StartEffect.
        /// </summary>
        protected void Awake()
        {
            projectileGo.SetActive(false);
            launchParticles.gameObject.SetActive(false);
            impactParticles.gameObject.SetActive(false);
            done = false;
        }

        public void StartEffect()
        {
            StartCoroutine(MoveProjectileCoroutine());
        }

        IEnumerator MoveProjectileCoroutine()
        {
            projectileGo.SetActive(true);

            Vector3 initialPosition = startLocator.position;

            // The launch particles are moved to the start point and activated. Unlike the impact
            // particles, Play is not called on them.
            launchParticles.transform.position = initialPosition;
            launchParticles.gameObject.SetActive(true);


            Vector3 previousPosition = initialPosition;
            Vector3 initialScale = projectileGo.transform.localScale;
            
            float timeElapsed = 0;
            // When animationDuration is 0 the loop never runs. The projectile then lands at once,
            // with no flight.
            while (timeElapsed < animationDuration)
            {
                float percent = (timeElapsed / animationDuration);

                Vector3 newPos = Vector3.Lerp(initialPosition, finalPosition, locationAnimationCurve.Evaluate(percent));


                float newHeight = heightAnimationCurve.Evaluate(percent) * maxHeight;

                projectileGo.transform.position = new Vector3(newPos.x, newPos.y + newHeight, newPos.z);

                Vector3 direction = Vector3.Normalize(projectileGo.transform.position - previousPosition);

                projectileGo.transform.LookAt(projectileGo.transform.position + direction, Vector3.up);

                // Extra uniform scale is the height curve times additionalScale. A curve value of
                // 1 with a scale of 0.4 adds 0.4 per axis at the peak.
                projectileGo.transform.localScale = initialScale + Vector3.one * heightAnimationCurve.Evaluate(percent) * additionalScale;

                timeElapsed += Time.deltaTime;
                previousPosition = projectileGo.transform.position;
                yield return null;
            }

            projectileGo.SetActive(false);

            var impactGo = impactParticles.gameObject;

            impactGo.SetActive(true);
            impactGo.transform.position = finalPosition;
            impactParticles.Play();

            // done is set before the wait, so pollers see it at landing and not at destruction.
            done = true;
            yield return new WaitForSeconds(2.5f);

            DestroyImmediate(gameObject);
        }
    }
}
