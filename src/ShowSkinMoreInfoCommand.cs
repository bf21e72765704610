/*
 * Opens the skin information modal for the injected cell info. It injects the modal's model
 * scaler, initialises the view with the info and sets the unit visual found in the skin lookup
 * under the info's skin id.
 */
using strange.extensions.command.impl;

namespace RalveZa
{
	public class ShowSkinMoreInfoCommand : Command
	{
		[Inject]
		public UnitSkinCellInfo paramInfo { get; set; }
		
		[Inject]
		public UnitSkinCellView paramCell { get; set; }
		
		[Inject]
		public INavigationService navigationService { get; set; }

		[Inject]
		public IUnitInventoryService unitInventory { get; set; }

		[Inject]
		public IUnitDataProvider unitData { get; set; }
		
		public ShowSkinMoreInfoCommand()
		{
		}
		
		public override void Execute()
		{
			UnitSkinInfoView unitSkinViewInfo = navigationService.PushModalView<UnitSkinInfoView>(ViewId.UNIT_SKIN_INFO);
			injectionBinder.injector.Inject(unitSkinViewInfo.modelScalerView);
			unitSkinViewInfo.Init(paramInfo);
			unitSkinViewInfo.SetUnit(unitData.skinVisualLookup[paramInfo.skinID]);

		}
	}
}
