using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	/// <summary>
	/// The player's portrait; without a picture of their own the default portrait is shown.
	/// </summary>
	public class PlayerProfileImageView : View
	{
		public UITexture profileTexture;
		public Texture2D defaultProfileImage;

		public void SetProfileImage(Texture2D texture)
		{
			profileTexture.mainTexture = texture != null ? texture : defaultProfileImage;
		}
	}
}
