/*
 * Records the base-layer animation state and normalized time of the model passed to Init every
 * frame while it is active. When this component is re-enabled, it resumes the animator from those
 * values, so the animation continues where it stopped instead of starting over.
 */
using UnityEngine;

namespace RalveZa
{
    public class GarageDravavikVisualsView : MonoBehaviour
    {
        Animator animator;
        int prevStateHash;
        float prevAnimTime;

        public void Init(GameObject dravavikGO)
        {
            animator = dravavikGO.GetComponent<Animator>();
        }

        void OnEnable()
        {
            if (animator != null)
            {
                animator.Play(prevStateHash, 0, prevAnimTime);
            }
        }

        void Update()
        {
            // Sampling happens only while the model is active, so the stored values come from its
            // last active frame.
            if (animator != null && animator.gameObject.activeInHierarchy)
            {
                var stateInfo = animator.GetCurrentAnimatorStateInfo(0);
                prevStateHash = stateInfo.nameHash;
                prevAnimTime = stateInfo.normalizedTime;
            }
        }
    }
}
