/*
 * Drives the match HUD from match signals: the arrow over a tapped unit or tile, the unit, loot
 * and damage-preview panels, replay visibility, the turns-left label and the kill celebration.
 * RegisterListeners routes each signal to a handler, and each handler either calls MatchHudView
 * directly or dispatches a show or hide signal for the panels. Two fields carry state between
 * handlers: showingDamageExchange, which stays true for one frame after a damage preview opens,
 * and showUnitDestroyedCelebration, which a signal toggles. OnConfigReady reads the panel
 * properties, and that first read instantiates the panels before any signal uses them.
 */
using System.Collections;
using UnityEngine;

namespace RalveZa
{
	public class MatchHudMediator : ListenerMediator
	{
		[Inject]
		public MatchHudView view { get; set; }

		[Inject]
		public SetHudVisibleStateSignal setHudVisibleStateSignal { get; set; }

		[Inject]
		public HudEnabledStateChangeSignal hudEnabledStateChangeSignal { get; set; }

		[Inject]
		public SetCinematicModeSignal setCinematicModeSignal { get; set; }

		[Inject]
		public ShowArrowOnUnitSignal showArrowOnUnitSignal { get; set; }

		[Inject]
		public ShowArrowOnTileSignal showArrowOnTileSignal { get; set; }

		[Inject]
		public IMessageService messageService { get; set; }

		[Inject]
		public FactoryButtonSelectedSignal factoryButtonSelectedSignal { get; set; }

		[Inject]
		public PlayerSelectedTileSignal tileSelectedSignal { get; set; }

		[Inject]
		public ShowUnitInfoSignal showUnitInfoSignal { get; set; }

		[Inject]
		public ShowUnitMoreInfoSignal showUnitMoreInfoSignal { get; set; }

		[Inject]
		public ShowUnitInfoLootSignal showUnitInfoLootSignal { get; set; }

		[Inject]
		public SetDayLabelVisibilitySignal setDayLabelVisibilitySignal { get; set; }

		[Inject]
		public HideUnitInfoSignal hideUnitInfoSignal { get; set; }

		[Inject]
		public SetUnitDestroyedCelebrationOnOffSignal setUnitDestroyedCelebrationOnOffSignal { get; set; }
		
		[Inject]
		public ShowUnitDamageExchangeSignal showUnitDamageExchangeSignal { get; set; }

		[Inject]
		public HideUnitDamageExchangeSignal hideUnitDamageExchangeSignal { get; set; }

		[Inject]
		public ClickedOutsidePlayAreaSignal clickedOutsidePlayAreaSignal { get; set; }

		[Inject]
		public IComponentedUnitFactory componentedUnitFactory { get; set; }

		[Inject]
		public ICurrentMatchService currentMatchService { get; set; }

		[Inject]
		public IMatchService matchService { get; set; }

		[Inject]
		public IMatchPlayers matchPlayers { get; set; }

		[Inject]
		public DamagePreviewPanelSignal damagePreviewPanelSignal { get; set; }

		[Inject]
		public ICombatCalculations combatCalculations { get; set; }

		[Inject]
		public UnitInfoPanelSignal unitInfoPanelSignal { get; set; }

		[Inject]
		public UnitKilledUnitSignal unitKilledUnitSignal { get; set; }

		[Inject]
		public SetDaySignal setDaySignal { get; set; }

		[Inject]
		public HideFactoryActionsSignal hideFactoryActionsSignal { get; set; }

		/// <summary>
		/// Set true when a damage preview opens and reset one frame later. WaitThenShowUnitInfo
		/// checks it after its own one-frame wait and drops the unit info request if it is still
		/// set.
		/// </summary>
		private bool showingDamageExchange = false;
		/// <summary>
		/// Toggled only by OnSetUnitDestroyedCelebrationOnOff. While it is false, OnUnitKilledUnit
		/// shows nothing.
		/// </summary>
		private bool showUnitDestroyedCelebration = true;

		protected override void RegisterListeners()
		{
			base.RegisterListeners();
			RegisterListener<bool>(setHudVisibleStateSignal, SetHudVisibleState);
			RegisterListener<bool>(setCinematicModeSignal, OnSetCinematicMode);
			RegisterListener<UnitModel, string>(showArrowOnUnitSignal, OnTapUnit);
			RegisterListener<TileModel, string>(showArrowOnTileSignal, OnTapTile);
			RegisterListener<ComponentedUnitModel>(factoryButtonSelectedSignal, OnUnitSelected);
			RegisterListener<TileModel>(tileSelectedSignal, OnTileSelected);
			RegisterListener(clickedOutsidePlayAreaSignal, OnClickedOutsidePlayArea);
			RegisterListener<DamagePreviewPanelSignalParams>(damagePreviewPanelSignal, OnDamagePreviewPanel);
			RegisterListener<UnitModel, bool>(unitInfoPanelSignal, OnUnitInfoPanel);
			RegisterListener<UnitModel, PlayerStateModel>(unitKilledUnitSignal, OnUnitKilledUnit);

			RegisterListener<int>(setDaySignal, OnSetDay);
			RegisterListener<bool>(setUnitDestroyedCelebrationOnOffSignal, OnSetUnitDestroyedCelebrationOnOff);
			RegisterListener<bool>(setDayLabelVisibilitySignal, OnSetDayLabelVisibility);
		}
		
