/*
 * Each frame, Update picks a strategy by adjustmentType. The vertical one maps each direct child's
 * distance from the scroll panel's center to a scale and an alpha through two editable curves.
 * Values other than Vertical and Horizontal go to an overridable hook.
 */
using UnityEngine;

namespace RalveZa
{
	public class ScaledItemGrid : MonoBehaviour
	{
		public ItemAdjustmentType adjustmentType = ItemAdjustmentType.Vertical;
		
		public UIScrollView uiScrollView;

		public AnimationCurve itemScaleCurve;
		public AnimationCurve itemAlphaCurve;

		private void Update()
		{
			if(adjustmentType == ItemAdjustmentType.Vertical)
			{
				ScaleVertically();
			}
			else if(adjustmentType == ItemAdjustmentType.Horizontal)
			{
				ScaleHorizontally();
			}
			else
			{
				ScaleCustom();
			}
		}

		private void ScaleHorizontally()
		{
			
		}

		// scale base on the item positions in the scrollview panel's Y axis
		private void ScaleVertically()
		{
			Vector3[] scrollViewPanelCorners = uiScrollView.panel.worldCorners;
			
			// The midpoint of two opposite panel corners is moved into this object's local space,
			// so it can be compared with each child's localPosition.
			Vector3 localCenterPosition = transform.InverseTransformPoint((scrollViewPanelCorners[2] + scrollViewPanelCorners[0]) * 0.5f);
			
			float viewHalfHeight = uiScrollView.panel.height * 0.5f;
			
			foreach (Transform child in transform)
			{
				UIWidget widget = child.GetComponent<UIWidget>();
				
				// Distance is divided by half the panel height and clamped. A child 100 units away
				// in a 400-high panel gives 0.5, and anything past 200 units gives 1.
				float distanceToCenter = Mathf.Clamp01(Vector3.Distance(child.localPosition, localCenterPosition) / viewHalfHeight);
	
				child.localScale = Vector3.one * itemScaleCurve.Evaluate(distanceToCenter);
				
				widget.alpha = itemAlphaCurve.Evaluate(distanceToCenter);
			}
		}

		#region Public Methods

		protected virtual void ScaleCustom()
		{
			
		}

		#endregion
	}
}
