/*
 * Switches touch handling between EasyTouch gestures and NGUI input whenever the dragging-enabled
 * signal fires. The listener is added with the mediator's lifecycle. Enabling turns EasyTouch on,
 * turns its NGUI mode off, and registers the input service's events and the given gesture target;
 * disabling reverses each of those steps for the same target.
 */
namespace RalveZa
{
    public class GarageSceneMediator : ListenerMediator
    {
        [Inject] public GarageSceneView view { get; set; }

        [Inject] public IInputService inputService { get; set; }

        [Inject] public GarageSceneSetDraggingEnabledSignal setDraggingEnabledSignal { get; set; }

        protected override void RegisterListeners()
        {
            base.RegisterListeners();
            
            RegisterListener<bool, GestureDetectable>(setDraggingEnabledSignal, OnSetDraggingEnabled, ListenerMediationEvent.AddWithMediatorLifecycle, ListenerMediationEvent.RemoveOnMediatorSensitive);
        }

        /// <summary>
        /// Callers should pass the same GestureDetectable when enabling and disabling, because
        /// deregistration applies only to the target it is given.
        /// </summary>
        void OnSetDraggingEnabled(bool setEnabled, GestureDetectable gestureDetectable)
        {
            if (setEnabled)
            {
                EasyTouch.instance.enable = true;
                EasyTouch.instance.enabledNGuiMode = false;
                inputService.RegisterEasyTouchEvents();
                inputService.RegisterForGestures(gestureDetectable);
            }
            else
            {
                EasyTouch.instance.enable = false;
                EasyTouch.instance.enabledNGuiMode = true;
                inputService.DeregisterEasyTouchEvents();
                inputService.DeregisterForGestures(gestureDetectable);
            }
        }
    }
}
