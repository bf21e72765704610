/*
 * Turns method calls into Strange signals. Each private method dispatches its matching signal, and
 * PlaySoundFX forwards its string, so anything that invokes these methods by name, such as an
 * animation event, notifies the listeners added to the public fields.
 */
using UnityEngine;
using strange.extensions.signal.impl;

namespace RalveZa
{
	public class UnitAnimationEventSignals : MonoBehaviour
	{
        /// <summary>
        /// These fields are readonly, so listeners can be added or removed but the signal instances
        /// cannot be replaced.
        /// </summary>
        public readonly Signal onAttackEffectCharge = new Signal();
        public readonly Signal onAttackEffectEmit = new Signal();
        public readonly Signal onAttackEffectHit = new Signal();
        public readonly Signal onAttackEffectStop = new Signal();
        public readonly Signal onDeployLandedOnGround = new Signal();
        public readonly Signal onChargeStatusEffectStart = new Signal();
        public readonly Signal<string> onPlaySoundFX = new Signal<string>();

        void AttackEffectCharge()
        {
            onAttackEffectCharge.Dispatch();
        }

        void AttackEffectEmit()
        {
            onAttackEffectEmit.Dispatch();
        }

        void AttackEffectHit()
        {
            onAttackEffectHit.Dispatch();
        }

        void AttackEffectStop()
        {
            onAttackEffectStop.Dispatch();
        }

        void DeployLandedOnGround()
        {
            onDeployLandedOnGround.Dispatch();
        }

        void ChargeStatusEffectStart()
        {
            onChargeStatusEffectStart.Dispatch();
        }

        void PlaySoundFX(string file)
        {
            onPlaySoundFX.Dispatch(file);
        }
	}
}
