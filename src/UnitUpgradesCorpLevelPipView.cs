/*
 * One segment of the corp bar. Awake caches the widget, presentable view and transform constraint,
 * turns the constraint off in play mode and sets the Default color with no fade. The public
 * setters map to the Highlighted, Default and Active color swatches through SetColorState, which
 * fades over stateChangeFadeDuration when animated. The AnimEvent_ methods are called from the
 * pip's own animation to play burst particles and shake the parent menu.
 */
using UnityEngine;

namespace RalveZa
{
    [RequireComponent(typeof(UIWidget))]
    [RequireComponent(typeof(AnimatedPresentableView))]
    [ExecuteInEditMode]
    [RequireComponent(typeof(WeightedTransformConstraint))]
    public class UnitUpgradesCorpLevelPipView : MonoBehaviour
    {

        //Component Public References
        public UIWidget widget { get; private set; }
        public AnimatedPresentableView presentableView { get; private set; }
        public WeightedTransformConstraint transformConstraint { get; private set; }

        public ParticleSystem burstParticles;

        //Debug//
        [Header("Debug")]
        public ColorID debugPreviewMode;
        [Range(0, 1)] public float stateChangeFadeDuration = 0.1f;
        [Range(0, 1)] public float pipFillShakeIntensity = 0.6f;


        //Component Private Methods

        void Awake()
        {
            widget = GetComponent<UIWidget>();
            presentableView = GetComponent<AnimatedPresentableView>();
            transformConstraint = GetComponent<WeightedTransformConstraint>();
            
            // At rest the constraint is off; the corp bar turns it on only while a pip flies in.
            // In the editor it is left as set.
            if (Application.isPlaying) transformConstraint.enabled = false;

            // The startup color is set instantly so a new pip does not fade in from another color.
            SetToDefault(animated: false);
        }

        //Component Public Methods//
        public void SetToHighlighted(bool animated = true)
        {
            SetColorState(ColorID.Highlighted, animated);
        }

        public void SetToDefault(bool animated = true)
        {
            SetColorState(ColorID.Default, animated);
        }

        public void SetToFilled(bool animated = true) 
        {
            SetColorState(ColorID.Active, animated);
        }

        public void PlayBurstParticles()
        {
            burstParticles.Play();
        }

        //Component Private methods//
        void SetColorState(ColorID colorID, bool animated)
        {
            // For example, animated with the default 0.1 gives a 0.1 second QuadOut fade, while
            // not animated gives 0 and an instant change.
            var time = animated ? stateChangeFadeDuration : 0;
            widget.SetActiveColorSwatch(colorID, true, time, GoEaseType.QuadOut);
        }

        void AnimEvent_PipFilledDoBurstParticles()
        {
            PlayBurstParticles();
        }

        void AnimEvent_PipFilledDoScreenShake()
        {
            // The pip has to sit under a UnitUpgradesMenuView that carries a WidgetShaker; both
            // are looked up on every call.
            UnitUpgradesMenuView upgradesMenu = GetComponentInParent<UnitUpgradesMenuView>();
            WidgetShaker shaker = upgradesMenu.GetComponent<WidgetShaker>();
            shaker.ShakeShakeRecursive(pipFillShakeIntensity);
        }
        
    }
}
