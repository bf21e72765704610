using strange.extensions.mediation.impl;

namespace RalveZa
{
	/// <summary>
	/// Shared data for all unit states of one piece.
	/// </summary>
	public class UnitStateBlackboard
	{
		public GamePieceModel model { get; set; }

		public GamePieceView view { get; set; } //Don't like having the view here - It's much simpler than importing the view, but Demeter may be angry.
		public GamePieceMediator mediator { get; set; }
	}
}
