/*
 * Participant states in a turn-based match, from Unknown (0) to Done (5).
 */
using UnityEngine;

public enum GK_TurnBasedParticipantStatus
{
	Unknown,
	Invited,
	Declined,
	Matching,
	Active,
	Done
}
