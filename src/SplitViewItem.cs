/*
 * Each time the object is enabled, it finds a presentable view on this object if none was
 * assigned, and presents it when presentOnLoad is set.
 */
namespace RalveZa
{
    using UnityEngine;
    using strange.extensions.mediation.impl;

    public class SplitViewItem : View
    {
        public BasePresentableView presentableView;
        public Transform parallaxView;
        public bool presentOnLoad = true;

        protected void OnEnable()
        {
            if(presentableView == null)
            {
                presentableView = GetComponent<BasePresentableView>();
            }

            if(presentOnLoad && presentableView != null)
            {
                presentableView.PresentView();
            }


        }
    }
}
