using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// Takes the player back to headquarters; the button does nothing while headquarters is
	/// already the top view.
	/// </summary>
	public class HQButtonMediator_OLD : ListenerMediator
	{
		[Inject]
		public HQButtonView_OLD view { get; set; }

		[Inject]
		public INavigationService navigationService { get; set; }

		[Inject]
		public GoToHQMenuSignal goToHQMenuSignal { get; set; }

		[Inject]
		public IAudioService audioService { get; set; }

		protected override void RegisterListeners()
		{
			base.RegisterListeners();

			RegisterListener(view.hqButtonInput.inputClickSignal, OnHQButtonClicked);
		}

		private void OnHQButtonClicked(InputDetectable input)
		{
			UIViewControllerMetaData topView = navigationService.GetTopViewMeta();
			if (topView != null && topView.name == UINavigationController.ViewIdToViewName(ViewId.HEADQUARTERS))
			{
				return;
			}

			audioService.PlayDefaultButtonClickSound();
			goToHQMenuSignal.Dispatch();
		}
	}
}
