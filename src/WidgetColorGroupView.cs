/*
 * Applies one color to every widget in the assigned array in a single call.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace RalveZa
{
	public class WidgetColorGroupView : View
	{
		public UIWidget[] widgets;

		public void SetColor (Color color)
		{
			foreach (UIWidget widget in widgets)
			{
				widget.color = color;
			}
		}
	}
}
