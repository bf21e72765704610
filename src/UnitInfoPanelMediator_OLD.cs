/*
 * Drives the unit info panel from map input. Selecting or dragging onto a tile with a visible,
 * non-building unit animates the panel in once and refreshes it; any other tile closes it. Clicks
 * outside the play area, HideMoreInfoSignal and damage that drops a unit to zero health also close
 * it, while other damage updates the health readout. hadShownUnitInfo keeps animate-in and
 * animate-out paired, so repeated selections or closes don't replay them.
 */
using strange.extensions.mediation.impl;

namespace RalveZa
{
	public class UnitInfoPanelMediator_OLD : Mediator
	{
		[Inject]
		public UnitInfoPanelView_OLD view { get; set; }

		[Inject]
		public PlayerSelectedTileSignal tileSelectedSignal { get; set; }

		[Inject]
		public UnitDamagedSignal unitDamagedSignal { get; set; }

		[Inject]
		public ClickedOutsidePlayAreaSignal clickedOutsidePlayAreaSignal { get; set; }

		[Inject]
		public PlayerDraggedOntoTileSignal tileDraggedOntoSignal { get; set; }

		[Inject]
		public ShowMoreInfoUnitSignal showMoreInfoUnitSignal { get; set; }

		[Inject]
		public HideMoreInfoSignal hideMoreInfoSignal { get; set; }

		[Inject]
		public SetUnitMoreInfoSignal unitMoreInfoSignal { get; set; }

		[Inject]
		public ICurrentMatchService currentMatchService { get; set; }

		[Inject]
		public IPlayerCommandService playerCommandService { get; set; }

		[Inject]
		public IAttachmentFactory attachmentFactory { get; set; }

		private bool hadShownUnitInfo = false;

		public override void OnRegister()
		{
			base.OnRegister();
			hadShownUnitInfo = false;
			view.Clear();
			tileSelectedSignal.AddListener(OnTileSelected);
			tileDraggedOntoSignal.AddListener(OnTileSelected);
			clickedOutsidePlayAreaSignal.AddListener(OnOutsidePlayAreaSelected);
			hideMoreInfoSignal.AddListener(RemoveUnitInfo);
			unitDamagedSignal.AddListener(OnUintDamaged);
		}

		public override void OnRemove()
		{
			base.OnRemove();
			tileSelectedSignal.RemoveListener(OnTileSelected);
			tileDraggedOntoSignal.RemoveListener(OnTileSelected);
			clickedOutsidePlayAreaSignal.RemoveListener(OnOutsidePlayAreaSelected);
			hideMoreInfoSignal.RemoveListener(RemoveUnitInfo);
			unitDamagedSignal.RemoveListener(OnUintDamaged);
		}

		private void OnTileSelected(TileModel tileModel)
		{
			if (tileModel == null)
			{
				return;
			}
			// While Ftue.isFtueFlow is set, selections are ignored and the panel stays as it is.
			if (Ftue.isFtueFlow)
			{
				return;
			}
			// Visibility is checked against the current player's vision, so a tile whose unit that
			// player can't see closes the panel.
			PlayerStateModel currentPlayerState = currentMatchService.currentMatch.state.currentPlayerState;
			if (tileModel.unit != null && currentPlayerState.vision.IsUnitVisible(tileModel.unit) && !tileModel.unit.isBuilding)
			{
				if (!hadShownUnitInfo)
				{
					view.AnimateInUnitInfo();
				}
				hadShownUnitInfo = true;
				view.UpdateUnitInfo(tileModel.unit);
				// The unit is also published on SetUnitMoreInfoSignal, which
				// UnitInfoPanelUIMediator_OLD listens to.
				unitMoreInfoSignal.Dispatch(tileModel.unit);
			}
			else
			{
				RemoveUnitInfo();
			}
		}

		private void RemoveUnitInfo()
		{
			// Clear runs every time, but animate-out plays only if an animate-in came before it.
			view.Clear();
			if (hadShownUnitInfo)
			{
				view.AnimateOutUnitInfo();
			}
			hadShownUnitInfo = false;
		}

		private void OnUintDamaged(int uid, int newHealth)
		{
			// Health at or below zero closes the panel. Above zero, the view updates only if uid
			// matches the unit it is showing.
			if (newHealth <= 0)
			{
				RemoveUnitInfo();
			}
			else
			{
				view.UpdateUnitHealth(uid, newHealth);
			}
		}

		private void OnOutsidePlayAreaSelected()
		{
			RemoveUnitInfo();
		}
	}
}
