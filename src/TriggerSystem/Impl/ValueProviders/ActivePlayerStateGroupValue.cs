using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The group of players still taking part in the match. It starts as every player of the match
	/// and is kept in the trigger's data bank as a persistent value, so
	/// RemovePlayerStateFromPlayerStateGroup changes what later reads of this value return.
	/// </summary>
	[TriggerValue("ActivePlayerStateGroup", "Active player group", TriggerCateogy.Player, "active players")]
	public class ActivePlayerStateGroupValue : TriggerValue<PlayerStateCollection>
	{
		[Inject]
		public ICurrentMatchService currentMatchService { get; set; }

		public override PlayerStateCollection GetValue()
		{
			PlayerStateCollection activeGroup = null;

			// A missing value throws from the data bank; it means the group has not been built yet.
			try
			{
				activeGroup = dataBank.GetValue<PlayerStateCollection>(ACTIVE_PLAYER_STATE_GROUP);
			}
			catch (System.Exception)
			{
			}

			if (activeGroup == null)
			{
				activeGroup = new PlayerStateCollection();
				PlayerStateCollection matchPlayerStates = currentMatchService.currentMatch.state.playerStates;
				for (int i = 0; i < matchPlayerStates.Count; i++)
				{
					activeGroup.Add(matchPlayerStates[i]);
				}

				dataBank.SetValue(ACTIVE_PLAYER_STATE_GROUP, activeGroup, true);
			}

			return activeGroup;
		}

		private const string ACTIVE_PLAYER_STATE_GROUP = "ACTIVE_PLAYER_STATE_GROUP";
	}
}
