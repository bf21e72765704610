using strange.extensions.command.impl;

namespace RalveZa
{
	/// <summary>
	/// Starts the core layer in the start sequence, once the settings are loaded: adds the core
	/// cameras, then the FPS counter (which the settings may leave off).
	/// </summary>
	public class StartCoreCommand : Command
	{
		[Inject]
		public AddCoreCamerasSignal addCoreCamerasSignal { get; set; }

		[Inject]
		public AddFpsSignal addFpsSignal { get; set; }

		public override void Execute()
		{
			Logger.Log("StartCoreCommand");

			addCoreCamerasSignal.Dispatch();
			addFpsSignal.Dispatch();
		}
	}
}
