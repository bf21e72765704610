/*
 * Holds the terrain panel's name label, rating bar, avatar sprite and avatar click detector. Clear
 * blanks the name, zeroes the rating and hides the avatar.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace RalveZa
{
	public class TerrainInfoPanelView : View
	{
		public UIProgressBar terrainRating;
		public UILabel terrainNameLabel;
		public UISprite terrainAvatar;
		public InputDetectable terrainAvatarInputDetectable;

		public void UpdateTerrainInfo(TerrainModel terrainModel)
		{
		}

		public void Clear()
		{
			terrainNameLabel.text = string.Empty;
			terrainRating.value = 0f;
			terrainAvatar.gameObject.SetActive(false);
		}
	}
}
