/*
 * Copies the latest end time among soft-currency accelerators onto the user model, then signals
 * the boost timer to refresh.
 */
using strange.extensions.command.impl;

namespace RalveZa
{
	public class UpdateAcceleratorCommand : Command
	{
		[Inject]
		public IAcceleratorService acceleratorService { get; set; }

		[Inject]
		public UpdateBoostTimerSignal updateBoostTimerSignal {get; set;}

		[Inject]
		public IUserModel userModel {get;set;}

		public override void Execute()
		{
			userModel.currencyAcceleratorEndTime = acceleratorService.GetLongestEndTime(EAcceleratorType.SoftCurrency);
			// The signal is dispatched after the end time is stored, so listeners read the new
			// value.
			updateBoostTimerSignal.Dispatch();
		}
	}
}