		/// <summary>
		/// The first read of damageExchangeInfoPanelView and infoPanelView instantiates each
		/// prefab, so both panels exist and are active before any handler touches them. When
		/// Ftue.isFtueFlow is set, the day label starts hidden.
		/// </summary>
		protected override void OnConfigReady()
		{
			base.OnConfigReady();
			messageService.AddDialogContainer("MATCH_DIALOG_CONTAINER", view.dialogContainer);
			view.damageExchangeInfoPanelView.gameObject.SetActive(true);
			view.infoPanelView.gameObject.SetActive(true);
			if(Ftue.isFtueFlow)
				view.dayLabel.gameObject.SetActive(false);
		}

		protected override void OnDisable ()
		{
			// Dispatches false on hudEnabledStateChangeSignal before the base class runs its own
			// OnDisable.
			this.hudEnabledStateChangeSignal.Dispatch(false);
			base.OnDisable();
		}

		void OnSetCinematicMode(bool newState)
		{
			if(newState)
				PrepareForReplay();
			else
				ResetHudVisibilityAfterReplay();
		}

		void SetHudVisibleState(bool newState)
		{
			view.SetHudVisibilityState(newState);
		}

		public void PrepareForReplay()
		{
			view.SetHudToReplayState(true);
		}

		public void ResetHudVisibilityAfterReplay()
		{
			view.SetHudToReplayState(false);
		}

		void OnTapUnit(UnitModel unitModel, string locKey)
		{
			// A null unit removes the arrow. Otherwise the arrow points at the unit's current tile
			// with the given label.
			if(unitModel == null)
				view.PointToTile(null, string.Empty);
			else
				ShowArrowOnTile(unitModel.currentTile, locKey);
		}

		void OnTapTile(TileModel tileModel, string locKey)
		{
			// A tile with no terrain is treated like a null tile, and the arrow is removed.
			if(tileModel == null || tileModel.terrain == null)
				view.PointToTile(null, string.Empty);
			else
				ShowArrowOnTile(tileModel, locKey);
		}

		void ShowArrowOnTile(TileModel tileModel, string label)
		{
			// Maps the grid position to world space: x gets 0.8 added, and grid y becomes negative
			// z after 0.5 is added. Example: tile (3, 2) gives (3.8, 0, -2.5).
			Vector3 tilePos = new Vector3(tileModel.position.x + 0.8f, 0, -(tileModel.position.y + 0.5f));
			view.PointToTile(tilePos, label);
		}

		void OnUnitSelected(ComponentedUnitModel unit)
		{
			// Selecting a unit from a factory button closes any damage preview, then dispatches
			// the extended info for that unit's model.
			RemoveDamageExchange();
			showUnitMoreInfoSignal.Dispatch(unit.unitModel);
		}

		void OnUnitDeselected()
		{
			RemoveUnitInfo();
		}
		
		/// <summary>
		/// A visible unit takes priority over loot, and a tile with neither hides the unit panel.
		/// While the damage preview is presented, tapping a non-ally unit is ignored so the preview
		/// stays. An allied unit goes on to the delayed unit info.
		/// </summary>
		void OnTileSelected(TileModel tileModel)
		{
			if (tileModel == null)
				return;
			
			// Visibility is judged from the state of the player whose turn it is.
			PlayerStateModel playerState = currentMatchService.currentMatch.state.currentPlayerState;
			
			if(tileModel.unit != null && playerState.vision.IsUnitVisible(tileModel.unit))
			{
				if (view.damageExchangeInfoPanelView.presentable.state == PresentState.Presented && !(tileModel.unit.team.id == PlayerTeam.Ally.id))
					return;
				ShowUnitInfo(tileModel.unit);
			}
			else if (tileModel.loot != null)
				ShowLootInfo(tileModel.loot);
			else
				RemoveUnitInfo();
		}

		void ShowUnitInfo(UnitModel unitModel)
		{
			StartCoroutine(WaitThenShowUnitInfo(unitModel));
		}

		/// <summary>
		/// Waits one frame, then drops the request if a damage preview opened within that frame or
		/// if the unit is null. Otherwise it closes the damage preview first, so the two panels are
		/// not shown together.
		/// </summary>
		IEnumerator WaitThenShowUnitInfo(UnitModel unitModel)
		{
			yield return null;
			
			if (showingDamageExchange)
				yield break;

			if (unitModel == null)
				yield break;

			RemoveDamageExchange();

			showUnitInfoSignal.Dispatch(unitModel);
		}
		
