/*
 * Plain data for one turn transition: kind, day range, turn player and countdown flag, all set by
 * the constructor, plus chat and transitionText, which stay null unless assigned afterwards.
 */
using System;
using Random = UnityEngine.Random;

namespace RalveZa
{
	using UnityEngine;
	
	public class TurnTransitionData 
	{
		public enum TransitionType
		{
			NORMAL,
			REPLAY
		}
		
		public TransitionType transitionType;
		public int fromDay;
		public int toDay;
		public string chat;
	    public string turnPlayer;
	    public string transitionText;
		public bool isCountDown;

		public TurnTransitionData(TransitionType transitionType, int fromDay, int toDay, string turnPlayer, bool isCountdown)
		{
			this.transitionType = transitionType;
			this.fromDay = fromDay;
			this.toDay = toDay;
		    this.turnPlayer = turnPlayer;
			this.isCountDown = isCountdown;
		}
    }
}
