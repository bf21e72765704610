/*
 * Signal carrying a MatchStateInitParams, which bundles a match, a replay flag, a user id and a
 * state VO.
 */
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using strange.extensions.signal.impl;
namespace RalveZa
{
	public class InitMatchStateSignal : Signal<MatchStateInitParams>{}
	/// <summary>
	/// matchStateVo and isNewMatch are public writable fields. isNewMatch is not set by the
	/// constructor, so it stays false unless assigned afterwards.
	/// </summary>
	public class MatchStateInitParams {
		public MatchStateVO matchStateVo;
		public bool isNewMatch;
		public MatchModel match { get; private set; }
		public bool isMatchReplayMode { get; private set; }
		public string userId { get; private set; }
		public MatchStateInitParams(MatchModel match, bool isMatchReplayMode, string userId, MatchStateVO matchStateVo) {
			this.match = match;
			this.isMatchReplayMode = isMatchReplayMode;
			this.userId = userId;
			this.matchStateVo = matchStateVo;
		}	
	}
}
