/*
 * Plays a funds-generator action. Play hooks two animation events and triggers the special-action
 * animation. After a fixed two seconds it plays a sound and dispatches the funds signal. The emit
 * event shakes the camera and parents a spawned effect under the unit's effects container. The
 * stop event unhooks both listeners and destroys that effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
    public class FundsGeneratorVisualPlayerCommand : MoveOrActUnitVisualCommand<FundsGeneratorCommandResult>
    {
        private GameObject effectGo;
        private UnitView unitView;

        [Inject]
        public FundsGeneratedSignal fundsGeneratedSignal { get; set; }

        [Inject]
        public IGameObjectService<UnitModel> unitGameObjectService { get; set; }

        [Inject]
        public IMatchCameraService matchCameraService { get; set; }

        [Inject]
        public IAudioService audioService { get; set; }

        protected override IEnumerator Play(FundsGeneratorCommandResult result, PlayerCommandVisualMode visualMode)
        {
            unitView = unitGameObjectService.GetGameObject(result.unit).GetComponent<UnitView>();

            unitView.animationEventSignals.onAttackEffectEmit.AddListener(OnGroundImpact);
            unitView.animationEventSignals.onAttackEffectStop.AddListener(OnStop);

            unitView.animator.SetTrigger("on_action_special");

            // The sound and signal wait a fixed time, not for the animation events.
            yield return new WaitForSeconds(2f);

            audioService.PlayFX("Sounds/unit_attacks/dravavik_fundraiser_chaching", this.transform, 1f, false, false);
            fundsGeneratedSignal.Dispatch(result);
        }

        private void OnGroundImpact()
        {
            matchCameraService.PlayAttackShakeAnimation();
            GameObject prefab = Resources.Load<GameObject>("Prefabs/Effects/UnitActions/fundraiser_effect");
            effectGo = (GameObject)Instantiate(prefab);
            GameObjectUtil.AddChild(unitView.effectsContainer, effectGo);
        }

        /// <summary>
        /// The listeners are removed here, when the stop event fires, rather than in Play.
        /// </summary>
        private void OnStop()
        {
            unitView.animationEventSignals.onAttackEffectEmit.RemoveListener(OnGroundImpact);
            unitView.animationEventSignals.onAttackEffectStop.RemoveListener(OnStop);
            Destroy(effectGo);
        }
    }
}
