using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// True the first time it is read in a turn of the current match, false after that. The last
	/// turn read is kept in PlayerPrefs by match id, so reopening a match does not show the same
	/// turn's transition again.
	/// </summary>
	[TriggerValue("HasNotSeenMatchTransition", "Has not seen turn transition", TriggerCateogy.Match, "turn transition not seen yet")]
	public class HasNotSeenMatchTransitionValue : TriggerValue<bool>
	{
		[Inject]
		public ICurrentMatchService currentMatchService { get; set; }

		public override bool GetValue()
		{
			MatchModel match = currentMatchService.currentMatch;
			string seenKey = SEEN_TURN_KEY_PREFIX + match.id;
			int currentTurn = match.state.currentTurn;

			if (PlayerPrefs.GetInt(seenKey, -1) >= currentTurn)
			{
				return false;
			}

			PlayerPrefs.SetInt(seenKey, currentTurn);
			return true;
		}

		private const string SEEN_TURN_KEY_PREFIX = "match_transition_seen_turn_";
	}
}
