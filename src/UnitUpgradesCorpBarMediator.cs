/*
 * Keeps the HQ corp bar consistent across an upgrade request and its result, and ignores units of
 * any other class. On an HQ request it saves the owned HQ model and gives the bar view the
 * post-upgrade pip total plus a patched copy of the unit, which the bar applies once its pip
 * animation ends. On a failed result it rebuilds the bar from the saved HQ and drops the pending
 * model. In both cases it then clears the snapshot.
 */
using UnityEngine;

namespace RalveZa
{
    public class UnitUpgradesCorpBarMediator : ListenerMediator
    {

        [Inject] public UnitUpgradesCorpBarView view { get; set; }
        [Inject] public IComponentedUnitFactory componentedUnitFactory { get; set; }
        [Inject] public IUnitInventoryService unitInventoryService { get; set; }
        [Inject] public IEntityUpgradeService entityUpgradeService { get; set; }

        [Inject] public UnitUpgradeRequestedSignal unitUpgradeRequestedSignal { get; set; }
        [Inject] public UnitUpgradedSignal unitUpgradedSignal { get; set; }


        /// <summary>
        /// Set on an HQ request and cleared by the next HQ result; the failure branch reads it, so
        /// a result needs a request before it.
        /// </summary>
        ComponentedUnitModel hqBeforeUpgrade;
        


        protected override void RegisterListeners()
        {
            base.RegisterListeners();
            //Register listeners to the signals that are to be handled by this mediator//
            RegisterListener<ComponentedUnitVO>(unitUpgradeRequestedSignal, OnUnitUpgradeRequested);
            RegisterListener<ComponentedUnitVO, bool>(unitUpgradedSignal, OnUnitUpgraded);
        }


        private void OnUnitUpgradeRequested(ComponentedUnitVO unit)
        {
            if (unit.unit_class == "HQ")
            {
                // Taken at request time so that a denial can put the bar back to exactly this
                // level and progress.
                hqBeforeUpgrade = unitInventoryService.ownedBuildings["HQ"];
                view.upgradedNumPipsTotal = entityUpgradeService.GetLocalBuildingXpRequired(unit);
                view.upgradedAssociatedModel = componentedUnitFactory.CreateComponentedUnit(unit, -1); //Copy the unit and patch it with the new values//
            }
        }

        private void OnUnitUpgraded(ComponentedUnitVO upgradedUnit, bool success)
        {
            if (upgradedUnit.unit_class == "HQ")
            {
                if(!success)
                {
                    int xpCollectedRelative; int xpRequiredRelative;
                    // Progress is taken from the saved pre-upgrade HQ, giving XP collected and
                    // required relative to its own level.
                    entityUpgradeService.GetBuildingXPProgress(hqBeforeUpgrade.vo, out xpCollectedRelative, out xpRequiredRelative);
                    view.Init(hqBeforeUpgrade, xpCollectedRelative, xpRequiredRelative);
                    // Clearing this stops the bar's pip coroutine from switching to the upgraded
                    // model after a denial.
                    view.upgradedAssociatedModel = null;
                }

                //Clear the reference//
                hqBeforeUpgrade = null;
            }
        }
    }
}
