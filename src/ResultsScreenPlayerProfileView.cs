/*
 * Shows a player's profile with a timed reveal. Enabling the view hides all sprites, stops the
 * alpha tween and resets the profile alpha. StartRevealSequence then shows the profile, waits 1 s
 * plus delayWonLost and shows the won or lost sprite. It replays the alpha tween from its
 * beginning and finishes 1 s later, so with a delay of 0.5 it lasts 2.5 s.
 */
using System.Collections;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	public class ResultsScreenPlayerProfileView : View
	{
		public UISprite playerProfileSprite;
		public UISprite wonSprite;
		public UISprite lostSprite;

		public TweenAlpha alphaTween;

		public float delayWonLost;

		protected void OnEnable()
		{
			HideAll();

			alphaTween.enabled = false;
			playerProfileSprite.alpha = 1.0f;
		}

		private void HideAll()
		{
			playerProfileSprite.enabled = false;
			wonSprite.enabled = false;
			lostSprite.enabled = false;
		}

		public IEnumerator StartRevealSequence(bool wonMatch)
		{
			playerProfileSprite.enabled = true;

			yield return new WaitForSeconds(1f);

			yield return new WaitForSeconds(delayWonLost);

			if(wonMatch)
			{
				wonSprite.enabled = true;
			}
			else
			{
				lostSprite.enabled = true;
			}

			alphaTween.enabled = true;
			alphaTween.ResetToBeginning();
			alphaTween.Play(true);

			yield return new WaitForSeconds(1f);
		}
	}
}
