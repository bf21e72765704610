/*
 * Debug button that opens a pass-and-play match. On click it fetches all active remote matches and
 * loads the first pass-and-play one. If none exists, or GameProperties.forcePnpNewMatch is set, it
 * creates a new match on the forced map instead. Errors from either call are shown through the
 * message service.
 */
using UnityEngine;
using System.Collections.Generic;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	public class DebugPnpButtonView : View
	{
		private InputDetectable input;
		
		[Inject]
		public IMessageService messageService { get; set; }
		[Inject]
		public IMatchService matchService { get; set; }
		[Inject]
		public ICurrentMatchService currentMatchService { get; set; }

		protected override void Awake()
		{
			base.Awake();
			input = GetComponent<InputDetectable>();
		}

		protected override void Start()
		{
			base.Start();
			input.inputClickSignal.AddListener(OnButtonClicked);
		}

		protected override void OnDestroy()
		{
			// The handler is removed before base teardown, so the click signal keeps no handler
			// for a destroyed view.
			input.inputClickSignal.RemoveListener(OnButtonClicked);
			base.OnDestroy();
		}

		private void OnButtonClicked(InputDetectable inputDetectable)
		{
			matchService.RetrieveAllActiveRemoteMatches(OnAllActiveMatchesRetrieved, (string errorMsg) =>
			{
				messageService.ShowError(errorMsg);
			});			
		}

		private void OnAllActiveMatchesRetrieved(List<MatchVO> matches)
		{
			// A null list is treated the same as finding no match.
			MatchVO pnpMatch = matches == null ? null : matches.Find(match => match.match_type == MatchType.PNP.id);
			if (pnpMatch != null && !GameProperties.forcePnpNewMatch)
			{
				currentMatchService.LoadCurrentMatch(pnpMatch);
			}
			else
			{
				matchService.CreatePassAndPlayMatch(GameProperties.forcePnpMapId, null, (match) =>
				{
					currentMatchService.LoadCurrentMatch(match);
				}, (string error) =>
				{
					messageService.ShowError(error); 
				});
			}
		}
	}
}
