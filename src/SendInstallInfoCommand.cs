/*
 * Sends an install analytics record once per installation, guarded by a PlayerPrefs flag. Its
 * source, campaign and creative fields come from getters that each return an empty string.
 */
using UnityEngine;
using strange.extensions.command.impl;

namespace RalveZa
{
	public class SendInstallInfoCommand : Command
	{
		private const string PLAYER_PREFS_KEY_INSTALL_ANALYTICS_SENT = "install_analytics_sent";

		[Inject]
		public IAnalyticsService analyticsService {get;set;}

		public override void Execute()
		{
			// GetInt returns 0 for a missing key, so a fresh install reads 0 here and sends the
			// record.
			int analyticsSentFlag = PlayerPrefs.GetInt(PLAYER_PREFS_KEY_INSTALL_ANALYTICS_SENT);
			if(analyticsSentFlag == 0)
			{
				// The flag is set before the record is sent, so a send that fails is not repeated
				// on a later launch.
				PlayerPrefs.SetInt(PLAYER_PREFS_KEY_INSTALL_ANALYTICS_SENT, 1);
				string source = GetSource();
				string campaign = GetCampaign();
				string creative = GetCreative();

				InstallAnalyticsRecord record = new InstallAnalyticsRecord(source, campaign, creative);
				analyticsService.SendRecord(record, EAnalyticsRecordFilter.Turbo, true);
			}
		}

		private string GetSource()
		{
			string source = string.Empty;
			return source;
		}

		private string GetCampaign()
		{
			string campaign = string.Empty;
			return campaign;
		}

		private string GetCreative()
		{
			string creative = string.Empty;
			return creative;
		}

	}
}
