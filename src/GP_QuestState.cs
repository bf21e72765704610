/*
 * Quest states numbered from 1, running from UPCOMING to FAILED at 6.
 */
using UnityEngine;

public enum GP_QuestState
{
	STATE_UPCOMING = 1,
	STATE_OPEN,
	STATE_ACCEPTED,
	STATE_COMPLETED,
	STATE_EXPIRED,
	STATE_FAILED
}
