using UnityEngine;
using System.Collections.Generic;

namespace RalveZa
{
	/// <summary>
	/// Fills the invasion menu with the practice matches first and the skirmish matches after,
	/// rebuilds it when a match changes, loads a match when its cell is picked, and closes the menu.
	/// </summary>
	public class InvasionMenuMediator : ListenerMediator
	{
		[Inject]
		public InvasionMenuView view { get; set; }

		[Inject]
		public IMatchService matchService { get; set; }

		[Inject]
		public ICurrentMatchService currentMatchService { get; set; }

		[Inject]
		public INavigationService navigationService { get; set; }

		[Inject]
		public MatchOperationSignal matchOperationSignal { get; set; }

		/// <summary>
		/// Several match operations in one frame cause one rebuild, in LateUpdate.
		/// </summary>
		private bool listIsDirty;

		protected override void RegisterListeners()
		{
			base.RegisterListeners();

			RegisterListener(view.closeButton.inputClickSignal, OnCloseClicked);
			RegisterListener(matchOperationSignal, OnMatchOperation);
		}

		protected override void OnConfigReady()
		{
			base.OnConfigReady();

			listIsDirty = true;
		}

		private void OnMatchOperation(OperationType operationType, MatchVO match)
		{
			listIsDirty = true;
		}

		protected void LateUpdate()
		{
			if (!listIsDirty)
			{
				return;
			}
			listIsDirty = false;

			RefreshList();
		}

		private void RefreshList()
		{
			InvasionListViewDataSource dataSource = view.invasionListView.listViewDataSource;
			// The list's own mediator sets the data source when it registers; until then the
			// rebuild waits for the next frame.
			if (dataSource == null)
			{
				listIsDirty = true;
				return;
			}

			List<MatchVO> matches = matchService.PracticeMatches();
			matches.AddRange(matchService.SkirmishMatches());

			view.SetEmpty(matches.Count == 0);

			dataSource.SetData(matches);
			dataSource.OnCellClickedInputData = OnMatchClicked;
			view.invasionListView.Display();
		}

		private void OnMatchClicked(MatchVO match)
		{
			currentMatchService.LoadCurrentMatch(match);
		}

		private void OnCloseClicked(InputDetectable input)
		{
			navigationService.PopModalView();
		}
	}
}
