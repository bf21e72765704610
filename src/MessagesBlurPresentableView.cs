/*
 * Hide variant of the blur view that, when the base class recorded garageWasVisible, dispatches
 * the signal that shows the garage scene again, then runs the normal hide coroutine.
 */
namespace RalveZa
{
    using System.Collections;
    using strange.extensions.injector;
    using System;

    public class MessagesBlurPresentableView : BlurPresentableView
    {
        [Inject]
        public GarageToggleSceneVisibilitySignal toggleGarageSceneVisibilitySignal { get; set; }

        protected override IEnumerator InternalHideViewCoroutine(bool animate, Action onComplete)
        {
            if (garageWasVisible)
            {
                toggleGarageSceneVisibilitySignal.Dispatch(true);
            }

            return base.InternalHideViewCoroutine(animate, onComplete);
        }
    }
}
