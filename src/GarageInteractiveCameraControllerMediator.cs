/*
 * Forwards garage scene drag start, drag and drag end gesture signals to the camera controller
 * view, passing each gesture's position and delta; the view's drag methods hold the movement
 * logic.
 */
using UnityEngine;



namespace RalveZa
{
	public class GarageInteractiveCameraControllerMediator : ListenerMediator
	{

		[Inject]
		public GarageInteractiveCameraControllerView view { get; set; }
		[Inject]
		public GarageSceneOnDragStartSignal onDragStartSignal { get; set; }
		[Inject]
		public GarageSceneOnDragSignal onDragSignal { get; set; }
		[Inject]
		public GarageSceneOnDragEndedSignal onDragEndedSignal { get; set; }

		protected override void RegisterListeners()
		{
			base.RegisterListeners();
			RegisterListener<Gesture>(onDragStartSignal, OnDragStart);
			RegisterListener<Gesture>(onDragSignal, OnDrag);
			RegisterListener<Gesture>(onDragEndedSignal, OnDragEnded);

		}

		private void OnDragStart (Gesture gesture)
		{
			// Start is forwarded like any drag, since the view's OnDragStart simply calls OnDrag.
			view.OnDragStart (gesture.position, gesture.deltaPosition);
		}

		private void OnDrag(Gesture gesture)
		{
			view.OnDrag (gesture.position, gesture.deltaPosition);
		}

		private void OnDragEnded(Gesture gesture)
		{
			view.OnDragEnded (gesture.position, gesture.deltaPosition);
		}
			
	}
}
