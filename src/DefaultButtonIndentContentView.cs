/*
 * Sizes and anchors a button's indent content (an optional icon and label) according to the sizing
 * mode passed to UpdateAnchors. In the fixed modes the widget stretches to fill its parent and the
 * label's right edge follows it. In the scale-to-content modes the widget is detached from its
 * parent and given an explicit width that is measured from its label and icon.
 */
using UnityEngine;

namespace RalveZa
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(UIWidget))]
    public class DefaultButtonIndentContentView : MonoBehaviour, IAnchorsUpdatable
    {
        public UISprite icon;
        public LocalizedLabel label;

        UIWidget _widget;

        public UIWidget widget
        {
            get
            {
                if (_widget == null)
                {
                    _widget = GetComponent<UIWidget>();
                }

                return _widget;
            }
        }

        public void UpdateAnchors(DefaultButtonView.IndentSizingLogic sizingLogic)
        {
            // The Free variants lay out the content the same way as their plain counterparts; only
            // the button decides what differs between them.
            if (sizingLogic == DefaultButtonView.IndentSizingLogic.Fixed || sizingLogic == DefaultButtonView.IndentSizingLogic.FreeFixed)
            {
                widget.SetAnchor(transform.parent.gameObject, 0, 0, 0, 0);

                if (label != null)
                {
                    label.label.rightAnchor.target = gameObject.transform;
                    label.label.rightAnchor.absolute = 0;
                }
            }
            else if (sizingLogic == DefaultButtonView.IndentSizingLogic.ScaleToContentHorizontally || sizingLogic == DefaultButtonView.IndentSizingLogic.FreeScaleToContentHorizontally)
            {
                int width = 0;

                if (label != null)
                {
                    // The label's right anchor is released so its width can be set directly and is
                    // no longer pinned to this widget's edge.
                    label.label.rightAnchor.target = null;
                    label.label.UpdateAnchors();
                    label.label.width = 300;
                    // Measured width is the label's left offset plus its rounded printed width;
                    // for example, a left offset of 8 and a printed width of 61.6 give 8 + 62 =
                    // 70.
                    width += label.label.leftAnchor.absolute + Mathf.RoundToInt(label.label.printedSize.x); //NOTE: rightAnchor == 0 due to text alignment
                }

                if (icon != null)
                {
                    // Adds the icon's width and left offset; an icon 24 wide at offset 6 would
                    // take the example total from 70 to 100.
                    width += icon.width + icon.leftAnchor.absolute;
                }

                // Anchors are cleared before the explicit size is set, so the anchoring cannot
                // overwrite the measured width or the copied height.
                widget.SetAnchor((GameObject)null, 0, 0, 0, 0);
                widget.transform.localPosition = Vector3.zero;
                widget.height = transform.parent.GetComponent<UIWidget>().height;
                widget.width = width;
            }
        }
    }
}
