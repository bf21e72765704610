using strange.extensions.mediation.impl;

namespace RalveZa
{
	/// <summary>
	/// The object standing for one player of the match; the player game object service adds it,
	/// and its PlayerMediator ties the player to its profile panel.
	/// </summary>
	public class PlayerView : View
	{
		public PlayerStateModel playerState { get; private set; }

		public void Init(PlayerStateModel player)
		{
			playerState = player;
		}
	}
}
