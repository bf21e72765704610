using System.Collections.Generic;

namespace RalveZa
{
	/// <summary>
	/// Typesafe enum of how player command visuals play: Default for commands played live, Playback
	/// when a recorded turn is replayed. The player command service keeps the mode as its id string.
	/// </summary>
	public class PlayerCommandVisualMode
	{
		private static Dictionary<string, PlayerCommandVisualMode> idDict;

		public static readonly PlayerCommandVisualMode Default = new PlayerCommandVisualMode("default");
		public static readonly PlayerCommandVisualMode Playback = new PlayerCommandVisualMode("playback");

		public string id { get; private set; }

		private PlayerCommandVisualMode(string id)
		{
			// Created here because the static instances are built before a field initializer
			// placed after them would run.
			if (idDict == null)
			{
				idDict = new Dictionary<string, PlayerCommandVisualMode>();
			}
			this.id = id;
			idDict.Add(id, this);
		}

		/// <summary>
		/// Returns null for a null or unknown id; the service's mode is null until a match sets it.
		/// </summary>
		public static PlayerCommandVisualMode GetVisualModeById(string id)
		{
			PlayerCommandVisualMode result = null;
			if (id != null)
			{
				idDict.TryGetValue(id, out result);
			}
			return result;
		}

		public override string ToString()
		{
			return id;
		}
	}
}
