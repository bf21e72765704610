using System;
using System.Collections.Generic;
using System.Linq;

namespace RalveZa
{
	/// <summary>
	/// Player roles for a two player match; every role is worked out again from the match state on
	/// each read.
	/// </summary>
	public class MatchPlayers : IMatchPlayers
	{
		private MatchStateModel matchState;	
		private string userId;			// the id of the person playing the game
		
		
		#region IMatchPlayers Variables

		public PlayerStateModel localPlayer { get; set; }

		/// <summary>
		/// Null until SetupLocalPlayer or a caller sets localPlayer.
		/// </summary>
		public PlayerStateModel remotePlayer { 
			get {
				return GetOpponent(localPlayer);
			} 
		}
		
		public PlayerStateModel currentPlayer { 
			get {
				return matchState.currentPlayerState;
			} 
		}
		
		public PlayerStateModel nextPlayer { 
			get {
				return GetOpponent(currentPlayer);
			} 
		}

		public PlayerStateModel creatorPlayer { 
			get {
				// The creator is taken to be whichever player sits at index 0 of playerStates.
				return GetPlayer(0);
			} 
		}
		
		public PlayerStateModel challengerPlayer { 
			get {
				return GetOpponent(creatorPlayer);
			} 
		}

		public PlayerStateModel winnerPlayer { 
			get {
				// Null while winnerId is empty, so loserPlayer is null then as well.
				return GetPlayer(matchState.match.winnerId);
			} 
		}

		public PlayerStateModel loserPlayer { 
			get {
				return GetOpponent(winnerPlayer);
			} 
		}

		public PlayerStateModel userPlayer { 
			get {
				return GetPlayer(userId);
			} 
		}
		
		public PlayerStateModel nonUserPlayer { 
			get {
				return GetOpponent(userPlayer);
			} 
		}
		
		#endregion
		
		
		#region Public Methods

		/// <summary>
		/// Must run before any role is read, since every getter dereferences matchState.
		/// </summary>
		public void Init(MatchStateModel state, string deviceUserId)
		{
			matchState = state;
			userId = deviceUserId;
		}
		
		// Set up the concept of a 'Local' player depending on the match type
		public void SetupLocalPlayer(MatchType matchType, bool isReplayMode)
		{
			// PNP is a special case.  It has to handle Hot Seat and Spectate
			if( matchType == MatchType.PNP ) {
				// In replay mode the local seat is the player after the current one; otherwise it
				// is the player whose turn it is.
				localPlayer = isReplayMode ? nextPlayer : currentPlayer;
			} else if (matchType == MatchType.PVP 
			           || matchType == MatchType.PVE 
			           || matchType == MatchType.CPU ) {
				localPlayer = userPlayer;
			} else {
				Logger.Error("We do not support matches of type '" + matchType.name + "'");
				// An unknown type falls back to the current player so that setup still finishes.
				localPlayer = currentPlayer;
			}
			
			// Throws if no local player was found, for example when the device user is not in the
			// match. The opponent lookup that follows can also be null.
			localPlayer.team = PlayerTeam.Ally;
			GetOpponent(localPlayer).team = PlayerTeam.Enemy;
		}
		
		/// <summary>
		/// Returns null for any PlayerType without a case here.
		/// </summary>
		public PlayerStateModel GetPlayer(PlayerType playerType) 
		{
			switch( playerType ) 
			{
				case PlayerType.Local:
					return localPlayer;
					
				case PlayerType.Remote:
					return remotePlayer;
					
				case PlayerType.Current:
					return currentPlayer;
					
				case PlayerType.NextPlayer:
					return nextPlayer;
					
				case PlayerType.Creator:
					return creatorPlayer;
					
				case PlayerType.Challenger:
					return challengerPlayer;
					
				case PlayerType.Winner:
					return winnerPlayer;
					
				case PlayerType.Loser:
					return loserPlayer;
					
				case PlayerType.UserPlayer:
					return userPlayer;
					
				case PlayerType.NonUserPlayer:
					return nonUserPlayer;
					
				default:
					return null;
			}
		}
		
		// This is a convenience method to get the player given the id or null if no such player exists
		public PlayerStateModel GetPlayer(string id)
		{
			// Are we getting a 'null' player??
			if (string.IsNullOrEmpty(id))
			{
				return null;
			}

			// Looks at indexes 0 and 1 only. With fewer than two players, GetPlayer(1) is null and
			// its .id throws when the first id does not match.
			if(GetPlayer(0).id == id) 
			{
				return GetPlayer(0);
				
			} else if (GetPlayer(1).id == id) {
				
				return GetPlayer(1);
			}
			
			return null;
		}

		/// <summary>
		/// Returns null instead of throwing when the index is out of range.
		/// </summary>
		public PlayerStateModel GetPlayer(int index) {
			// Avoid indexes outside of the player list
			if (index >= matchState.playerStates.Count) {
				return null;
			} else if (index < 0) {
				return null;
			}
			return matchState.playerStates [index];
		}
		
		// Get the other player in a 2 player game.  This generally means returning the 'other index' in playerStates
		public PlayerStateModel GetOpponent(PlayerStateModel player) {
			if (player == null) {
				return null;
			}
			// Compares by reference, so the argument must be the same object that sits in
			// playerStates.
			if (player == GetPlayer(0)) {
				return GetPlayer(1);
			} else if (player == GetPlayer(1)) {
				return GetPlayer(0);
			}
			// This 'player' is not in this match, return null (we prefer returning null to throwing an exception)
			return null;
		}

		/// <summary>
		/// Returns a new list each call; an empty list when no player is neutral.
		/// </summary>
		public List<PlayerStateModel> GetNeutralPlayers()
		{
			return matchState.playerStates.Where(ps => ps.team == PlayerTeam.Neutral).ToList();
		}

		#endregion
	}
}
