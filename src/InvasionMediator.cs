using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// Opens the invasion menu from the battles menu's invasion entry, unless the feature is
	/// locked.
	/// </summary>
	public class InvasionMediator : ListenerMediator
	{
		[Inject]
		public InvasionView view { get; set; }

		[Inject]
		public INavigationService navigationService { get; set; }

		[Inject]
		public IAudioService audioService { get; set; }

		protected override void RegisterListeners()
		{
			base.RegisterListeners();

			RegisterListener(view.invasionButton.inputClickSignal, OnInvasionClicked);
		}

		private void OnInvasionClicked(InputDetectable input)
		{
			if (view.invasionLockScrim.activeSelf)
			{
				return;
			}

			audioService.PlayDefaultButtonClickSound();
			navigationService.PushModalView(ViewId.INVASION);
		}
	}
}
