using UnityEngine;
using System;
using System.Collections;

namespace RalveZa
{
	/// <summary>
	/// Presents a button with a scale pop: it grows from nothing to its own scale, and shrinks back
	/// when hidden.
	/// </summary>
	[RequireComponent(typeof(UIWidget))]
	public class ButtonPresentableView : TweenPresentableView
	{
		private Vector3 restingScale = Vector3.one;

		protected override void Awake()
		{
			base.Awake();

			restingScale = transform.localScale;
		}

		protected override GoTween PresentingAnimation()
		{
			transform.localScale = Vector3.zero;

			var tween = new GoTween(transform, animationDuration, new GoTweenConfig().vector3Prop("localScale", restingScale));
			tween.easeType = GoEaseType.CubicOut;

			return tween;
		}

		protected override GoTween HidingAnimation()
		{
			var tween = new GoTween(transform, animationDuration, new GoTweenConfig().vector3Prop("localScale", Vector3.zero));
			tween.easeType = GoEaseType.CubicIn;

			return tween;
		}
	}
}
