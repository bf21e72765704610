using UnityEngine;
using strange.extensions.signal.impl;

namespace RalveZa
{
    /// <summary>
    /// Blocks input for the length of the upgrade effect, plays its sounds, and aborts it when the
    /// server refuses.
    /// </summary>
    public class UnitUpgradeEffectSequenceMediator : ListenerMediator
    {

        [Inject] public UnitUpgradeEffectSequenceView view { get; set; }

        [Inject] public UnitUpgradedSignal unitUpgradedSignal { get; set; }
        [Inject] public IInputService inputService { get; set; }
        [Inject] public IAudioService audioService { get; set; }


        protected override void RegisterListeners()
        {
            base.RegisterListeners();
            //Register listeners to the signals that are to be handled by this mediator//
            RegisterListener<ComponentedUnitVO, bool>(unitUpgradedSignal, OnUnitUpgraded);
            RegisterListener<string>(view.onPlaySoundFX, OnPlaySoundFX);
            RegisterListener(view.onStarted, OnSequenceStarted);
            RegisterListener(view.onFinished, OnSequenceFinished);
        }


        /// <summary>
        /// Every effect sound plays at the world origin.
        /// </summary>
        private void OnPlaySoundFX(string soundFile)
        {
            //We're spoofing a 3D sound by putting it in the middle of the screen//
            audioService.PlayFX(soundFile, Vector3.zero);
        }

        private void OnUnitUpgraded(ComponentedUnitVO upgradedUnit, bool success)
        {
            //The server denied the upgrade, which means we need to abort the animation sequence//
            if (!success)
            {
                view.AbortCurrentSequence();
            }
        }

        private void OnSequenceStarted()
        {
            //Disable input during the sequence//
            inputService.SetInputState(false);
        }

        /// <summary>
        /// Input is re-enabled both on normal completion and on abort.
        /// </summary>
        private void OnSequenceFinished()
        {
            inputService.SetInputState(true);
        }
        


    }
}
