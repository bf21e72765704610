using System;
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.context.api;

namespace RalveZa
{
	public class StartHockeyAppCommand : Command
	{
		private const string iOSAppId = "YOUR_HOCKEYAPP_IOS_APP_ID";
		private const string iOSSecret = "YOUR_HOCKEYAPP_IOS_SECRET";
		private const string androidAppId = "YOUR_HOCKEYAPP_ANDROID_APP_ID";

		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView { get; set; }

		public override void Execute()
		{
			Logger.Log("StartHockeyAppCommand");

			string goName = "HockeyAppUnity";
			goName += "Android" ;
			GameObject HockeyApp = new GameObject(goName);
			HockeyApp.transform.parent = contextView.transform;
			UnityEngine.Object.DontDestroyOnLoad(HockeyApp);
			#if UNITY_ANDROID
			HockeyAppAndroid hockeyapp = HockeyApp.AddComponent<HockeyAppAndroid>();
			hockeyapp.appID = androidAppId;
			hockeyapp.packageID = BundleVersion.identifier;
			hockeyapp.serverURL = string.Empty;
			hockeyapp.exceptionLogging = true;
			hockeyapp.autoUpload = true;
			hockeyapp.updateManager = false;
			#endif
		}
		
	}
}
