/*
 * Floating label that shows one status effect at a time. A new label hides the current one, waits
 * until the animator reaches its hidden state, then shows the new text in capitals; only the
 * latest request runs. Removal acts only on the shown or pending label, and while visible the
 * label pitches each frame toward the match camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
    public class UnitStatusEffectLabelView : View
    {
        public UILabel label;
        public UISprite backgroundSprite;
        public Animator animator;

        string currentLabelText;
        /// <summary>
        /// Label requested but not yet swapped in by the coroutine; null once shown or cancelled.
        /// </summary>
        string pendingLabelText;
        Coroutine currentSetLabelCoroutine;

        bool isVisible = false;

        [Inject]
        public IMatchCameraService matchCameraService { get; set; }

        protected override void Awake()
        {
            base.Awake();

            animator.SetBool("isVisible", false);
            animator.SetBool("isLooping", true);
            label.text = string.Empty;
            currentLabelText = string.Empty;
        }

        public void SetStatusEffectLabel(string label)
        {
            // A repeat of the shown label does nothing; a newer request stops the older coroutine
            // before it can swap its text in.
            if (currentLabelText == label)
                return;
            if (currentSetLabelCoroutine != null)
                StopCoroutine(currentSetLabelCoroutine);
            pendingLabelText = label;
            currentSetLabelCoroutine = StartCoroutine(SetStatusEffectLabelCoroutine(label));
        }

        IEnumerator SetStatusEffectLabelCoroutine(string label)
        {
            // Hide label
            animator.SetBool("isVisible", false);
            while (!animator.GetCurrentAnimatorStateInfo(0).IsName("hidden"))
                yield return null;

            // Set label text then show
            this.label.text = label.ToUpper();
            currentLabelText = label;
            pendingLabelText = null;
            animator.SetBool("isVisible", true);

            isVisible = true;

            // After a short delay, the scale is reset to one and the background is re-anchored
            // around the new text.
            yield return new WaitForSeconds(0.05f);

            transform.localScale = Vector3.one;
            backgroundSprite.UpdateAnchors();
        }

        /// <summary>
        /// Only removes the label that is currently shown or about to be shown, so a stale remove
        /// for an older effect is ignored.
        /// </summary>
        public void RemoveStatusEffectLabel(string label)
        {
            // Cancelling a pending swap still hides the label through the animator and clears
            // currentLabelText.
            if (currentSetLabelCoroutine != null && pendingLabelText == label)
            {
                StopCoroutine(currentSetLabelCoroutine);
                currentSetLabelCoroutine = null;
                pendingLabelText = null;
            }
            else if (currentLabelText != label)
                return;
            animator.SetBool("isVisible", false);
            currentLabelText = null;

            isVisible = false;
        }

        void Update()
        {
            if(isVisible)
            {
                Vector3 cameraPos = matchCameraService.matchCamera.transform.position;
                // Unlike the other indicators, z is not clamped here; only x is matched.
                cameraPos.x = transform.position.x;
                transform.LookAt(cameraPos);
            }
        }
    }
}
