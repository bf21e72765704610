using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

namespace RalveZa
{
    /**
     * Interface used for application wide navigation that doesnt need to access properties of the component
     * just move to a destination.
     */
    public interface INavigationService
    {
        /// <summary>
        /// Describes the view at the top of the navigation stack.
        /// </summary>
        UIViewControllerMetaData GetTopViewMeta();
        bool IsViewOnStack(ViewId viewId);
        /// <summary>
        /// All later operations act on the navigation controller set here.
        /// </summary>
        void SetCurrentNavigationController(UINavigationController navigationController);
        /// <summary>
        /// Returns the component of type T on the view that was reached.
        /// </summary>
        T PerformNavigationOperation<T>(UINavigationInfo info) where T : Component;
        TView PushModalView<TView>(ViewId viewId) where TView : Component;
        void PushModalView(ViewId viewId);

        void PopModalView();
        /// <summary>
        /// Clears the stack back to the main view and then pushes viewId.
        /// </summary>
        void PopToMainAndPushView(ViewId viewId);
        void DeepLink(string path);

        /// <summary>
        /// While false, the back button does not trigger navigation.
        /// </summary>
        bool backButtonCommandEnabled { get; set; }
    }
}
