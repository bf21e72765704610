/*
 * Fills an invasion row from InvasionCellInfo and keeps that object so later changes can be shown.
 * Init sets the labels and map texture. For skirmish matches with a positive timeLock, it also
 * shows the lock with its price, hides the status label and adds a minute timer whose expiry calls
 * Unlock. LateUpdate redraws the reward once each time the shared info's isDirty flag is set, then
 * clears the flag.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace RalveZa
{
	public class InvasionCellView : CellView<InvasionCellInfo>
	{
		public LocalizedLabel titleLocalizedLabel;
		public LocalizedLabel descriptionLocalizedLabel;
		public LocalizedLabel rewardInvasionsLocalizedLabel;
		public LocalizedLabel statusLocalizedLabel;
		public UITexture skirmishTexture;
		public UITexture rewardTexture;
		public UIWidget timerAnchor;
		public InvasionLockView lockView;
		public GameObject timerPrefab;

		public InvasionCellInfo cellInfo;

		[Inject]
		public IBundledTexturesLibrary bundledTextureLibrary { get; set; }

		public override void Init(InvasionCellInfo info)
		{
			// Info without a match id leaves cellInfo unchanged, so LateUpdate keeps watching any
			// earlier info.
			if (info == null || string.IsNullOrEmpty(info.matchId))
			{
				return;
			}

			cellInfo = info;

			// Title
			if (titleLocalizedLabel != null)
			{
				titleLocalizedLabel.SetLabel(info.title);
			}

			// Description
			if (descriptionLocalizedLabel != null)
			{
				descriptionLocalizedLabel.SetLabel(info.description);
			}

			// Reward invasions
			if (rewardInvasionsLocalizedLabel != null)
			{
				rewardInvasionsLocalizedLabel.localizedText = info.rewardQuantity.ToString();
			}

			// Status label same for both skirmish practice and resume
			if (statusLocalizedLabel != null)
			{
				// Practice always shows resume, while skirmish shows resume only when in progress
				// and defend otherwise.
				if (cellInfo.matchType == InvasionCellInfo.EInvasionCellMatchType.Practice)
				{
					statusLocalizedLabel.SetLabel("SKIRMISH_RESUME");
				}
				else
				{
					statusLocalizedLabel.SetLabel(cellInfo.inProgress ? "SKIRMISH_RESUME" : "SKIRMISH_DEFEND");
				}
			}	

			if (skirmishTexture != null)
			{
				// Square image used for portrait but not used in landscape layout
				skirmishTexture.mainTexture = null;
				// The texture is cleared first so no old texture shows while the load callback is
				// pending.
				bundledTextureLibrary.LoadMapTexture(info.visualId, tex => { skirmishTexture.mainTexture = tex; });
			}

			if (cellInfo.matchType == InvasionCellInfo.EInvasionCellMatchType.Skirmish)
			{
				Lock(cellInfo);
			}
		}

		public void AddTimer(long time, OnTimerExpiration timerExpiration)
		{
			// Each call adds another timer under timerAnchor, and Unlock destroys all of them.
			GameObject timeObj = NGUITools.AddChild(timerAnchor.gameObject, timerPrefab);
			TimerView timer = timeObj.GetComponent<TimerView>();
			timer.SetTimer(time, timerExpiration, TimerFrequency.Minutes);
		}

		protected void OnTimerExpiration()
		{
			Unlock();
		}

		void Lock(InvasionCellInfo info)
		{
			if (info.timeLock > 0)
			{
				AddTimer(info.timeLock, this.OnTimerExpiration);

				// add lock image
				lockView.gameObject.SetActive(true);
				lockView.SetCost(CurrencyType.GetTypeById(info.price.Key), info.price.Value.ToString());
				statusLocalizedLabel.gameObject.SetActive(false);
			}
        }

		public void Unlock()
		{
			lockView.Unlock();
			GameObjectUtil.DestroyAllChildren(timerAnchor.gameObject);
			statusLocalizedLabel.gameObject.SetActive(true);
		}

		protected void LateUpdate()
		{
			if (cellInfo == null || !cellInfo.isDirty)
			{
				return;
			}

			cellInfo.isDirty = false;

			// A zero reward clears the texture and returns before the label update, so the label
			// keeps its previous text.
			if (cellInfo.rewardQuantity == 0)
			{
				rewardTexture.mainTexture = null;
				return;
			}

			rewardTexture.mainTexture = CurrencyType.CURRENCY_SOFT.LoadCurrencyTexture();
			rewardTexture.gameObject.SetActive(true);
			rewardInvasionsLocalizedLabel.localizedText = cellInfo.rewardQuantity.ToString();
		}
	}
}
