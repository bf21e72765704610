/*
 * Connects to Google Play on entry. It subscribes to the connection-result event and to the player
 * connected and disconnected listeners, then calls connect. The connection result is only logged.
 * The first connected or disconnected callback sets loginAttempted and moves to the logged-in or
 * logged-out state. Any later callback returns early because the flag stays true.
 */
using Facebook.MiniJSON;
using UnityEngine;

namespace RalveZa
{
	public class PlatformLoggingInState : State<PlatformAuthBlackboard>
	{
		public override void OnEnter(StateTransitionData transitionData)
		{
			base.OnEnter(transitionData);
			Login();
		}

		private void Login()
		{
			Logger.Log("Google Play Connect", GameLoggerLevel.AUTHENTICATION);
			// All handlers are attached before connect, so callbacks raised during the connection
			// are caught.
			GooglePlayConnection.ActionConnectionResultReceived += OnGooglePlayConnectionResult;
			GooglePlayConnection.instance.addEventListener("player_connected", OnGooglePlayPlayerConnected);
			GooglePlayConnection.instance.addEventListener("player_disconnected", OnGooglePlayPlayerDisconnected);
			GooglePlayConnection.instance.connect();
		}
		
		private void OnGooglePlayConnectionResult(GooglePlayConnectionResult result)
		{
			Logger.Log("Google Play Connection Result: code: " + result.code, GameLoggerLevel.AUTHENTICATION);
		}
		
		private void OnGooglePlayPlayerConnected()
		{
			Logger.Log("Google Play Connected", GameLoggerLevel.AUTHENTICATION);
			// This guard ensures that only one state change happens, even if both callbacks fire.
			if(data.loginAttempted) 
			{
				return;
			}
			data.loginAttempted = true;
			stateMachine.ChangeState<PlatformLoggedInState>();
		}
		
		private void OnGooglePlayPlayerDisconnected()
		{
			Logger.Log("Google Play Disconnected", GameLoggerLevel.AUTHENTICATION);
			if(data.loginAttempted)
			{
				return;
			}
			data.loginAttempted = true;
			stateMachine.ChangeState<PlatformLoggedOutState>();
		}
	}
}
