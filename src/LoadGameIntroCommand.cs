/*
 * Finds the object tagged GameIntro, speeds up its logo animator and switches on its main
 * Animator; the work is synchronous and ends when Execute returns.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace RalveZa
{
	////////////////////////////////////////////////////////////////////////
    public class LoadGameIntroCommand : strange.extensions.command.impl.Command
    {
        public LoadGameIntroCommand() : base()
		{
		}

        #region Properties		
		[Inject(strange.extensions.context.api.ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView {get; set;}	
		#endregion
		
		#region Public		
		public override void Execute()
		{
			Logger.Log("LoadGameIntroCommand");

			var turbo = GameObject.FindGameObjectWithTag("GameIntro");
			var logoAnimator = turbo.GetComponent<IntroSequenceComponent>().turboLogoAnimator;
			// Animator.speed multiplies the playback rate, so the logo animation plays sixty times
			// faster.
			logoAnimator.speed = 60;
			var animatorRef = turbo.GetComponent<Animator>();
			animatorRef.enabled = true;
		}
		#endregion
    }
}
