/*
 * Lists friends directly from FriendVO items. The FriendCell prefab is loaded from Resources on
 * first configuration when none was assigned.
 */
using UnityEngine;

namespace RalveZa{
	public class FriendsListViewDataSource :DefaultListViewDataSource<FriendVO, FriendCellView>
	{
        public override void ConfigureList(GameObject parent)
        {
            if(defaultPrefab == null)
            {
                defaultPrefab = Resources.Load<GameObject>("Prefabs/UI/FriendCell");  
            }
            base.ConfigureList(parent);
        }
    }
}
