/*
 * Styles a reward frame for a tier given as a 1-based number: index tier-1 picks the texture, tint
 * and optional extra object from three parallel arrays.
 */
using System;
using Object = UnityEngine.Object;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace RalveZa
{
	public class GachaRewardFrameView : View
	{

		public UITexture frameImage;

		public Texture[] tierTextures;
		public Color[] tierColors;
		public GameObject[] tierExtras;

		public void SetTier(int tier)
		{
			frameImage.mainTexture = tierTextures[tier - 1];
			frameImage.color = tierColors[tier - 1];

			//Activate extra tier info
			if (tierExtras[tier-1] != null)
			{
				tierExtras [tier - 1].SetActive (true);
			}
		}
	}
}
