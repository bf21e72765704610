/*
 * Creates a persistent "Adjust" object under the context view and adds the Adjust component. It
 * then reports the app launch with the Android token and the environment and log level from
 * GameProperties.
 */
using System;
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.context.api;

namespace RalveZa
{
	public class StartAdjustCommand : Command
	{
		private const string iOSAppToken = "YOUR_IOS_ADJUST_APP_TOKEN";
		private const string androidAppToken = "YOUR_ANDROID_ADJUST_APP_TOKEN";

		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView { get; set; }

		public override void Execute()
		{
			Logger.Log("StartAdjustCommand");

			GameObject Adjust = new GameObject("Adjust");
			Adjust.transform.parent = contextView.transform;
			// DontDestroyOnLoad keeps the tracker object alive across scene loads.
			UnityEngine.Object.DontDestroyOnLoad(Adjust);
			Adjust.AddComponent<global::Adjust>();

			string appToken = string.Empty;
			// The Android token is used with no platform check, so the iOS token is never picked.
			appToken = androidAppToken;

			global::Adjust.appDidLaunch(appToken, GameProperties.adjustEnvironment, GameProperties.adjustLogLevel, true);
		}
		
	}
}
