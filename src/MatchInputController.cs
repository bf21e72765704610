/*
 * Registers match input with the input service for as long as this object exists. Start adds one
 * group made of the inspector-assigned input components, and a separate panning group that holds
 * only the camera input mask. OnDestroy removes both groups using the same names.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
namespace RalveZa
{
	public class MatchInputController : View 
	{
		public const string MATCH_INPUT_GROUP = "MATCH_INPUT_GROUP";
		public const string MATCH_PANNING_GROUP = "MATCH_PANNING_GROUP";
		
		public MonoBehaviour[] inputComponents;
		public MatchCameraInputMask matchCameraInputMasker;
		
		[Inject]
		public IInputService inputService{ get; set; }

		protected override void Start ()
		{
			base.Start ();

			inputService.AddInputGroup(MATCH_INPUT_GROUP, inputComponents);
			inputService.AddInputGroup(MATCH_PANNING_GROUP, new MonoBehaviour[] { matchCameraInputMasker });
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			
			inputService.RemoveInputGroup(MATCH_INPUT_GROUP);
			inputService.RemoveInputGroup(MATCH_PANNING_GROUP);
		}
		
	}
}
