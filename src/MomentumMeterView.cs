/*
 * Shows the score balance between two players as a slider, with a bar strip that moves along with
 * it. InitScores sets the position at once. SetScores runs a coroutine that shows the scoring
 * player's dominance bars, fades them in, and plays particles while moving the slider to the new
 * ratio over one second. It then waits, fades the bars out and brings back the balanced bar.
 * GetRatio pads low scores with virtual points so that early scores do not push the meter to an
 * extreme.
 */
using UnityEngine;
using System.Collections;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	public class MomentumMeterView : View 
	{			
		/// <summary>
		/// waitTime is the pause after the slider moves. fadeTime is used both as the tween
		/// duration and as the wait for each fade.
		/// </summary>
		private const float waitTime = 1.5f;
		private const float fadeTime = 0.3f;
		
		public UISlider momentumSlider;
		public Animator celebrationAnimator;
		public LocalizedLabel infoLabel;
		public Transform barMovementParent;
		public TweenAlpha barFadeTween;
		public TweenAlpha[] p1BarFades;
		public TweenAlpha[] p2BarFades;
		public UIWidget[] p1Bars;
		public UIWidget[] p2Bars;
		public GameObject balancedBarParent;
		public GameObject p1DominatesBarParent;
		public GameObject p2DominatesBarParent;
		public int virtualPoints = 20;
		public ParticleSystem p1Normal;
		public ParticleSystem p2Normal;
		public ParticleSystem p1Special;
		public ParticleSystem p2Special;


		public void InitScores(int p1Score, int p2Score)
		{
			float ratio = GetRatio(p1Score, p2Score);
			momentumSlider.value = ratio;
			float barWidth = momentumSlider.GetComponent<UIWidget>().width;
			// Turns a slider value from 0 to 1 into an offset centred on zero. For example, a
			// value of 0.75 with a width of 400 gives an x of 100.
			barMovementParent.localPosition = new Vector3((momentumSlider.value - 0.5f) * barWidth, 0, 0);
		}

		public void SetScores(int p1Score, int p2Score, bool majorChange, int playerIndex)
		{
			float ratio = GetRatio(p1Score, p2Score);
			StartCoroutine(ScoreChangeSequence(ratio, majorChange, playerIndex));
		}
		
		public void SetPlayerColors(Color p1Color, Color p2Color)
		{
			foreach (UIWidget p1Bar in p1Bars)
			{
				// Setting the colour also replaces alpha, so the old alpha is put back to keep the
				// current fade state.
				float oldAlpha = p1Bar.alpha;
				p1Bar.color = p1Color;
				p1Bar.alpha = oldAlpha;
			}
			
			foreach (UIWidget p2Bar in p2Bars)
			{
				float oldAlpha = p2Bar.alpha;
				p2Bar.color = p2Color;
				p2Bar.alpha = oldAlpha;
			}
		}		

		/// <summary>
		/// If either score is below virtualPoints, both scores get the same padding, which lifts
		/// the smaller one to virtualPoints. With 20 virtual points, scores of 5 and 0 each get 20
		/// added, giving 25/45 ≈ 0.556. Two scores of 0 give 20/40 = 0.5, so the start of a match
		/// never divides by zero.
		/// </summary>
		private float GetRatio(int p1Score, int p2Score)
		{
			int virtualPointsToAdd = 0;

			if (p1Score < virtualPoints || p2Score < virtualPoints)
			{
				int smallerScore = p1Score < p2Score ? p1Score : p2Score;
				virtualPointsToAdd = virtualPoints - smallerScore;
			}

			float ratio = (float)(p1Score + virtualPointsToAdd) / (float)(p1Score + p2Score + 2 * virtualPointsToAdd);
			return ratio;
		}

		private void OnOvertake(int playerIndex)
		{
			if (playerIndex == 0)
				celebrationAnimator.CrossFade("p1Celebration", 0.2f);
			else
				celebrationAnimator.CrossFade("p2Celebration", 0.2f);
		}

		private IEnumerator ScoreChangeSequence(float newRatio, bool majorChange, int playerIndex)
		{
			// set inactive
			balancedBarParent.SetActive(false);
			p1DominatesBarParent.SetActive(false);
			p2DominatesBarParent.SetActive(false);
			
			// set right active
			GameObject dominateBar = (playerIndex == 0) ? p1DominatesBarParent : p2DominatesBarParent;
			dominateBar.SetActive(true);			
			
			// start bars appearing
			TweenAlpha[] barTweens = (playerIndex == 0) ? p1BarFades : p2BarFades;
			foreach (TweenAlpha barTween in barTweens)
			{
				barTween.duration = fadeTime;
				barTween.PlayForward();
			}
			
			// The default is p1Normal. Index 0 switches to p1Special on a major change. Any other
			// index counts as player 2 and picks p2Special or p2Normal.
			ParticleSystem particlesToUse = p1Normal;
			if (playerIndex == 0)
			{
				if (majorChange == true)
					particlesToUse = p1Special;
			}
			else
			{
				if (majorChange == true)
					particlesToUse = p2Special;
				else
					particlesToUse = p2Normal;
			}
			
			// wait until bars appear
			yield return new WaitForSeconds(fadeTime);

			particlesToUse.Play();
			
			// gradually lerp to the new ratio
			float oldRatio = momentumSlider.value;
			
			const float duration = 1f;
			float barWidth = momentumSlider.GetComponent<UIWidget>().width;
			
			float startTime = Time.time;
				
			float actualTime = startTime;
			while (actualTime < startTime + duration)
			{
				// Linear interpolation by elapsed Time.time. For example, moving from 0.5 to 0.6,
				// half a second in gives 0.55.
				momentumSlider.value = oldRatio + ((actualTime - startTime) / duration) * (newRatio - oldRatio);
				barMovementParent.localPosition = new Vector3((momentumSlider.value - 0.5f) * barWidth, 0, 0);
				yield return null;
				actualTime = Time.time;
			}
			
			particlesToUse.Stop();
			
			// pause for a bit
			yield return new WaitForSeconds(waitTime);
			
			// start bars disappearing
			foreach (TweenAlpha barTween in barTweens)
				barTween.PlayReverse();
			
			// wait until bars disappear
			yield return new WaitForSeconds(fadeTime);
			
			// set bars inactive
			dominateBar.SetActive(false);
			// The balanced bar is shown again at the end, whichever player scored.
			balancedBarParent.SetActive(true);
		}
	}
}
