/*
 * Speech bubble over a unit. SetVisible switches the bubble's object and its animator flag, and
 * while visible the indicator pitches each frame to face the match camera.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
    public class UnitSpeechIndicatorView : View
    {
        public Animator bubbleWidgetAnimator;

        [Inject]
        public IMatchCameraService matchCameraService { get; set; }

        bool isVisible = false;

        private void OnEnable()
        {
            bubbleWidgetAnimator.SetBool("is_visible", false);
            bubbleWidgetAnimator.Play("hidden", 0, 1.0f);
            // Each enable starts with the bubble hidden and its object inactive.
            bubbleWidgetAnimator.gameObject.SetActive(false);
        }

        public void SetVisible(bool visible)
        {
            if (!gameObject.activeInHierarchy) return;
            
            // The bubble object is activated before the flag is set. It ends active only when
            // visible, so hiding deactivates it at once.
            if (visible) bubbleWidgetAnimator.gameObject.SetActive(true);
            bubbleWidgetAnimator.SetBool("is_visible", visible);

            isVisible = visible;
            bubbleWidgetAnimator.gameObject.SetActive(visible);
        }

        void Update()
        {
            if (isVisible)
            {
                Vector3 cameraPos = matchCameraService.matchCamera.transform.position;
                cameraPos.x = transform.position.x;
                // ensure we are not backwards facing due to view angle
                cameraPos.z = Mathf.Min(transform.position.z - 4.0f, cameraPos.z);
                transform.LookAt(cameraPos);
            }
        }
    }
}
