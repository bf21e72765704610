/*
 * Routes the garage scene's input: a click goes straight to the view's OnSceneClick, while drag
 * gestures are re-dispatched as injected garage drag signals that other mediators, such as the
 * camera controller's, listen to.
 */
using UnityEngine;

namespace RalveZa
{
	public class GarageSceneInputMediator : ListenerMediator
	{
		[Inject]
		public GarageSceneInputView view { get; set; }
		[Inject]
		public GarageSceneOnDragStartSignal onDragStartSignal { get; set; }
		[Inject]
		public GarageSceneOnDragSignal onDragSignal { get; set; }
		[Inject]
		public GarageSceneOnDragEndedSignal onDragEndedSignal { get; set; }

		protected override void RegisterListeners()
		{
			base.RegisterListeners();

			// Each detectable is optional; when one is missing, that kind of input is simply left
			// unhandled.
			if(view.inputDetectable != null)
			{
				RegisterListener<InputDetectable>(view.inputDetectable.inputClickSignal, view.OnSceneClick);
			}

			if(view.gestureDetectable != null)
			{
				RegisterListener<GestureDetectable, Gesture>(view.gestureDetectable.gestureDragStartedSignal, GestureOnDragStart);
				RegisterListener<GestureDetectable, Gesture>(view.gestureDetectable.gestureDragSignal, GestureOnDrag);
				RegisterListener<GestureDetectable, Gesture>(view.gestureDetectable.gestureDragEndedSignal, GestureOnDragEnded);
			}
		}

		private void GestureOnDragStart(GestureDetectable gd, Gesture gesture)
		{
			// Null gestures are dropped here so the drag signal listeners always receive a
			// gesture.
			if(gesture == null)
			{
				return;
			}
			onDragStartSignal.Dispatch (gesture);
		}

		private void GestureOnDrag(GestureDetectable gd, Gesture gesture)
		{
			if(gesture == null)
			{
				return;
			}
			onDragSignal.Dispatch (gesture);
		}

		private void GestureOnDragEnded(GestureDetectable gd, Gesture gesture)
		{
			if(gesture == null)
			{
				return;
			}
			onDragEndedSignal.Dispatch (gesture);
		}
		
	}
}
