using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.mediation.impl;
using UnityEngine;


namespace RalveZa
{
	/// <summary>
	/// Mediates the dravavik upgrades panel: builds one tab per unit class from owned dravavik skins,
	/// previews a chosen skin and applies it after purchase.
	/// </summary>
	public class DravavikUpgradesMenuMediator : ListenerMediator
	{
		[Inject]
		public DravavikUpgradesMenuView view { get; set; }
		[Inject]
		public IEntityUpgradeService entityUpgradeService { get; set; }
		[Inject]
		public IUnitInventoryService unitInventoryService { get; set; }
		[Inject]
		public IUnitDataProvider unitData { get; set; }
		[Inject]
		public IXPService xpService { get; set; }
		[Inject]
		public GarageSceneSetDraggingEnabledSignal setDraggingEnabledSignal { get; set; }
		[Inject]
		public UnitSkinButtonClickedSignal unitSkinButtonClickedSignal { get; set; }
		[Inject]
		public PurchaseCompleteSignal purchaseCompleteSignal { get; set; }
		[Inject]
		public IComponentedUnitFactory componentedUnitFactory { get; set; }
		[Inject]
		public UnitInventorySkinEquippedSignal unitInventorySkinEquippedSignal { get; set; }
		[Inject]
		public IArmyLineSaveManager armyLineManager { get; set; }
		
		/// <summary>
		/// Stays false until the first OnPresenting has built the tabs; selection and skin handlers
		/// ignore events before that.
		/// </summary>
		private bool initialized; 
		private bool firstTimePresent = true;
		
		private ComponentedUnitModel currentSelectedUnit;
		
		/// <summary>
		/// Default (null key) means no skin cell is highlighted; reset on every unit change.
		/// </summary>
		private KeyValuePair<UnitSkinCellView, UnitSkinCellInfo> selectedSkin;

		
		protected override void RegisterListeners () {
			base.RegisterListeners();

			// All listeners run before mediation and after network, so presenting sees
			// network-updated inventory.
			RegisterListener(view.presentableView.onPresenting, OnPresenting, ListenerMediationEvent.BEFORE_MEDIATION, ListenerMediationPlacement.AFTER_NETWORK);
			RegisterListener(view.presentableView.onHiding, OnHiding, ListenerMediationEvent.BEFORE_MEDIATION, ListenerMediationPlacement.AFTER_NETWORK);
			RegisterListener<ComponentedUnitModel>(view.unitSelectedSignal, OnUnitSelected, ListenerMediationEvent.BEFORE_MEDIATION, ListenerMediationPlacement.AFTER_NETWORK);
			
			RegisterListener(purchaseCompleteSignal, OnPurchaseComplete, ListenerMediationEvent.BEFORE_MEDIATION, ListenerMediationPlacement.AFTER_NETWORK);
			RegisterListener<string>(unitInventorySkinEquippedSignal, OnSkinEquipped, ListenerMediationEvent.BEFORE_MEDIATION, ListenerMediationPlacement.AFTER_NETWORK);
			RegisterListener(unitSkinButtonClickedSignal, OnSkinButtonClicked, ListenerMediationEvent.BEFORE_MEDIATION, ListenerMediationPlacement.AFTER_NETWORK);
		}

		//called when the panel opens
		void OnPresenting()
		{
			// Switches the garage scene into upgrades mode and enables drag gestures while the
			// panel is shown; OnHiding turns dragging off again.
			view.garageSceneView.EnterUpgradesMode();
			setDraggingEnabledSignal.Dispatch(true, view.garageInput.gestureDetectable);
			
			if (firstTimePresent)
			{
				StatSetterViewUtil.SetMaxValues(unitInventoryService.unitMaxStatsGlobal, view.dravavikUnitContainer.unitUpgradeStatsContainer);

				//only do this the first time we load to avoid race conditions with unit selection and update loops
				List<ComponentedUnitModel> units = new List<ComponentedUnitModel>();
				
				//we cannot trust unit inventory service owned units to store an up to date selected skin, so we check all owned skins
				Dictionary<string, ComponentedUnitModel> uniqueModels = new Dictionary<string, ComponentedUnitModel>();

				ArmyLine armyLine = armyLineManager.LoadArmyLine();
				// Only skin ids containing "dravavik" are considered; order follows sortedSkinIds, so
				// the first tab comes from the first matching owned skin.
				List<string> ownedDravavikSkins = unitInventoryService.sortedSkinIds.Where(str => str.Contains("dravavik")).ToList();

				foreach (string skinId in ownedDravavikSkins)
				{
					ComponentedUnitModel unitModel = unitData.skinVisualLookup[skinId].Key;
					// Several owned skins can map to the same unit class; only the first one seen
					// for a class produces a tab.
					if (!uniqueModels.ContainsKey(unitModel.unitClass))
					{
						//since the "owned" skin model might not be the one we want, we need to get our own copy of the correct skin model
						ComponentedUnitVO vo = entityUpgradeService.GetCurrentUpgradeLevelUnitVOForClass(unitModel.unitClass);
						// A fresh model is built from the current upgrade level, so the tab shows
						// upgraded stats rather than those of the looked-up skin model.
						ComponentedUnitModel correctUnitModel = componentedUnitFactory.CreateComponentedUnit(vo, -1);
						//we want to check the current loadout for which model is currently equipped, and if non exists equip the inventory's owned one
						armyLine.GetUnitSkinIdForUnitClassId(correctUnitModel.unitClass, out correctUnitModel.selectedSkinId);
						// Falls back to the owned skin from the loop when the army line has no
						// skin saved for this class.
						if (string.IsNullOrEmpty(correctUnitModel.selectedSkinId))
						{
							correctUnitModel.selectedSkinId = skinId;
						}
						uniqueModels.Add(correctUnitModel.unitClass, correctUnitModel);
						units.Add(correctUnitModel);
					}
				}

				view.PopulateTabs(units);
				// Throws if no dravavik skins are owned, since units would be empty.
				StartCoroutine(SetUnitSelected(units[0]));//select the first unit
				firstTimePresent = false;
				initialized = true;
			}
			else
			{
				// On later openings the tabs are kept and the last selected unit is re-applied.
				StartCoroutine(SetUnitSelected(currentSelectedUnit));
			}

			Dictionary<string, ComponentedUnitModel> buildings = unitInventoryService.ownedBuildings;
			// Throws if the owned buildings have no "HQ" entry.
			ComponentedUnitModel corpUnit = buildings["HQ"];
			view.corpLevelBadge.UpdateValues(corpUnit.upgrade_level);
		}

