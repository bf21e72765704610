/*
 * Floating points label over a unit. It shows a score or a text key and hides through the
 * animator's is_visible flag; while visible, it turns each frame to face the match camera.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
    public class UnitPointsPreviewView : View
    {
        public Animator pointsWidgetAnimator;
        public LocalizedLabel pointsLabel;

        [Inject]
        public IMatchCameraService matchCameraService { get; set; }

        bool isVisible = false;

        private void OnEnable()
        {
            pointsWidgetAnimator.SetBool("is_visible", false);
            // Jumps to the end of the hidden state, so a re-enabled widget starts hidden without
            // playing the hide transition.
            pointsWidgetAnimator.Play("hidden", 0, 1.0f);
        }

        public void ShowPointsPreview(int points)
        {
            // Calls are ignored while the object is inactive, leaving isVisible unchanged.
            if (!gameObject.activeInHierarchy) return;

            pointsLabel.SetLabel("{0}pts", points);
            pointsWidgetAnimator.SetBool("is_visible", true);

            isVisible = true;
        }

        public void ShowText(string key)
        {
            if (!gameObject.activeInHierarchy) return;

            pointsLabel.SetLabel(key);
            pointsWidgetAnimator.SetBool("is_visible", true);

            isVisible = true;
        }

        public void Hide()
        {
            if (!gameObject.activeInHierarchy) return;

            pointsWidgetAnimator.SetBool("is_visible", false);

            isVisible = false;
        }

        void Update()
        {
            if (isVisible)
            {
                Vector3 cameraPos = matchCameraService.matchCamera.transform.position;
                // Matching the target's x to this object's x keeps the look direction in the Y-Z
                // plane, so the label only pitches and never yaws.
                cameraPos.x = transform.position.x;
                // ensure we are not backwards facing due to view angle
                cameraPos.z = Mathf.Min(transform.position.z - 4.0f, cameraPos.z);
                transform.LookAt(cameraPos);
            }
        }
    }
}
