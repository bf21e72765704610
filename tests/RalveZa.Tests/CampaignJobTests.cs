using System.IO;
using Newtonsoft.Json.Linq;
using RalveZa.StandIn;
using Xunit;

namespace RalveZa.Tests
{
	public class CampaignJobTests
	{
		/// <summary>
		/// The campaign screen, as the results' next-mission button reaches it (GoToCampaignSignal): its node shows the
		/// node's normal mission with its objectives, the hard one locked behind it, and accepting the normal one creates
		/// its PVE match on the server and loads it.
		/// </summary>
		[Fact]
		public void TheCampaignListsTheMissionsWithTheirLocksAndAcceptsOne()
		{
			using (GameSession game = new GameSession())
			{
				game.Start();
				game.OpenHQ();
				// As a mission's results leave it (ObjectivesService): the login took the server's practice match for the campaign match.
				game.Get<IUserModel>().currentCampaignMatch = null;
				game.Get<GoToCampaignSignal>().Dispatch();

				GameSession.Click("mission_outpost");
				string screen = Look();
				Assert.Contains("The Outpost | Cross the river and take the enemy base.", screen);
				Assert.Contains("Defeat every enemy infantry unit. | Destroy the enemy headquarters.", screen);
				Assert.Contains("| accept |", screen);
				GameSession.Click("hardButton");
				screen = Look();
				Assert.Contains("Complete mission mission_outpost_a.", screen);
				Assert.DoesNotContain("| accept |", screen);

				GameSession.Click("normalButton");
				GameSession.Click("accept");
				ICurrentMatchService current = game.Get<ICurrentMatchService>();
				GameSession.RunUntil(() => current.currentMatch != null);
				JObject match = (JObject)game.Request("getmatch", "\"session_token\":\"" + game.sessionToken + "\",\"match_id\":[\"" + current.currentMatch.id + "\"]")["matches"][0];
				Assert.Equal(MatchType.PVE.id, (string)match["match_type"]);
				Assert.Equal("mission_outpost_a", (string)match["match_template_id"]);
			}
		}

		static string Look()
		{
			StringWriter screen = new StringWriter();
			GameSession.RunUntil(() => HostInput.Run("look", screen));
			return screen.ToString();
		}
	}
}
