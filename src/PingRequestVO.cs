/*
 * Ping call that needs a session token and runs at background priority. It turns off console
 * logging, call stats and progress tracking for itself.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace RalveZa {
	public class PingRequestVO : NetworkRequestVO<PingResponseVO> {
		override public int version { get { return 1; } }
		override public string method { get { return "ping"; } }
		override public RequiresSessionToken requiresSessionToken { get { return RequiresSessionToken.Always; } }
		override public bool logsToConsole { get { return false; } }
		override public bool sendsCallStats { get { return false; } }
		override public bool trackProgress { get { return false; } }

		/// <summary>
		/// The constructor leaves battlefrontIds null.
		/// </summary>
		public List<string> battlefrontIds;

		public PingRequestVO() {
			this.priority = NetworkRequestPriority.BACKGROUND;
		}
	}
}
