/*
 * Fills a deploy-time unit info panel with basic stats plus one clickable cell per action
 * component; clicking a cell shows that action in unitActionInfo. Calls arriving before injection
 * finishes are retried a frame later.
 */
using strange.extensions.mediation.impl;
using RalveZa;
using UnityEngine;
using System.Collections;

namespace RalveZa
{
	public class CeoDeployInfoPanelView : View
	{
		public UnitInfoBasicView basicView;
		public UIWidget primaryInfoPanel;
		public InputDetectable primaryInfoInput;
		public UIWidget secondaryInfoPanel;
		public InputDetectable secondaryInfoInput;
		public UIGrid actionsGrid;
		public GameObject actionsPrefab;
		public UnitActionCellView unitActionInfo;
		public InfoPanelPresentableView presentable;
		private UnitModel unitModel;
		private bool injectionComplete = false;

		[PostConstruct]
		public void PostConstruct()
		{
			injectionComplete = true;
		}

		IEnumerator WaitThenUpdateUnitInfo(UnitModel unitModelInput, int unitIndex)
		{
			yield return null;
			UpdateUnitInfo(unitModelInput, unitIndex);
		}

		public void UpdateUnitInfo(UnitModel unitModelInput, int unitIndex = -1) 
		{
			// Before PostConstruct runs, the call is re-issued next frame through the coroutine,
			// repeating each frame until injection completes.
			if(!injectionComplete)
			{
				StartCoroutine (WaitThenUpdateUnitInfo (unitModelInput, unitIndex));
				return;
			}

			unitModel = unitModelInput;
			basicView.UpdateUnitInfo (unitModel,-1, Color.white);
			
			int cellsCreated = 0;
			
			if (actionsGrid != null) {
				// Old cells are destroyed before rebuilding, so repeated updates do not stack
				// cells; a null grid skips the action list entirely.
				GameObjectUtil.DestroyAllChildren(actionsGrid.transform);
				
				foreach(ComponentModel compModel in unitModel.componentedUnit.GetComponents())
				{
					if(compModel is ActionComponentModel)
					{
						GameObject go = NGUITools.AddChild(actionsGrid.gameObject, actionsPrefab);
						UnitActionCellView anAlreadyExecutedActionCellView = go.GetComponent<UnitActionCellView>() as UnitActionCellView;
						anAlreadyExecutedActionCellView.PopulateActionData((ActionComponentModel)compModel);
						cellsCreated++;
						// Each new cell's click routes to OnActionClickedInCEODeploy, which reads
						// the clicked cell's action.
						anAlreadyExecutedActionCellView.inputDetectable.inputClickSignal.AddListener(OnActionClickedInCEODeploy);
					}
				}
				actionsGrid.repositionNow = true;
			}
		}

		private void OnActionClickedInCEODeploy(InputDetectable input)
		{
			UnitActionCellView actionCell = input.GetComponent<UnitActionCellView>();
			
			unitActionInfo.PopulateActionData(actionCell.associatedAction);
		}
	}
}
