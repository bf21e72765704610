/*
 * A centered grid of friend cells, plus the title label that BattleCreationView shows or hides.
 */
using UnityEngine;


namespace RalveZa
{
	public class FriendsListView : CenteredGridListView<FriendVO>
	{
		public LocalizedLabel titleLocalizedLabel;	

		public FriendsListView()
		{
		
		}
	
	}
}
