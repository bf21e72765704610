/*
 * Holds the reward screen's widgets and switches between redeemable and locked content. AddTimer
 * places a countdown prefab under the timer anchor.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	public class DailyLoginRewardView : View 
	{

		public DailyLoginRewardItemRevealView[] rewardItems;
		public InputDetectable getAll3InputDetectable;
		public InputDetectable dismissInputDetectable;
		public UITexture getAll3PriceTexture;
		public LocalizedLabel getAll3PriceLabel;

		public GameObject tapToRevealLabel;

		public GameObject itemPrefab;
		public GameObject currencyPrefab;
		public GameObject rewardStorage;

		public GameObject stateRedeemable;
		public GameObject stateLocked;

		public UIWidget timerAnchor;
		public GameObject timerPrefab;

		public void SetRedeemableReady(){
			SetRedeemableState (true);
		}
		
		/// <summary>
		/// The two state objects are always opposite: ready shows stateRedeemable and hides
		/// stateLocked.
		/// </summary>
		public void SetRedeemableState(bool ready){
			stateRedeemable.SetActive (ready);
			stateLocked.SetActive (!ready);
		}

		/// <summary>
		/// Does nothing when the anchor is missing or disabled. Otherwise it destroys the anchor's
		/// existing children first, so repeated calls leave a single timer, which gets
		/// timerExpiration and seconds frequency.
		/// </summary>
		public void AddTimer(long time, OnTimerExpiration timerExpiration){
			if (timerAnchor == null || !timerAnchor.enabled) {
				return;
			}
			GameObjectUtil.DestroyAllChildren (timerAnchor.transform);
			
			GameObject go = timerAnchor.gameObject.AddChild (timerPrefab);
			TimerView timerView = go.GetComponent<TimerView> ();
			timerView.SetTimer (time, timerExpiration, TimerFrequency.Seconds);
		}


	
	}

}
