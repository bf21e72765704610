/*
 * Sets the daily quest button's highlight once, when configuration is ready, and registers a click
 * handler on the button.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace RalveZa
{
	public class DailyQuestMenuButtonMediator : ListenerMediator 
	{
		public DailyQuestMenuButtonMediator() : base(){}
			
		[Inject]
		public DailyQuestMenuButtonView view { get; set; }

		[Inject]
		public INavigationService navigationService { get; set; }

		[Inject]
		public IQuestService questService { get; set; }

		protected override void OnConfigReady ()
		{
			base.OnConfigReady ();
			// Lit when the quest service reports a new or completed daily quest. Nothing here
			// refreshes it later.
			view.SetQuestAvailable (questService.HasNewOrCompletedDailyQuest());
		}

		protected override void RegisterListeners ()
		{
			base.RegisterListeners ();
			RegisterListener<InputDetectable>(view.button.inputDetectable.inputClickSignal, OnButtonClicked);
		}

		private void OnButtonClicked(InputDetectable input)
		{
		}

	}

}