		/// <summary>
		/// Unlike units, loot is shown at once with no one-frame wait, after closing the damage
		/// preview.
		/// </summary>
		void ShowLootInfo(LootModel lootModel)
		{
			if (lootModel == null)
				return;
			
			RemoveDamageExchange();
			
			showUnitInfoLootSignal.Dispatch(lootModel);
		}
		
		void OnClickedOutsidePlayArea()
		{
			RemoveUnitInfo();
			RemoveDamageExchange();
		}

		void RemoveUnitInfo()
		{
			hideUnitInfoSignal.Dispatch();
		}

		void OnUnitInfoPanel(UnitModel unitModel, bool showPanel)
		{
			// false hides the unit panel. true goes through the one-frame delayed path in
			// ShowUnitInfo.
			if(!showPanel)
			{
				RemoveUnitInfo();
				return;
			}
			else
			{
				ShowUnitInfo(unitModel);
			}
		}

		void OnDamagePreviewPanel(DamagePreviewPanelSignalParams damageParams)
		{
			if(!damageParams.showPanel)
			{
				RemoveDamageExchange();
				return;
			}
			else
			{
				ShowDamageExchange(damageParams);
			}
		}

		/// <summary>
		/// With no attack model there is no boost. Otherwise combatCalculations decides whether the
		/// attacker's attack on the defender counts as effective.
		/// </summary>
		bool IsAttackBoosted(DamagePreviewPanelSignalParams damageParams)
		{
			if(damageParams.attackModelForAttackAgainstDefender == null)
				return false;

			bool attackerAttackBoosted = combatCalculations.IsEffectiveAttack(damageParams.attackerUnit, damageParams.defenderUnit, damageParams.attackModelForAttackAgainstDefender);
			return attackerAttackBoosted;
		}

		/// <summary>
		/// Same check as IsAttackBoosted with the roles swapped: it asks whether the defender's
		/// counterattack on the attacker is effective.
		/// </summary>
		bool IsCounterattackBoosted(DamagePreviewPanelSignalParams damageParams)
		{
			if(damageParams.attackModelForAttackAgainstAttacker == null)
				return false;

			bool attackerAttackBoosted = combatCalculations.IsEffectiveAttack(damageParams.defenderUnit, damageParams.attackerUnit, damageParams.attackModelForAttackAgainstAttacker);
			return attackerAttackBoosted;
		}

		void ShowDamageExchange(DamagePreviewPanelSignalParams damageParams)
		{
			// Both units are required, otherwise nothing happens. It then hides the unit info and
			// factory actions, dispatches the preview with both boost flags, and starts the
			// one-frame flag coroutine.
			if(damageParams.attackerUnit == null || damageParams.defenderUnit == null)
				return;

			RemoveUnitInfo();
			hideFactoryActionsSignal.Dispatch(false);
			showUnitDamageExchangeSignal.Dispatch(damageParams, IsAttackBoosted(damageParams), IsCounterattackBoosted(damageParams));
			StartCoroutine(SetShowingDamageExchangeStatus());
		}

		/// <summary>
		/// Sets the flag at once and clears it after exactly one frame.
		/// </summary>
		IEnumerator SetShowingDamageExchangeStatus()
		{
			showingDamageExchange = true;
			yield return null;
			showingDamageExchange = false;
		}
		
		void RemoveDamageExchange()
		{
			hideUnitDamageExchangeSignal.Dispatch();
		}

		void OnSetDay(int day)
		{
			// The day argument is not used. The label text is recomputed from the current match's
			// vo through TurnsLeftString.
			view.dayLabel.SetLabel(matchService.TurnsLeftString(currentMatchService.currentMatch.vo));
		}

		void OnSetDayLabelVisibility(bool visible)
		{
			view.dayLabel.gameObject.SetActive(visible);
		}

		void OnSetUnitDestroyedCelebrationOnOff(bool enabled)
		{
			showUnitDestroyedCelebration = enabled;
		}

		void OnUnitKilledUnit(UnitModel killed, PlayerStateModel owner)
		{
			MatchModel match = currentMatchService.currentMatch;
			PlayerStateModel currentTurnPlayerState = match.state.currentPlayerState;
			// A celebration is shown only when the player whose turn it is, compared by reference,
			// is the local player.
			bool noCelebrationOnVillainTurn = matchPlayers.localPlayer == currentTurnPlayerState ? false : true;
			if (noCelebrationOnVillainTurn || !showUnitDestroyedCelebration)
				return;
			
			// The point value is read through the killed unit's componented unit. A value of zero
			// shows nothing. Example: a Dravavik unit worth 5 leads to ShowCelebrationMessage(2,
			// 5).
			int bonusPointMultiplier = 1;
			int pointValue = killed.componentedUnit.unitModel.pointValue;
			// Killing a Dravavik unit doubles the multiplier passed to the celebration.
			if (killed.isDravavik)
				bonusPointMultiplier = 2;
			
			if (pointValue == 0)
				return;

			view.unitDeathCelebrationView.ShowCelebrationMessage(bonusPointMultiplier, pointValue);
		}
	}
}
