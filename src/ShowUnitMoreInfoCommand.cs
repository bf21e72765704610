/*
 * Opens the unit information modal for the injected skin id and injects its model scaler. It sets
 * the stats page's maximum values from the global unit maxima, then initialises the modal with the
 * skin id and that skin's visual from the lookup.
 */
using strange.extensions.command.impl;

namespace RalveZa
{
    public class ShowUnitMoreInfoCommand : Command
    {
        [Inject]
        public string paramSkinId { get; set; }

        [Inject]
        public INavigationService navigationService { get; set; }

        [Inject]
        public IUnitInventoryService unitInventoryService { get; set; }

        [Inject]
        public IUnitDataProvider unitData { get; set; }

        public ShowUnitMoreInfoCommand()
        {
        }

        public override void Execute()
        {
            UnitMoreInfoView modalWin = navigationService.PushModalView<UnitMoreInfoView>(ViewId.UNIT_MORE_INFO);
            injectionBinder.injector.Inject(modalWin.modelScaler);
            StatSetterViewUtil.SetMaxValues(unitInventoryService.unitMaxStatsGlobal, modalWin.statsPage);

            modalWin.Init(paramSkinId, unitData.skinVisualLookup[paramSkinId]);
        }
    }
}
