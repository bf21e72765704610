// Plain stand-in for CodeStage Advanced FPS Counter's LabelAnchor (CodeStage.AdvancedFPSCounter.Labels): only the enum, which the game's settings set from a number; there are no labels here.
namespace CodeStage.AdvancedFPSCounter.Labels
{
	public enum LabelAnchor : byte
	{
		UpperLeft = 0,
		UpperRight = 1,
		LowerLeft = 2,
		LowerRight = 3,
		UpperCenter = 4,
		LowerCenter = 5
	}
}
