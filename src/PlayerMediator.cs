using System.Collections;

namespace RalveZa
{
	/// <summary>
	/// Ties a player's object to the profile panel showing that player, so visuals that change
	/// the player's funds can tally them on the panel.
	/// </summary>
	public class PlayerMediator : ListenerMediator
	{
		[Inject]
		public PlayerView view { get; set; }

		public PlayerStateModel playerState { get; private set; }

		public PlayerProfileMediator profileMediator { get; private set; }

		public void Init(PlayerStateModel player, PlayerProfileMediator profile)
		{
			playerState = player;
			profileMediator = profile;
			view.Init(player);
		}

		/// <summary>
		/// Counts the panel's funds from the first amount to the second; nothing to count on
		/// before Init.
		/// </summary>
		public IEnumerator TallyCredits(int initialAmount, int newAmount)
		{
			if (profileMediator == null)
			{
				Logger.Warn("No profile panel to tally credits on for " + playerState);
				yield break;
			}
			yield return StartCoroutine(profileMediator.TallyCredits(initialAmount, newAmount));
		}
	}
}
