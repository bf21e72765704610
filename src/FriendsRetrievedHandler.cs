/*
 * Callback type receiving a retrieved friend list and a success flag.
 */
using System.Collections.Generic;

namespace RalveZa
{
	public delegate void FriendsRetrievedHandler(List<FriendVO> friends, bool success);
}
