/*
 * On wake, anchors this widget to the main view's object with zero offsets, then clears the anchor
 * target. The widget thus takes its rectangle from the main view once and afterwards stops
 * following it.
 */
namespace RalveZa
{
    using UnityEngine;
    using strange.extensions.mediation.impl;

	public class ReplaySignView : View
    {
        protected override void Awake()
        {
            base.Awake();
            var widget = this.GetComponent<UIWidget>();
            widget.SetAnchor(UINavigationController.ViewByViewId(ViewId.MAINVIEW).view.gameObject, 0, 0, 0, 0);
            widget.SetAnchor((Transform)null);
        }
    }
}
