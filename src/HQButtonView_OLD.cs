using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	/// <summary>
	/// The old headquarters button of the garage screens: it holds the input that reports the
	/// button's clicks.
	/// </summary>
	[RequireComponent(typeof(AnimatedPresentableView))]
	public class HQButtonView_OLD : View
	{
		public InputDetectable hqButtonInput;
	}
}
