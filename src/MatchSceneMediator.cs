/*
 * Ties EasyTouch event handling to the match scene view's lifetime. Registration subscribes the
 * input service to EasyTouch events, and removal unsubscribes them after the base removal has run.
 */
using UnityEngine;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	public class MatchSceneMediator : Mediator
	{
		[Inject]
		public MatchSceneView view { get; set; }
		
		[Inject]
		public IInputService inputService { get; set; }


		public override void OnRegister ()
		{
			inputService.RegisterEasyTouchEvents ();
		}

		public override void OnRemove ()
		{
			base.OnRemove();
			inputService.DeregisterEasyTouchEvents ();
		}
	}
}
