/*
 * Drives the unit info panel from signals. Show-unit, show-more-info, show-loot and hide requests
 * each arrive through a registered listener, and clicks on the panel's info inputs toggle the
 * secondary panel. Unit requests go through a coroutine that waits one frame and drops all but the
 * newest request in a burst. The surviving request presents the view, pushes the unit into it and
 * rebuilds the stat cells. Stat cells are built in a fixed order through view methods that stack
 * each cell below the previous one using the view's running totalHeight, which then sizes the
 * secondary panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
	public class UnitInfoPanelMediator : ListenerMediator
	{
		/// <summary>
		/// Set by UpdateUnitInfo and read by the stat and status helpers, so those helpers must run
		/// after it.
		/// </summary>
		private UnitModel unitModel = null;
		private int requestNumber = 0;

		[Inject] public UnitInfoPanelView view { get; set; }
		[Inject] public IAuraService auraService { get; set; }
		[Inject] public IAudioService audioService { get; set; }
		[Inject] public ShowUnitInfoSignal showUnitInfoSignal { get; set; }
		[Inject] public ShowUnitMoreInfoSignal showUnitMoreInfoSignal { get; set; }
		[Inject] public ShowUnitInfoLootSignal showUnitInfoLootSignal { get; set; }
		[Inject] public HideUnitInfoSignal hideUnitInfoSignal { get; set; }
		[Inject] public IMatchPlayers matchPlayers { get; set; }
		[Inject] public IVersionedKeyedGameDataProvider<ComponentEffectVO> componentEffectData { get; set; }
		[Inject] public IPlayerColorService playerColorService { get; set; }

		protected override void RegisterListeners()
		{
			base.RegisterListeners();

			// Either input may be unassigned, so each one is registered only if present; both
			// toggle the same secondary panel.
			if (view.primaryInfoInput != null) {
				RegisterListener<InputDetectable>(view.primaryInfoInput.inputClickSignal, OnMoreInfo);
			}
			if (view.secondaryInfoInput != null) {
				RegisterListener<InputDetectable>(view.secondaryInfoInput.inputClickSignal, OnMoreInfo);
			}

			RegisterListener<UnitModel>(showUnitInfoSignal, OnShowUnitInfo);
			RegisterListener<UnitModel>(showUnitMoreInfoSignal, OnShowUnitMoreInfo);
			RegisterListener<LootModel>(showUnitInfoLootSignal, OnShowLootInfo);
			RegisterListener(hideUnitInfoSignal, OnHideUnitInfo);
		}

		/// <summary>
		/// The secondary panel is closed before the main view. Only a fully presented view gets the
		/// animated hide and sound; in any other state the contents are simply switched off.
		/// </summary>
		private void OnHideUnitInfo()
		{
			if (view.presentable.showingSecondary) {
				view.presentable.HideSecondaryInfo(view.secondaryInfoPanel, true);
			}
			if (view.presentable.state == PresentState.Presented) {
				audioService.PlayFX("Sounds/ui/scroll");
				view.presentable.HideView(true, null);
			} else {
				view.contents.SetActive(false);
			}
		}

		/// <summary>
		/// Toggles the secondary panel. The primary input's collider is disabled while the
		/// secondary panel is open and re-enabled when it closes; ShowUnitInfoCoroutine and
		/// UpdateUnitInfo keep the same rule.
		/// </summary>
		private void OnMoreInfo(InputDetectable input)
		{
			if (view.presentable.showingSecondary == false) {
				audioService.PlayFX("Sounds/ui/randchirp");
				view.presentable.ShowSecondaryInfo(view.secondaryInfoPanel);
				view.primaryInfoInput.GetComponent<BoxCollider>().enabled = false;
			} else {
				audioService.PlayFX("Sounds/ui/scroll");
				view.presentable.HideSecondaryInfo(view.secondaryInfoPanel);
				view.primaryInfoInput.GetComponent<BoxCollider>().enabled = true;
			}
		}

		private void OnShowUnitInfo(UnitModel unit)
		{
			// A plain show re-enables the primary collider even if the secondary panel is still
			// open; one frame later UpdateUnitInfo disables it again in that case.
			view.primaryInfoInput.GetComponent<BoxCollider>().enabled = true;
			StartCoroutine(ShowUnitInfoCoroutine(unit));
		}

		private void OnShowUnitMoreInfo(UnitModel unit)
		{
			// Opens straight to the secondary panel and colours the panel with the local player's
			// HUD colour instead of the owner's.
			StartCoroutine(ShowUnitInfoCoroutine(unit, true, true));
		}

		private IEnumerator ShowUnitInfoCoroutine(UnitModel unit, bool forceMoreInfo = false, bool forceAllyColor = false)
		{
			// Each call takes a ticket. After waiting one frame, a coroutine whose ticket is below
			// the counter knows a newer call has started, and it stops. Example: two calls in one
			// frame get 1 and 2; the first sees 1 < 2 and quits, while the second runs and resets
			// the counter to 0.
			requestNumber++;
			int myrequestNumber = requestNumber;

			yield return null;

			// Contents are activated before the staleness check, so even a dropped request leaves
			// them on.
			view.contents.SetActive(true);
			if (myrequestNumber < requestNumber) {
				yield break;
			}

			audioService.PlayFX("Sounds/ui/buttonaffirm1");

			// PresentView receives false when more info is forced and true otherwise; a panel that
			// is already presented or presenting is left as it is.
			if (view.presentable.state == PresentState.Hidden || view.presentable.state == PresentState.Hiding) {
				view.presentable.PresentView(!forceMoreInfo);
			}

			UpdateUnitInfo(unit, forceAllyColor);

			// The forced secondary panel opens only after UpdateUnitInfo has set the panel's
			// height.
			if (forceMoreInfo && !view.presentable.showingSecondary) {
				view.presentable.ShowSecondaryInfo(view.secondaryInfoPanel);
				view.primaryInfoInput.GetComponent<BoxCollider>().enabled = false;
			}
			// Resetting to 0 makes the next burst of requests count from 1 again.
			requestNumber = 0;
		}

		private void OnShowLootInfo(LootModel loot)
		{
			// Loot requests skip the request counter and the one-frame wait, so they apply at
			// once.
			view.contents.SetActive(true);

			if (view.presentable.state == PresentState.Hidden || view.presentable.state == PresentState.Hiding) {
				view.presentable.PresentView(true);
			}

			view.UpdateLootInfo(loot);
		}

		private void UpdateUnitInfo(UnitModel unit, bool forceAllyColor = false)
		{
			unitModel = unit;
			// The colour comes from the unit's owner unless forceAllyColor swaps in the local
			// player's colour.
			Color uiColor = playerColorService.GetPlayerHUDColor(unit.owner);
			if (forceAllyColor) {
				uiColor = playerColorService.GetPlayerHUDColor(matchPlayers.localPlayer);
			}
			// view.UpdateUnitInfo resets the view's totalHeight and stores the unit in the view.
			// It must run before SetUnitStats, whose cells stack from that height and whose action
			// rows read the view's unit.
			view.UpdateUnitInfo(unit, -1, uiColor);

			SetUnitStats();
			SetStatusEffect();

			if (view.secondaryInfoPanel != null) {
				// When the total is zero, the panel keeps its previous height and dialog state.
				if (view.totalHeight > 0) {
					// Dravavik units get 75 extra pixels of padding instead of 5, presumably for
					// their signature ability cell.
					view.secondaryInfoPanel.height = view.totalHeight + (unitModel.isDravavik ? 75 : 5);

					// At 1000 or more, the description dialog is hidden by scaling it to zero and
					// is not filled.
					if (view.totalHeight < 1000) {
						view.SetDialogDescription(unitModel);
						view.descriptionDialog.transform.localScale = Vector3.one;
					} else {
						view.descriptionDialog.transform.localScale = Vector3.zero;
					}
				}

				// An already open secondary panel is shown again for the new height, and the
				// primary collider is disabled to keep the toggle rule.
				if (view.presentable.showingSecondary) {
					view.presentable.ShowSecondaryInfo(view.secondaryInfoPanel, true);
					view.primaryInfoInput.GetComponent<BoxCollider>().enabled = false;
				}
			}
		}

		/// <summary>
		/// Old cells are destroyed first. The order of the calls below is the on-screen vertical
		/// order, because each add stacks below the current total.
		/// </summary>
		private void SetUnitStats()
		{
			GameObjectUtil.DestroyAllChildren(view.statParent.transform);

			AddMovement();
			AddArmor();
			AddAttacks();
			
			if (unitModel.isDravavik) {
				view.AddDravavikSignatureAbility();
			} else {
				view.AddActions();
			}
		}

		/// <summary>
		/// Only the first attack component is checked, because the loop breaks unconditionally. A
		/// range such as [3, 5] has more than one entry and a first entry above 1, so the text is
		/// formatted with 3; ranges of [1, 5] or [3] leave it empty.
		/// </summary>
		private UnitStatCellView AddMovement()
		{
			var result = AuraIndicatorStatus.NONE;
			var statBonus = auraService.GetMovementBonus(unitModel, out result);

			//Add Movement Range Info
			var moveRangeInfo = string.Empty;
			var attackComponents = unitModel.GetAttackComponents();
			foreach (var component in attackComponents)
			{
				if (component.range.Count > 1 && component.range[0] > 1)
				{
					moveRangeInfo = Localization.Format("UNIT_MOVEMENT_RANGE_INFO", component.range[0].ToString());
				}
				break;
			}

			var statCell = view.AddStat("icon_move", unitModel.movePoints, "Movement", moveRangeInfo, string.Empty, result, statBonus);
			return statCell;
		}

		private void AddArmor()
		{
			var result = AuraIndicatorStatus.NONE;
			var statBonus = auraService.GetArmorBonus(unitModel, out result);

			view.AddStat("icon_armor", unitModel.armor, "COMPONENT_ARMOR", string.Empty, string.Empty, result, statBonus);
		}

		/// <summary>
		/// Adds one attack cell per attack component. The aura bonus is requested with the same
		/// unit each time, not per component.
		/// </summary>
		private void AddAttacks()
		{
			var result = AuraIndicatorStatus.NONE;

			List<AttackComponentModel> attackComponents = unitModel.GetAttackComponents();
			foreach (AttackComponentModel component in attackComponents)
			{
				var statBonus = auraService.GetAttackBonus(unitModel, out result);
				// A non-empty icon name for the attack type adds a damage modifier row under the
				// cell.
				var damageTypeSfx = GUIUtils.GetUnitAttackIconTextureName(component.attack_type);
				var attackStatCell = view.AddStat("icon_attack", component.damage, "COMPONENT_ATTACK", string.Empty, string.Empty, result, statBonus);
				if (string.IsNullOrEmpty(damageTypeSfx) == false)
				{
					view.AddDamageModifier(attackStatCell, damageTypeSfx, "UNIT_X2_DAMAGE_VS", string.Empty);
				}

				foreach (AttackEffectTargetData targetData in component.effectTargetData)
				{
					var effect = targetData.effect;
					var duration = effect.duration.ToString();
					// Effect data is looked up by the effect's id. Each recognised effect type
					// adds an extra row and replaces the cell's main icon, so with several effects
					// the last recognised one sets the icon; other types add nothing.
					var vo = componentEffectData.GetKeyedData()[effect.effectId];

					if (vo is DamageOverTimeComponentEffectVO) {
						var dot = vo as DamageOverTimeComponentEffectVO;
						var damageBurn = dot.damage_burn;
						// Example: a burn of 2 lasting 3 turns formats UNIT_DEBUFF_DESC with "2"
						// and "3" and puts a minus sign in front.
						var unitDebuffDesc = "-" + Localization.Format("UNIT_DEBUFF_DESC", damageBurn.ToString(), duration);

						view.AddStatExtra(attackStatCell, "icon_dot", unitDebuffDesc, "health_icon");
						attackStatCell.mainIcon.spriteName = "icon_dot";
					}
					else if (vo is StunComponentEffectVO) {
						var unitStunDesc = Localization.Format("UNIT_STUN_DESC", duration);

						view.AddStatExtra(attackStatCell, "icon_stun", unitStunDesc, string.Empty);
						attackStatCell.mainIcon.spriteName = "icon_stun";
					}
					else if (vo is SlowComponentEffectVO) {
						var slow = vo as SlowComponentEffectVO;
						var movePoints = slow.move_points;
						var unitDebuffDesc = "-" + Localization.Format("UNIT_DEBUFF_DESC", movePoints.ToString(), duration);

						view.AddStatExtra(attackStatCell, "icon_slow", unitDebuffDesc, "icon_move");
						attackStatCell.mainIcon.spriteName = "icon_slow";
					}
				}
			}
		}

		/// <summary>
		/// Builds one status line for the unit. Dot, slow and stun are checked in that order, and
		/// each kind found overwrites the text and icon, so stun wins over slow and slow wins over
		/// dot. Only the first effect of each kind is used, with its remaining turns.
		/// </summary>
		public void SetStatusEffect()
		{
			// The health colour is reset before the early return, so a previous unit's red never
			// carries over, even on panels without a status area.
			view.basicView.healthLabel.label.color = Color.white;
			if (view.statusEffectParent == null) return;

			var result = AuraIndicatorStatus.NONE;
			var statusEffects = auraService.GetStatusEffects(unitModel, "dot", out result);
			var statusString = string.Empty;
			var statusIcon = string.Empty;

			//DOTS
			if(statusEffects.Count > 0) { 
				var dotVo = componentEffectData.GetKeyedData()[statusEffects[0].effectId];
				var dot = dotVo as DamageOverTimeComponentEffectVO;
				var damageBurn = dot.damage_burn;
				statusString = "-" + Localization.Format("UNIT_DEBUFF_DESC", damageBurn.ToString(), statusEffects[0].remainingTurns.ToString());
				statusIcon = "health_icon";
				// The red health label stays even when a slow or stun later replaces the status
				// text.
				view.basicView.healthLabel.label.color = Color.red;
			}

			//SLOWS
			var slowStatusEffects = auraService.GetStatusEffects(unitModel, "slow", out result);
			if (slowStatusEffects.Count > 0) {
				var slowDotVo = componentEffectData.GetKeyedData()[slowStatusEffects[0].effectId];
				var slow = slowDotVo as SlowComponentEffectVO;
				var movePoints = slow.move_points;
				statusString = "-" + Localization.Format("UNIT_DEBUFF_DESC", movePoints.ToString(), slowStatusEffects[0].remainingTurns.ToString());
				statusIcon = "icon_slow";
			}

			//STUNNS
			var stunStatusEffects = auraService.GetStatusEffects(unitModel, "stun", out result);
			if(stunStatusEffects.Count > 0) { 
				statusString = Localization.Format("UNIT_STUNNED_DESC", stunStatusEffects[0].remainingTurns.ToString());
				statusIcon = "icon_stun";
			}

			// With no effects found, the status area is hidden.
			if (string.IsNullOrEmpty(statusString) == false) {
				view.statusEffectParent.SetActive(true);
				view.statusEffectText.SetLabel(statusString);
				view.statusEffectSprite.spriteName = statusIcon;
			} else {
				view.statusEffectParent.SetActive(false);
			}
		}
	}
}
