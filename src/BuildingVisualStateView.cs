/*
 * Drives the animators of every visual part of one building from game signals. Init must be called
 * first with the building's view: it caches the view and model and subscribes four signals, which
 * OnDestroy unsubscribes. Tile selection, hits on the building's unit, turn start and capture each
 * set parameters or play states on all parts. DeathFadeOutCoroutine plays the destruction and
 * waits for it to end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
    public class BuildingVisualStateView : View
    {
        BuildingView buildingView;
        BuildingModel buildingModel;
        
        [Inject]
        public PlayerSelectedTileSignal playerSelectedTileSignal { get; set; }

        [Inject]
        public UnitDamagedSignal unitDamagedSignal { get;set; }

        [Inject]
        public StartPlayerTurnSignal startPlayerTurnSignal { get;set; }

        [Inject]
        public BuildingCapturedSignal buildingCapturedSignal { get; set; }

        /// <summary>
        /// Read from the prefab settings on each access, so it needs buildingView to have been set
        /// by Init.
        /// </summary>
        List<BuildingVisualPartInfo> visualParts
        {
            get
            {
                return buildingView.prefabSettings.visualSettings.visualParts;
            }
        }

        public void Init(BuildingView view)
        {
            buildingView = view;
            buildingModel = view.associatedBuilding;
            startPlayerTurnSignal.AddListener(OnPlayerTurnStarted);
            playerSelectedTileSignal.AddListener(PlayerSelectedTileSignal);
            unitDamagedSignal.AddListener(OnUnitDamaged);

            buildingCapturedSignal.AddListener(OnBuildingCaptured);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            playerSelectedTileSignal.RemoveListener(PlayerSelectedTileSignal);
            unitDamagedSignal.RemoveListener(OnUnitDamaged);
            startPlayerTurnSignal.RemoveListener(OnPlayerTurnStarted);
            buildingCapturedSignal.RemoveListener(OnBuildingCaptured);
        }

        private void PlayerSelectedTileSignal(TileModel selectedBuildingModel)
        {
            // True only when the selected tile's terrain is this view's BuildingModel; a null
            // tile, as on deselection, clears is_selected on all parts.
            bool isSelected = selectedBuildingModel != null && selectedBuildingModel.terrain is BuildingModel && buildingModel == (BuildingModel)selectedBuildingModel.terrain;

            foreach (var visualPart in visualParts)
            {
                visualPart.animator.SetBool("is_selected", isSelected);
            }
        }

        void OnUnitDamaged(int uid, int newHealth)
        {
            // The damage signal fires for every unit, so it is filtered by the uid of the unit
            // tied to this building; playing from time 0 restarts the hit flash on repeated hits.
            if (buildingModel.associatedUnitBuilding.uid != uid) return;
            foreach (var visualPart in visualParts)
            {
                visualPart.animator.Play("highlight_hit", 0, 0.0f);
            }
        }

        void OnPlayerTurnStarted(BattleFlowBlackboard battleFlowBlackboard)
        {
            foreach (var visualPart in visualParts)
            {
                visualPart.animator.SetBool("is_active", true);
                visualPart.animator.SetBool("is_selected", false);
            }
        }

        void OnBuildingCaptured(UnitModel unitModel, BuildingModel buildingModel)
        {
            // The parameter shadows the field, so this.buildingModel is this view's building, and
            // the two are matched by uid.
            if (this.buildingModel.uid != buildingModel.uid) return;

            Logger.Debug("OnBuildingCaptured" + buildingModel);

            foreach (var visualPart in visualParts)
            {
                visualPart.animator.SetBool("is_active", false);
                visualPart.animator.SetBool("is_enemy", this.buildingModel.team == PlayerTeam.Enemy);
            }
        }

		public IEnumerator DeathFadeOutCoroutine ()
		{
			// Triggers on_destroyed on all parts, then polls only the first part's layer 0 each
			// frame until it is in the destroyed state past 95% of its normalized time; with no
			// parts the coroutine ends at once.
			if (visualParts.Count == 0) yield break;
			foreach (var visualPart in visualParts)
			{
				visualPart.animator.SetTrigger("on_destroyed");
			}

			var partAnimator = visualParts[0].animator;

			while (true) {
				var stateInfo = partAnimator.GetCurrentAnimatorStateInfo(0);
				if (stateInfo.IsName("destroyed") && stateInfo.normalizedTime > 0.95f)
					break;

				yield return null;
			}
		}
	}
}
