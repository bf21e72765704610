using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	/// <summary>
	/// A stat bar: the fill widget is scaled to the value over the largest value any unit has for
	/// this stat, so bars of different units compare at a glance.
	/// </summary>
	[RequireComponent(typeof(AnimatedPresentableView))]
	[RequireComponent(typeof(UIWidget))]
	public class UnitStatView : View, IStatsSettable
	{
		public UIWidget barFillWidget;

		public UIWidget widget { get; protected set; }

		public AnimatedPresentableView presentableView { get; protected set; }

		/// <summary>
		/// The full scale of the bar, set from the global maximum of the stat.
		/// </summary>
		protected int globalMaxValue = 1;

		protected int currentValue;

		/// <summary>
		/// The fill fraction last shown, from 0 to 1.
		/// </summary>
		protected float percentage;

		protected override void Awake()
		{
			base.Awake();

			widget = GetComponent<UIWidget>();
			presentableView = GetComponent<AnimatedPresentableView>();
		}

		/// <summary>
		/// A maximum below one would divide by zero, so it counts as one. The bar is redrawn
		/// against the new scale.
		/// </summary>
		public void SetMaximum(int value)
		{
			globalMaxValue = Mathf.Max(1, value);
			UpdateValues(currentValue);
		}

		/// <summary>
		/// A value above the maximum fills the bar, and a negative one empties it.
		/// </summary>
		public virtual void UpdateValues(int value)
		{
			currentValue = value;
			percentage = Mathf.Clamp01((float)value / (float)globalMaxValue);

			if (barFillWidget != null)
			{
				barFillWidget.transform.localScale = new Vector3(percentage, 1, 1);
			}
		}
	}
}
