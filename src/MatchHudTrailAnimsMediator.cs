/*
 * Turns loot pickups, fund generation and kill-point awards into flying-number animations on
 * MatchHudTrailAnimsView. Each handler converts the tile where the event happened into HUD-local
 * coordinates, then hands the view the amount, the target player and the before and after totals.
 */
using UnityEngine;

namespace RalveZa
{
	public class MatchHudTrailAnimsMediator : ListenerMediator
	{
		[Inject]
		public MatchHudTrailAnimsView view { get; set; }

		[Inject]
		public IMatchCameraService matchCameraService { get; set; }

		[Inject]
		public IMatchPlayers matchPlayers { get; set; }

		[Inject]
		public IMatchGridService gridService { get; set; }

		[Inject]
		public LootCollectedSignal lootCollectedSignal { get; set; }

		[Inject]
		public FundsGeneratedSignal fundsGeneratedSignal { get; set; }

		[Inject]
		public IPlayerColorService playerColorService { get; set; }
		
		[Inject]
		public UnitKilledPointsAwardedSignal unitKilledPointsAwardedSignal {get; set;}
		
		protected override void RegisterListeners()
		{
			base.RegisterListeners();

			RegisterListener<LootCollectedSignalParams>(lootCollectedSignal, OnLootCollected);
			RegisterListener<FundsGeneratorCommandResult>(fundsGeneratedSignal, OnFundsGenerated);
			RegisterListener<PlayerStateModel, UnitModel, int, int>(unitKilledPointsAwardedSignal, OnUnitKilledPointsAwarded);
		}
		
		void OnLootCollected(LootCollectedSignalParams parms)
		{
			Vector3 collectionPosition = CalcHudLocalPositionFromTilePosition(parms.loot.currentTile.position);
			
			view.FundsCollectedAnim(collectionPosition, parms.collectedByPlayer, parms.loot.vo.funds, parms.initialFunds, parms.finalFunds);
		}

		void OnFundsGenerated(FundsGeneratorCommandResult result)
		{
			Vector3 generatorPosition = CalcHudLocalPositionFromTilePosition(result.unit.currentTile.position);
			
			// The flying number is the difference between the totals. Example: funds going from
			// 120 to 150 show 30.
			int value = result.finalPlayerFunds - result.initialPlayerFunds;
			view.FundsCollectedAnim(generatorPosition, result.affectedPlayer, value, result.initialPlayerFunds, result.finalPlayerFunds);
		}

		void OnUnitKilledPointsAwarded(PlayerStateModel awardedPlayer, UnitModel unitModel, int initialPoints, int newPoints)
		{
			// Units worth no points are skipped silently. Units with no owner are skipped with a
			// logged error. The point colour comes from the awarded player, not from the killed
			// unit's owner.
			if (unitModel.pointValue == 0)
				return;

			if (unitModel.owner == null)
			{
				Logger.Error("A killed unit " + unitModel + " does not have an owner! Skipping UnitKilledAddPointsAnim");
				return;
			}

			Vector3 killedUnitPosition = CalcHudLocalPositionFromTilePosition(unitModel.currentTile.position);
			Color pointColor = playerColorService.GetPlayerHUDColor(awardedPlayer.id);
			view.UnitKilledAddPointsAnim(killedUnitPosition, unitModel, awardedPlayer, initialPoints, newPoints, pointColor);
		}
		
		Vector3 CalcHudLocalPositionFromTilePosition(Point2 tilePosition)
		{
			// Goes from tile to world through the grid service, then to screen space through the
			// match camera, back to world through the HUD camera, and finally into local space
			// under the HUD UIRoot. It depends on the view's Start having set hudCamera and
			// hudUIRoot.
			Vector3 tileWorldPosition = gridService.TileToWorld(tilePosition);
			Vector3 modelWorldPosition = matchCameraService.matchCamera.WorldToScreenPoint(tileWorldPosition);
			Vector3 hudWorldPosition = view.hudCamera.ScreenToWorldPoint(modelWorldPosition);
			Vector3 hudLocalPosition = view.hudUIRoot.transform.InverseTransformPoint(hudWorldPosition);
			hudLocalPosition.z = -30f; // we need to show "above" the HUD

			return hudLocalPosition;
		}
	}
}
