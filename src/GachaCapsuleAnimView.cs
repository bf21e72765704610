/*
 * Drives a capsule-opening animation from a drag. Reset picks the normal or extreme controller,
 * colours and crack gradient, so a change to extreme takes effect only at the next Reset.
 * UpdateDrag maps a 0 to 1 drag amount onto the drag clip frame, particle rate, handle light and
 * crack colour. Open plays the open clip, while OpenFailedAnim eases the drag back to 0 and
 * resets.
 */
using System.Collections;
using UnityEngine;

namespace RalveZa
{
    /**
     * Methods that facilitate gacha capsule animation playback.
     */
    public class GachaCapsuleAnimView : MonoBehaviour
    {
        // -- Dragging state.
        [Range(0.0f, 1.0f)]
        public float failCloseBackDuration = 0.3f;

        // -- Static assets.
        public RuntimeAnimatorController normalCtrl;
        public RuntimeAnimatorController extremeCtrl;

        // -- Lights.
        public Light handleLight;
        public AnimationCurve handleLightIntensityCurve;
        public Light innerLight;
        public AnimationCurve innerLightIntensityCurve;

        // -- Materials for different reveal states.
        public Material baseMaterial;
        public Material cracksMaterial;
        public Material arrowMaterial;

        // -- Particle effects for different reveal states.
        public ParticleSystem pullParticleEffect;
        public ParticleSystem openParticleEffect;

        // -- Default color scheme.
        public Color arrowLightColor;
        public Color gachaColor;
        public Color gachaArrowColor;
        public Gradient cracksColorGradient;

        // -- Extreme color scheme.
        [Space(10)]
        public bool extreme = false;
        public Color extremeArrowLightColor;
        public Color extremeGachaColor;
        public Color extremeGachaArrowColor;
        public Gradient extremeCracksColorGradient;

        // -- Dragging state.
        private float openPercentage;

        // -- Animation player and related components.
        public Animator animator { get; private set; }

        /// <summary>
        /// Every ParticleSystem under the pull effect, including the one on its own object.
        /// </summary>
        private ParticleSystem[] pullParticleEffectSubEmitters;
        /// <summary>
        /// Reset assigns this gradient and UpdateDrag samples it, so Reset must run first. OnEnable
        /// ensures that.
        /// </summary>
        private Gradient currentCracksGradient;

        private void Awake()
        {
            animator = gameObject.GetComponent<Animator>();
            pullParticleEffectSubEmitters = pullParticleEffect.GetComponentsInChildren<ParticleSystem>();
        }

        private void OnEnable()
        {
            Reset();
        }

        /**
         * Resets the view back to the default closed, unanimated state.
         */
        public void Reset()
        {
            pullParticleEffect.gameObject.SetActive(false);
            openParticleEffect.gameObject.SetActive(false);
            openPercentage = 0;

            animator.runtimeAnimatorController = this.extreme ? extremeCtrl : normalCtrl;

            baseMaterial.color = extreme ? extremeGachaColor : gachaColor;
            arrowMaterial.color = extreme ? extremeGachaArrowColor : gachaArrowColor;
            currentCracksGradient = extreme ? extremeCracksColorGradient : cracksColorGradient;
            handleLight.color = extreme ? extremeArrowLightColor : arrowLightColor;

            animator.Play("idle_closed");
            animator.SetTrigger("reset");
            // Layer 1 is weighted in only by extreme drags, and zeroing it here clears any
            // leftover blend.
            animator.SetLayerWeight(1, 0);

            cracksMaterial.color = currentCracksGradient.Evaluate(0);

            handleLight.intensity = handleLightIntensityCurve.Evaluate(0);
            innerLight.intensity = innerLightIntensityCurve.Evaluate(0);
        }

        public IEnumerator StartDragging()
        {
            Reset();

            // Callers that yield on this coroutine resume two frames later: one frame after Reset
            // and one after the drag starts.
            yield return null;

            pullParticleEffect.gameObject.SetActive(true);
            openParticleEffect.gameObject.SetActive(false);

            openPercentage = 0;

            animator.SetTrigger("startDrag");
            animator.SetLayerWeight(1, 0);
            animator.Play("drag", 0, 0);

            yield return null;
        }

        /**
         * Updates the open percentage and resulting animation state.
         * @param p {Number from 0 - 1}
         */
        public void UpdateDrag(float p)
        {
            openPercentage = p;
            // The clip is scrubbed rather than played, so p 0.5 shows its midpoint frame.
            animator.Play("drag", 0, p);

            if (extreme)
            {
                animator.SetLayerWeight(1, p);
            }

            pullParticleEffect.gameObject.SetActive(true);
            foreach (var ps in pullParticleEffectSubEmitters)
            {
                // Emission rises linearly up to 50, so p 0.4 gives 20. Lerp clamps, so values
                // above 1 stay at 50.
                ps.emissionRate = Mathf.Lerp(0.0f, 50.0f, p);
            }

            handleLight.intensity = handleLightIntensityCurve.Evaluate(p);
            cracksMaterial.color = currentCracksGradient.Evaluate(p);
        }

        /**
         * Plays the remaining animation that triggers on open.
         */
        public IEnumerator Open()
        {
            openPercentage = 1;

            foreach (var ps in pullParticleEffectSubEmitters)
            {
                ps.Stop();
            }
            openParticleEffect.gameObject.SetActive(true);

            animator.SetTrigger("open");
            animator.SetLayerWeight(1, 0);

            // The trigger switches state on a later animator update, so this first waits until the
            // open state is current.
            while (!animator.GetCurrentAnimatorStateInfo(0).IsName("open"))
            {
                yield return null;
            }

            // Lights follow the clip's normalized time. At 0.25, the inner light uses its curve at
            // 0.25 and the handle light uses its curve at 0.75.
            while (animator.GetCurrentAnimatorStateInfo(0).IsName("open"))
            {
                var p = animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
                innerLight.intensity = innerLightIntensityCurve.Evaluate(p);
                handleLight.intensity = handleLightIntensityCurve.Evaluate(1 - p);

                yield return null;
            }
        }

        /**
         * Plays a failing back animation, allowing the view to transition back before 'Reset'-ing.
         */
        public IEnumerator OpenFailedAnim()
        {
            // Eases back from the drag amount at failure. For example, starting at 0.8 with a
            // duration of 0.3, p is 0.4 after 0.15 seconds.
            var startOpenPercentage = openPercentage;
            var timeElapsed = 0f;

            // A duration of 0 skips the loop and resets at once, without dividing by zero.
            while (timeElapsed < failCloseBackDuration)
            {
                var u = timeElapsed / failCloseBackDuration;
                var p = Mathf.Lerp(startOpenPercentage, 0f, u);
                UpdateDrag(p);

                yield return null;

                timeElapsed += Time.deltaTime;
            }

            Reset();
        }
    }
}
