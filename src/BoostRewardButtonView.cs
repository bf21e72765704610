using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	/// <summary>
	/// The boost button beside a currency reward: with a soft currency booster running it shows
	/// the extra amount the booster adds, otherwise it offers boosters. Enabling or disabling the
	/// component shows or hides the button.
	/// </summary>
	public class BoostRewardButtonView : View
	{
		public InputDetectable inputDetectable;
		public LocalizedLabel amountLabel;
		public GameObject boostActiveContainer;
		public GameObject boostInactiveContainer;

		public bool isBoostActive { get; private set; }

		protected void OnEnable()
		{
			SetButtonVisible(true);
		}

		protected void OnDisable()
		{
			SetButtonVisible(false);
		}

		public void Setup(int boostAmount, bool boostActive)
		{
			isBoostActive = boostActive;
			if (amountLabel != null)
			{
				amountLabel.SetLabel("+{0}", boostAmount);
			}
			if (boostActiveContainer != null)
			{
				boostActiveContainer.SetActive(boostActive);
			}
			if (boostInactiveContainer != null)
			{
				boostInactiveContainer.SetActive(!boostActive);
			}
		}

		/// <summary>
		/// The amount is held back until the reward itself has been revealed.
		/// </summary>
		public void ShowAmount(bool show)
		{
			if (amountLabel != null)
			{
				amountLabel.gameObject.SetActive(show);
			}
		}

		private void SetButtonVisible(bool visible)
		{
			if (inputDetectable != null)
			{
				inputDetectable.gameObject.SetActive(visible);
			}
		}
	}
}
