/*
 * Upgrade data and the "upgrade" request body built from it. The constructor copies the upgrade
 * id, and the command list and metadata map by reference.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

namespace RalveZa {
	[Serializable]
	public class UpgradeEntryData {
		public string upgrade_id;
		public List<string> cmds;
		public Dictionary<string,string> metadata;

		/// <summary>
		/// cmds and metadata start empty rather than null, so an upgrade with no commands or
		/// metadata sends empty collections.
		/// </summary>
		public UpgradeEntryData() {
			this.cmds = new List<string>();
			this.metadata = new Dictionary<string, string>();
		}
	}

	public class UpgradeRequestVO : NetworkRequestVO<UpgradeResponseVO> {
		override public int version { get { return 1; } }
		override public string method { get { return "upgrade"; } }
		override public RequiresSessionToken requiresSessionToken { get { return RequiresSessionToken.Always; } }

		public string upgrade_id;
		public List<string> cmds;
		public new Dictionary<string, string> metadata;

		public UpgradeRequestVO(UpgradeEntryData data) {
			this.upgrade_id = data.upgrade_id;
			this.cmds = data.cmds;
			this.metadata = data.metadata;
		}

	}
}
