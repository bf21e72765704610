/*
 * Flies a UI object from a source to a target along animation curves, with a colored trail and
 * particles. It then shakes the target and plays impact particles before cleaning up. PlayTrail
 * and PlayProfileTrail start PlayTrailCoroutine on this component. That coroutine builds the
 * flying container with PrepareTrailObject, moves it frame by frame, runs onImpact, and waits for
 * PlayImpactAnim and for the particles to finish. It then runs onComplete and destroys the
 * container. PlayProfileTrail aims at the user profile's balance or level labels and hooks balance
 * or XP refreshes onto the callbacks, using the list stored by SetUpdateBalance for the next
 * currency impact.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

namespace RalveZa
{
    public class UITravelTrailsService : MonoBehaviour, ITravelTrailsService
    {
        private const int TRAILS_DEPTH_TO_ALWAYS_BE_ON_TOP = 5500;

        /// <summary>
        /// Each trail type pairs a TrailRenderer prefab with the start color given to its
        /// particles.
        /// </summary>
        [Header("Trial Types")]
        public TrailRenderer softCurrencyTrail;
        public Color softCurrencyColor;
        public TrailRenderer hardCurrencyTrail;
        public Color hardCurrencyColor;
        public TrailRenderer fundsTrail;
        public Color fundsColor;
        public TrailRenderer pointsTrail;
        public Color pointsColor;
        public TrailRenderer genericTrail;
        public Color genericColor;

        [Header("Trial Settings")]
        public ParticleSystem trailParticles;
        /// <summary>
        /// X follows trailCurveX. Y blends trailCurveY1 and trailCurveY2 with a random weight
        /// chosen for each trail, so repeated trails take different arcs between the two curves.
        /// </summary>
        public AnimationCurve trailCurveX;
        public AnimationCurve trailCurveY1;
        public AnimationCurve trailCurveY2;
        public AnimationCurve scaleCurve;
        [MinMaxSlider(0.01f, 1.6f)]
        public Vector2 trailAnimDurationMinMax;
        [Range(0.01f, 0.3f)]
        public float trailStartWidth;
        [Range(0f, 0.3f)]
        public float trailEndWidth;
        [Range(0.05f, 1f)]
        public float trailLife;

        [Header("Impact Settings")]
        public ParticleSystem impactParticles;
        public AnimationCurve impactShakeCurve;
        [MinMaxSlider(10f, 100f)]
        public Vector2 impactShakeAmountMinMax;
        [MinMaxSlider(0.01f, 1.6f)]
        public Vector2 impactAnimDurationMinMax;

        [Inject]
        public UpdateBalanceSignal updateBalanceSignal { get; set; }

        [Inject]
        public SetUserProfileCurrencyFilteringSignal setUserProfileCurrencyFilteringSignal { get; set; }

        [Inject]
        public SetUserProfileCurrencyToCurrentValue setUserProfileCurrencyToCurrentValue { get; set; }

        [Inject]
        public UpdateExperienceVisualSignal updateExperienceVisualSignal { get; set; }

        [Inject]
        public IAudioService audioService { get; set; }

        /// <summary>
        /// Balance list set by SetUpdateBalance, then used and cleared by the next currency impact
        /// from PlayProfileTrail.
        /// </summary>
        private List<ItemVO> updateBalance;

        public void PlayTrail(GameObject source, GameObject target, TrailType type, Action onImpact = null, Action onComplete = null, bool dupSource = false, global::UIRoot customRoot = null)
        {
            // A null source ends here without calling onImpact or onComplete.
            if (source == null)
                return;

            // With dupSource a copy flies and the original stays in place. Without it, the source
            // object itself is reparented into the trail and destroyed with it at the end.
            if (dupSource)
                source = DuplicateObject(source, target);

            StartCoroutine(PlayTrailCoroutine(source, target, type, onImpact, onComplete, customRoot));
        }

        public void PlayProfileTrail(GameObject source, TrailType type, Action onImpact = null, Action onComplete = null, bool dupSource = false, global::UIRoot customRoot = null)
        {
            // Only SoftCurrency, HardCurrency and XP are handled; any other type starts no trail
            // and calls neither callback.
            UIViewControllerMetaData userView = UINavigationController.ViewByViewId(ViewId.USER_PROFILE);
            UserProfileView userProfileView = userView.view.GetComponent<UserProfileView>();
            if (type == TrailType.SoftCurrency)
            {
                // The balance labels update at the moment of impact, before the caller's onImpact
                // runs.
                PlayTrail(source, userProfileView.softBalanceLabel.gameObject, TrailType.SoftCurrency, () =>
                {
                    UpdateBalances(onImpact);
                }, onComplete, dupSource, customRoot);
            }
            else if (type == TrailType.HardCurrency)
            {
                PlayTrail(source, userProfileView.hardBalanceLabel.gameObject, TrailType.HardCurrency, () =>
                {
                    UpdateBalances(onImpact);
                }, onComplete, dupSource, customRoot);
            }
            else if (type == TrailType.XP)
            {
                // For XP the level visual is refreshed only after the trail and its particles
                // finish, following the caller's onComplete.
                PlayTrail(source, userProfileView.levelLabel.gameObject, TrailType.XP, onImpact, () =>
                {
                    if (onComplete != null)
                        onComplete();

                    UpdateVisualXP();
                }, dupSource, customRoot);
            }
        }

        private void UpdateVisualXP()
        {
            updateExperienceVisualSignal.Dispatch(new UpdateExperienceVisualParam());
        }

        public void SetUpdateBalance(List<ItemVO> updateBalance)
        {
            this.updateBalance = updateBalance;
        }

        /// <summary>
        /// The filter is set to UpdateAll before either balance dispatch. The stored list is used
        /// once and then dropped, so a later impact without a new SetUpdateBalance call falls back
        /// to the current values.
        /// </summary>
        private void UpdateBalances(Action onImpact = null)
        {
            setUserProfileCurrencyFilteringSignal.Dispatch(CurrencyUpdateFilter.UpdateAll);

            if(updateBalance != null)
                updateBalanceSignal.Dispatch(updateBalance, false);
            else
                setUserProfileCurrencyToCurrentValue.Dispatch();

            updateBalance = null;

            if (onImpact != null)
                onImpact();
        }

        private GameObject DuplicateObject(GameObject source, GameObject target)
        {
            if (source == null || target == null)
                return null;

            // Assigning transform.parent keeps the copy's world transform. Position and rotation
            // are then matched to the source, and the source's local scale is copied as the local
            // scale under the target.
            GameObject go = Instantiate(source) as GameObject;
            go.transform.parent = target.transform;
            go.transform.position = source.transform.position;
            go.transform.rotation = source.transform.rotation;
            go.transform.localScale = source.transform.localScale;
            return go;
        }

        /// <summary>
        /// Handles to the objects built for one flight, kept together so the coroutine can move,
        /// stop and destroy them.
        /// </summary>
        class TrailInstance
        {
            public Transform transform;
            public ParticleSystem particles;
            public TrailRenderer trailRenderer;
        }

        public IEnumerator PlayTrailCoroutine(GameObject source, GameObject target, TrailType type, Action onImpact = null, Action onComplete = null, global::UIRoot customRoot = null)
        {
            // Without customRoot, the nearest UIRoot above the source is used, and the container
            // is created under that root.
            global::UIRoot sourceUIRoot = customRoot ?? source.GetComponentInParent<global::UIRoot>();

            var container = PrepareTrailObject(sourceUIRoot.transform, source, type, customRoot != null);

            container.particles.Clear(true);
            container.particles.Play(true);

            PlayStartSound(type);

            Vector3 targetLocalToSelf = target.transform.localPosition;
            // The target's world position is converted into the root's space, so it can be
            // interpolated against the container's local position.
            Vector3 targetLocalPosition = container.transform.parent.InverseTransformPoint(target.transform.position);
            Vector3 startLocalPosition = container.transform.localPosition;

            float yCurveWeight = UnityEngine.Random.Range(0f, 1f);
            float animDuration = UnityEngine.Random.Range(trailAnimDurationMinMax.x, trailAnimDurationMinMax.y);
            float animTimeElapsed = 0f;
            while (animTimeElapsed < animDuration)
            {
                // Elapsed time is added after the yield, so the first frame is drawn at t = 0 and
                // t never reaches 1 inside the loop. This is why the position is snapped to the
                // target after the loop.
                float t = Mathf.Clamp01(animTimeElapsed / (float)animDuration);
                Vector3 currentPosition = startLocalPosition;
                float xWeight = trailCurveX.Evaluate(t);
                currentPosition.x = Mathf.Lerp(startLocalPosition.x, targetLocalPosition.x, xWeight);
                float yWeight = Mathf.Lerp(trailCurveY1.Evaluate(t), trailCurveY2.Evaluate(t), yCurveWeight);
                // Example: with start y −100, target y 300 and yWeight 0.5, the result is −50 +
                // 150 = 100. Above a weight of 1 the start term is clamped to zero while the
                // target term keeps growing: a weight of 1.2 gives 360, so the arc can overshoot
                // the target.
                currentPosition.y = startLocalPosition.y * Mathf.Clamp01(1f - yWeight) + targetLocalPosition.y * yWeight;
                float scale = scaleCurve.Evaluate(t);

                container.transform.localPosition = currentPosition;
                container.transform.localScale = Vector3.one * scale;

                yield return null;
                animTimeElapsed += Time.deltaTime;
            }

            container.transform.localPosition = targetLocalPosition;
            // Puts the target back at the local position it had when this trail started.
            target.transform.localPosition = targetLocalToSelf;
            // The particles stop emitting, but the existing ones live on; they are waited for
            // below, before the container is destroyed.
            container.particles.Stop();
            if (onImpact != null)
                onImpact();

            PlayHitSound(type);

            // The impact particles take the start color of the trail's particle system, which
            // PrepareTrailObject set from the trail type.
            yield return StartCoroutine(PlayImpactAnim(sourceUIRoot, target, container.particles.startColor));

            while (container.particles.IsAlive())
            {
                yield return null;
            }

            if (onComplete != null)
                onComplete();

            // This also destroys the flying source, because it was reparented under the container.
            Destroy(container.transform.gameObject);
        }

        /// <summary>
        /// Only currency trails play the launch and hit sounds.
        /// </summary>
        private void PlayStartSound(TrailType trailType)
        {
            if (trailType == TrailType.SoftCurrency || trailType == TrailType.HardCurrency)
            {
                audioService.PlayFX("Sounds/ui/burstlaunch", Vector3.zero, 0.5f, false, false);
            }
        }

        private void PlayHitSound(TrailType trailType)
        {
            if (trailType == TrailType.SoftCurrency || trailType == TrailType.HardCurrency)
            {
                audioService.PlayFX("Sounds/unit_attacks/gun surge_single_cannon", Vector3.zero, 0.5f, false, false);
            }
        }

        private IEnumerator PlayImpactAnim(global::UIRoot uiRoot, GameObject target, Color color)
        {
            // The impact particles are cloned under the UI root and placed at the target's world
            // position, and every child system is tinted.
            GameObject impactParticlesGO = NGUITools.AddChild(uiRoot.gameObject, this.impactParticles.gameObject);
            impactParticlesGO.transform.position = target.transform.position;
            foreach (var ps in impactParticlesGO.GetComponentsInChildren<ParticleSystem>())
            {
                ps.startColor = color;
            }
            ParticleSystem impactParticles = impactParticlesGO.GetComponent<ParticleSystem>();
            impactParticles.Play();

            Vector3 startPosition = target.transform.localPosition;
            float animDuration = UnityEngine.Random.Range(impactAnimDurationMinMax.x, impactAnimDurationMinMax.y);
            // Duration and shake strength are drawn for each impact from the inspector ranges. On
            // each frame the target is offset by a fresh random x and y within ±shakeAmount,
            // scaled by impactShakeCurve(t).
            float shakeAmount = UnityEngine.Random.Range(impactShakeAmountMinMax.x, impactShakeAmountMinMax.y);
            float animTimeElapsed = 0f;
            while (animTimeElapsed < animDuration)
            {
                float t = Mathf.Clamp01(animTimeElapsed / (float)animDuration);
                Vector3 offset = Vector3.zero;
                offset.x = UnityEngine.Random.Range(-shakeAmount, shakeAmount);
                offset.y = UnityEngine.Random.Range(-shakeAmount, shakeAmount);
                target.transform.localPosition = startPosition + offset * impactShakeCurve.Evaluate(t);

                yield return null;
                animTimeElapsed += Time.deltaTime;
            }

            // Have to set back to origin position in case the shake coroutine was stopped in the middle of the tween
            if (target.name == "Soft Balance" || target.name == "Hard Balance")
                target.transform.localPosition = Vector3.zero;
            else
                target.transform.localPosition = startPosition;
            // Waits for the remaining particles to die before destroying the impact object, so
            // this coroutine, and PlayTrailCoroutine waiting on it, runs on past the shake.
            impactParticles.Stop();
            while (impactParticles.IsAlive())
            {
                yield return null;
            }

            Destroy(impactParticlesGO);
        }

        private TrailInstance PrepareTrailObject(Transform parent, GameObject source, TrailType type, bool adjustZToRoot = false)
        {
            var container = new TrailInstance();
            // The container is a new child of the UI root, named after the source and placed at
            // the source's world position.
            container.transform = NGUITools.AddChild(parent.gameObject).transform;
            container.transform.gameObject.name = "travelling_trail_" + source.name;
            container.transform.position = source.transform.position;

            // hack to bring the icon on top of the balance label
            if (adjustZToRoot)
            {
                // adjustZToRoot is true only when PlayTrail received a customRoot. The z value is
                // zeroed relative to each object's parent at this moment.
                Vector3 localPos = container.transform.localPosition;
                container.transform.localPosition = new Vector3(localPos.x, localPos.y, 0f);

                localPos = source.transform.localPosition;
                source.transform.localPosition = new Vector3(localPos.x, localPos.y, 0f);
            }

            // Its own UIPanel at TRAILS_DEPTH_TO_ALWAYS_BE_ON_TOP lets the trail and the
            // reparented source draw above NGUI panels with lower depth.
            UIPanel newPanel = NGUITools.AddMissingComponent<UIPanel>(container.transform.gameObject);
            newPanel.depth = TRAILS_DEPTH_TO_ALWAYS_BE_ON_TOP;

            // The source becomes a child of the container, so it moves and scales with the
            // container and is destroyed with it.
            source.transform.parent = container.transform;

            Color color;
            TrailRenderer renderer;
            switch (type)
            {
                case TrailType.SoftCurrency:
                    color = softCurrencyColor;
                    renderer = softCurrencyTrail;
                    break;
                case TrailType.HardCurrency:
                    color = hardCurrencyColor;
                    renderer = hardCurrencyTrail;
                    break;
                case TrailType.Funds:
                    color = fundsColor;
                    renderer = fundsTrail;
                    break;
                case TrailType.Points:
                    color = pointsColor;
                    renderer = pointsTrail;
                    break;
                // XP and any other unlisted type use the generic trail and color.
                default:
                    color = genericColor;
                    renderer = genericTrail;
                    break;
            }

            GameObject particlesGO = NGUITools.AddChild(container.transform.gameObject, trailParticles.gameObject);
            particlesGO.name = "particles";
            container.particles = particlesGO.GetComponent<ParticleSystem>();

            RenderQueueModifier rqm = NGUITools.AddMissingComponent<RenderQueueModifier>(container.particles.gameObject);
            // Points the RenderQueueModifier at the first UIWidget in the source or its children,
            // or at null if there is none.
            rqm.targetWidget = source.GetComponentInChildren<UIWidget>();

            foreach (var ps in container.particles.GetComponentsInChildren<ParticleSystem>())
            {
                ps.startColor = color;
            }

            // The trail is cloned from the chosen prefab, but its widths and lifetime come from
            // the shared inspector settings rather than from the prefab.
            GameObject trailGO = NGUITools.AddChild(container.transform.gameObject, renderer.gameObject);
            trailGO.name = "trail";
            container.trailRenderer = trailGO.GetComponent<TrailRenderer>();
            container.trailRenderer.startWidth = trailStartWidth;
            container.trailRenderer.endWidth = trailEndWidth;
            container.trailRenderer.time = trailLife;

            return container;
        }
    }
}
