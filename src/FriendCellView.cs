/*
 * Shows a friend's name and photo, stores their turbo_user_id in turboId, and destroys the loaded
 * image on destroy; friends without a name are skipped.
 */
using UnityEngine;


namespace RalveZa
{
	public class FriendCellView : CellView<FriendVO>
	{
		public LocalizedLabel opponentNameLabel;
		public ImageLoadingView opponentImage;
		[System.NonSerialized]
		public string turboId;

		public override void Init(FriendVO friend)
		{
			if (friend == null || string.IsNullOrEmpty(friend.name))
			{
				return;
			}

			turboId = friend.turbo_user_id;
			opponentNameLabel.localizedText = friend.name;
			opponentImage.SetImageUrl(friend.photo_url);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			if (opponentImage.image != null)
			{
				Destroy(opponentImage.image);
			}
		}
	}
}
