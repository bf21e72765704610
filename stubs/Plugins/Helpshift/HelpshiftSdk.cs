// Plain stand-in for the Helpshift SDK's HelpshiftSdk (namespace Helpshift): the help desk is not rebuilt; install and showFAQs write a line to the log and show nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Helpshift
{
	public class HelpshiftSdk
	{
		private static HelpshiftSdk instance;

		private HelpshiftSdk()
		{
		}

		public static HelpshiftSdk getInstance()
		{
			if (instance == null)
			{
				instance = new HelpshiftSdk();
			}
			return instance;
		}

		public void install(string apiKey, string domainName, string appId)
		{
			Debug.Log("HelpshiftSdk.install(" + domainName + ", " + appId + "): plain stand-in, no help desk here");
		}

		public void showFAQs(Dictionary<string, object> configMap)
		{
			Debug.Log("HelpshiftSdk.showFAQs: plain stand-in, no FAQ to show");
		}
	}
}
