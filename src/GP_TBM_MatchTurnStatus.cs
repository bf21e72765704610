/*
 * Turn states of a turn-based match, from invited (0) to complete (3).
 */
using UnityEngine;

public enum GP_TBM_MatchTurnStatus
{
	MATCH_TURN_STATUS_INVITED,
	MATCH_TURN_STATUS_MY_TURN,
	MATCH_TURN_STATUS_THEIR_TURN,
	MATCH_TURN_STATUS_COMPLETE
}
