/*
 * Installs the Helpshift SDK singleton with the API key, the domain and the Android app id. It
 * creates no GameObject, even though the context view is injected.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.context.api;


namespace RalveZa
{
	public class StartHelpshiftCommand : Command
	{
		private const string apiKey = "YOUR_HELPSHIFT_API_KEY";
		private const string domain = "helpdesk.example";
		private const string iOSAppId = "YOUR_HELPSHIFT_IOS_APP_ID";
		private const string androidAppId = "YOUR_HELPSHIFT_ANDROID_APP_ID";

		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView { get; set; }

		public override void Execute()
		{
			Logger.Log("StartHelpshiftCommand");

			Helpshift.HelpshiftSdk helpshift = Helpshift.HelpshiftSdk.getInstance();
			string appId = string.Empty;
			// The Android app id is chosen with no platform check.
			appId = androidAppId;
			helpshift.install(apiKey, domain, appId);
		}
		
	}
}
