/*
 * Declares navigation signals and UINavigationInfo, which bundles an operation type, target and
 * parent view ids, an animation flag and a view name for UINavigationInfoSignal. A separate signal
 * pairs a PresentState with a BasePresentableView.
 */
using strange.extensions.signal.impl;

namespace RalveZa
{
    // signals that dispatch information for the graph
    public class UINavigationReadySignal : Signal
    {
        
    }

    /// <summary>
    /// Carries the same operation, view and flag values as UINavigationInfo, but without a parent
    /// view or a name.
    /// </summary>
    public class UINavigationSignal : Signal<UINavigationOperationType, ViewId, bool>
    {
        
    }

    public class UINavigationInfo
    {
        public UINavigationInfo() { }
        /// <summary>
        /// Only the operation type is required; both view ids default to the ViewId with value 0,
        /// and animated defaults to true.
        /// </summary>
        public UINavigationInfo(UINavigationOperationType operationType, ViewId viewId = 0, bool animated = true, ViewId parentViewId = 0)
        {
            this.operationType = operationType;
            this.viewId = viewId;
            this.animated = animated;
            this.parentViewId = parentViewId;
        }
        
        public UINavigationOperationType operationType;
        public ViewId viewId;
        public ViewId parentViewId;
        public bool animated;
        /// <summary>
        /// Neither constructor sets this, so it stays an empty string unless assigned afterwards.
        /// </summary>
        public string viewName = string.Empty;
    }
    
    public class UINavigationInfoSignal : Signal<UINavigationInfo> { }
    
    // signal to record view state for history
    public class UINavigationPresentableStateChangeSignal : Signal<PresentState, BasePresentableView>
    {
        
    }
}