		//called when panel closes


		void OnHiding()
		{
			setDraggingEnabledSignal.Dispatch(false, view.garageInput.gestureDetectable);
		}

		void OnUnitSelected(ComponentedUnitModel unit)
		{
			if (!initialized)
			{
				return;
			}

			// Only logs; a null skin id still falls through to the comparison below.
			if (currentSelectedUnit.selectedSkinId == null)
			{
				Logger.Error("currentSelectedUnit in a Dravavik Upgrades does not have a selected skin " +
				             currentSelectedUnit.name);
			}
			
			// Tabs are compared by selected skin id, so clicking the already shown unit does
			// nothing.
			if (unit.selectedSkinId == currentSelectedUnit.selectedSkinId)
			{
				return;
			}

			
			StartCoroutine(SetUnitSelected(unit));
		}

		void OnSkinEquipped(string skinId)
		{
			ComponentedUnitModel unitModel = unitData.skinVisualLookup[skinId].Key;
			StartCoroutine(SetUnitSelected(unitModel));
		}

		void SelectSkin(string skinId)
		{
			if (!initialized)
			{
				return;
			}

			ComponentedUnitModel unit = unitData.skinVisualLookup[skinId].Key;
			// Builds a separate model for the preview so the tab's unit keeps its selected skin.
			ComponentedUnitModel unitWithSkin = componentedUnitFactory.CreateComponentedUnit(unit.vo, -1);
			unitWithSkin.selectedSkinId = skinId;
			view.garageSceneView.SetCurrentDravavik(unitWithSkin, true);
		}
		
		/// <summary>
		/// Clears purchase button and skin highlight first, then waits one frame before updating
		/// the view.
		/// </summary>
		IEnumerator SetUnitSelected(ComponentedUnitModel unit)
		{
			view.unitSkinPurchaseButton.HideView();
			selectedSkin = new KeyValuePair<UnitSkinCellView, UnitSkinCellInfo>();
			currentSelectedUnit = unit;
			yield return null;
			view.SetUnitSelected(unit, unitInventoryService.skinDataLookup);
		}
		
		void OnSkinButtonClicked(UnitSkinCellView cell, UnitSkinCellInfo info)
		{
			// Clicking the already highlighted cell is ignored so the purchase button is not
			// re-initialised.
			if (selectedSkin.Key == cell)
			{
				return;
			}
			
			// Re-enables and unhighlights the previous cell; the new cell is disabled so it cannot
			// be clicked again.
			if (selectedSkin.Key != null)
			{
				selectedSkin.Key.skinButton.SetButtonEnabled(true);
				selectedSkin.Key.skinButton.SetHighlightActive(false);
			}
			
			selectedSkin = new KeyValuePair<UnitSkinCellView, UnitSkinCellInfo>(cell, info);
			cell.skinButton.SetHighlightActive(true);
			cell.skinButton.SetButtonEnabled(false);
			
			UnitSkinPurchaseButtonView purchaseView = view.unitSkinPurchaseButton;
			purchaseView.Init(info);
			purchaseView.skinButton.presentableView.PresentView(true);
			
			SelectSkin(info.skinID);
		}
		
		/// <summary>
		/// Runs on every purchase result, success or not; equips the highlighted skin if one is
		/// selected.
		/// </summary>
		void OnPurchaseComplete(List<ItemVO> items, bool success)
		{
			//Make sure we arent re-initializing the purchase button intentionally
			if (view.unitSkinPurchaseButton.isActiveAndEnabled)
			{
				view.unitSkinPurchaseButton.HideView();
			}

			if (selectedSkin.Value != null)
			{
				unitInventoryService.SetSelectedSkin(selectedSkin.Value.skinID);
			}
		}
	}
}
