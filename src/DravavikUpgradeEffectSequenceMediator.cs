/*
 * Ties the upgrade effect animation to input and to upgrade results. Input is turned off when the
 * view reports that a sequence has started, and turned back on when it reports that one has
 * finished. A failed unit upgrade makes the view abort its sequence, which, if one is running,
 * dispatches the finish signal and so restores input.
 */
using strange.extensions.signal.impl;

namespace RalveZa
{
    public class DravavikUpgradeEffectSequenceMediator : ListenerMediator
    {
        [Inject]
        public DravavikUpgradeEffectSequenceView view { get; set; }


        [Inject]
        public UnitUpgradedSignal unitUpgradedSignal { get; set; }

        [Inject]
        public IInputService inputService { get; set; }

        protected override void RegisterListeners()
        {
            base.RegisterListeners();
            RegisterListener<ComponentedUnitVO, bool>(unitUpgradedSignal, OnUnitUpgraded);
            RegisterListener(view.onStarted, OnSequenceStarted);
            RegisterListener(view.onFinished, OnSequenceFinished);
        }

        private void OnUnitUpgraded(ComponentedUnitVO upgradedUnit, bool success)
        {
            if (!success)
            {
                view.AbortCurrentSequence();
            }
        }

        private void OnSequenceStarted()
        {
            inputService.SetInputState(false);
        }

        private void OnSequenceFinished()
        {
            inputService.SetInputState(true);
        }
    }
}
