/*
 * A badge holding a localized label. Its presentable view and widget are fetched from the same
 * GameObject on first use and cached, and RequireComponent guarantees both exist.
 */
using UnityEngine;

namespace RalveZa
{
    [RequireComponent(typeof(AnimatedPresentableView))]
    [RequireComponent(typeof(UIWidget))]
    public class UnitMoreInfoBadgeView : MonoBehaviour
    {
        public LocalizedLabel contentLabel;

        AnimatedPresentableView _presentableView;
        UIWidget _widget;

        public AnimatedPresentableView presentableView { 
            get 
            {
                // Unity's == null is also true for a destroyed component, so a lost reference is
                // looked up again here.
                if (_presentableView == null)
                {
                    _presentableView = GetComponent<AnimatedPresentableView>();
                }
                return _presentableView;
            }
        }

        public UIWidget widget { 
            get 
            {
                if (_widget == null)
                {
                    _widget = GetComponent<UIWidget>();
                }
                return _widget;
            }
        }
    }
}
