/*
 * Mediator bound to UnitMoreInfoView that receives injected upgrade, inventory, XP and navigation
 * services. Its RegisterListeners only defers to the base class and adds no listeners of its own.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace RalveZa
{
    public class UnitMoreInfoMediator : ListenerMediator
    {
        [Inject]
        public UnitMoreInfoView view { get; set; }

        [Inject]
        public IEntityUpgradeService entityUpgradeService { get; set; }

        [Inject]
        public IUnitInventoryService unitInventoryService { get; set; }

        [Inject]
        public IXPService xpService { get; set; }

        [Inject]
        public INavigationService navigationService { get; set; }

        ComponentedUnitModel unit;

        protected override void RegisterListeners()
        {
            base.RegisterListeners();
        }
    }
}
