/*
 * Routes a back-button press to the action set on the topmost navigation view. When the navigation
 * service has back handling switched off, the press is ignored. Otherwise the view's metadata
 * supplies either its normal or its Android function, depending on the injected button type, and
 * that function decides which signal to dispatch. A press that nothing handles, because there is
 * no top view or no branch ran, falls back to dispatching the go-to-HQ signal.
 */
using UnityEngine;
using strange.extensions.command.impl;

namespace RalveZa
{
	public class BackButtonClickedCommand : Command
	{
		public enum EBackButtonType
		{
			Normal,
			Android,
			Unknown,
		}

		[Inject]
		public GoToHQMenuSignal goToHQMenuSignal { get; set; }

		[Inject]
		public GoBackButtonSignal goBackButtonSignal { get; set; }

		[Inject]
		public TogglePauseMenuSignal togglePauseMenuSignal { get; set; }
        
		[Inject]
		public QuitRequestSignal quitRequestSignal { get; set; }

		[Inject]
		public INavigationService navigationService { get; set; }

		[Inject]
		public EBackButtonType buttonType { get; set; }

		public override void Execute()
		{
			if (navigationService.backButtonCommandEnabled == false)
			{
				return;
			}

			bool funcExecuted = false;
			UIViewControllerMetaData metadata = navigationService.GetTopViewMeta();
			if (metadata != null && metadata.view != null)
			{
				EBackButtonFunc buttonFunc = metadata.backButtonFunc;
				// Android presses use a separate per-view setting, so a view can map the hardware
				// key differently from its on-screen button.
				if (buttonType == EBackButtonType.Android)
				{
					buttonFunc = metadata.androidBackButtonFunc;
				}

				switch (buttonFunc)
				{
					case EBackButtonFunc.CodeHQ:
					
					    // Hands the press to the first View component on the view's object that
					    // implements IBackButtonEnabledView. If no component does, funcExecuted
					    // stays false and the HQ fallback runs.
					    strange.extensions.mediation.impl.View[] allMyComponents = metadata.view.gameObject.GetComponents<strange.extensions.mediation.impl.View>();
					    foreach (strange.extensions.mediation.impl.View component in allMyComponents)
					    {
					        if (component != null && component is IBackButtonEnabledView)
					        {
					            (component as IBackButtonEnabledView).DispatchBackButtonSignal();
					            funcExecuted = true;
					            break;
					        }
					    
					    }
						break;

					case EBackButtonFunc.Back:
						goBackButtonSignal.Dispatch();
						funcExecuted = true;
						break;

					case EBackButtonFunc.TogglePauseMenu:
						togglePauseMenuSignal.Dispatch();
						funcExecuted = true;
						break;

                    case EBackButtonFunc.None:
                        // None counts as handled, which suppresses the HQ fallback and makes the
                        // back button do nothing for that view.
                        funcExecuted = true; 
                        break;

                    case EBackButtonFunc.Quit:
                        funcExecuted = true;
                        quitRequestSignal.Dispatch();
                        break;
                }
			}

			//Default back button. Must be here outside of View component check.
			if (funcExecuted == false)
			{
				goToHQMenuSignal.Dispatch();
			}
		}
	}
}
