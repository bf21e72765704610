/*
 * Extends a stat bar with an upgrade preview. The two-value UpdateValues draws the current fill
 * and tweens a second bar to the preview value, labelled with the difference, while the
 * single-value form clears that label. HighlightUpgraded plays particles and sets the value only
 * when the value differs from the current one.
 */
using UnityEngine;

namespace RalveZa
{
    [RequireComponent(typeof(Animator))]
    [RequireComponent(typeof(AnimatedPresentableView))]
    [ExecuteInEditMode]
    [RequireComponent(typeof (UIWidget))]
    public class UnitUpgradesUnitStatBarView : UnitStatView
    {
        public UIWidget barPreviewWidget;
        public LocalizedLabel previewChangeLabel;
        public ParticleSystem upgradeParticles;

        [Range(0, 0.5f)] public float barTweenDuration = 0.1f;

        [MinMaxSlider(0, 100)]
        [Header("DebugPreview")]
        public Vector2 debugValues = (Vector2)new Point2(20, 25);


        protected override void Awake()
        {
            base.Awake();
        }

        public override void UpdateValues(int value)
        {
            base.UpdateValues(value);
            previewChangeLabel.localizedText = string.Empty;
        }

        public void UpdateValues(int value, int previewValue)
        {
            // A negative preview value falls back to a plain value display with no preview bar.
            if (previewValue < 0)
            {
                UpdateValues(value);
                return;
            }
            currentValue = value;
            // The fill is the value over the shared maximum. For example, 30 of 120 gives an x
            // scale of 0.25.
            percentage = (float)value / (float)globalMaxValue;
            barFillWidget.transform.localScale = new Vector3(percentage, 1, 1);
            GUIUtils.SetActiveColorSwatch(widget, ColorID.Active, true, 0, GoEaseType.Linear);

            //Preview change
            barPreviewWidget.gameObject.SetActive(true);
            barPreviewWidget.transform.localScale = new Vector3(percentage, 1, 1);

            float newPercentage = (float)previewValue / (float)globalMaxValue;
            Vector3 newScale = new Vector3(newPercentage, 1, 1);

            // In edit mode no tween runs, so the preview bar snaps straight to its new size.
            if (Application.isPlaying)
            {
                Go.addTween(new GoTween(barPreviewWidget.transform, barTweenDuration, new GoTweenConfig().vector3Prop("localScale", newScale)));
            }
            else
            {
                barPreviewWidget.transform.localScale = newScale;
            }

            // The difference is written after a plus sign. For example, a preview of 25 against a
            // value of 20 reads +5.
            int change = (previewValue - value);
            previewChangeLabel.SetLabel("+" + change.ToString());
        }

        public void HighlightUpgraded(int newValue)
        {
            if (newValue != currentValue)
            {
                upgradeParticles.Play();
                UpdateValues(newValue);
            }
        }
    }
}
