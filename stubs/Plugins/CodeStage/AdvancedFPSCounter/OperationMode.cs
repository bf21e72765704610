// Plain stand-in for CodeStage Advanced FPS Counter's OperationMode (CodeStage.AdvancedFPSCounter): only the enum, which the game's settings set from a number; there is no counter here.
namespace CodeStage.AdvancedFPSCounter
{
	public enum OperationMode : byte
	{
		Disabled = 0,
		Background = 1,
		Normal = 2
	}
}
