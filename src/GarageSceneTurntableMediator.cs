/*
 * Forwards the three drag gesture signals to the turntable view, passing the touch position and
 * delta of each gesture. Drag start and drag movement are passed on only for single-touch
 * gestures, while drag end is always passed on. The listeners are added with the mediator's
 * lifecycle.
 */
namespace RalveZa
{
    public class GarageSceneTurntableMediator : ListenerMediator
    {
        [Inject] public GarageSceneTurntableView view { get; set; }

        [Inject] public GarageSceneOnDragStartSignal onDragStartSignal { get; set; }

        [Inject] public GarageSceneOnDragSignal onDragSignal { get; set; }

        [Inject] public GarageSceneOnDragEndedSignal onDragEndedSignal { get; set; }

        protected override void RegisterListeners()
        {
            base.RegisterListeners();
            
            RegisterListener<Gesture>(onDragStartSignal, OnDragStart, ListenerMediationEvent.AddWithMediatorLifecycle, ListenerMediationEvent.RemoveOnMediatorSensitive);
            RegisterListener<Gesture>(onDragSignal, OnDrag, ListenerMediationEvent.AddWithMediatorLifecycle, ListenerMediationEvent.RemoveOnMediatorSensitive);
            RegisterListener<Gesture>(onDragEndedSignal, OnDragEnded, ListenerMediationEvent.AddWithMediatorLifecycle, ListenerMediationEvent.RemoveOnMediatorSensitive);
        }

        void OnDragStart(Gesture gesture)
        {
            // Two-finger gestures are ignored here, so they neither start nor steer the rotation.
            if (gesture.touchCount != 1)
            {
                return;
            }
            
            view.OnDragStart(gesture.position, gesture.deltaPosition);
        }

        void OnDrag(Gesture gesture)
        {
            if (gesture.touchCount != 1)
            {
                return;
            }
            
            view.OnDrag(gesture.position, gesture.deltaPosition);
        }

        void OnDragEnded(Gesture gesture)
        {
            // The end is forwarded whatever the touch count is, so the view always leaves the
            // dragging state and starts its release spin.
            view.OnDragEnded(gesture.position, gesture.deltaPosition);
        }
    }
}
