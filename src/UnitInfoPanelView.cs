/*
 * Lays out the unit info panel for its mediator. It shows either a unit or a loot pile in the
 * basic view and builds the stat list as child cells under statParent. Each Add method
 * instantiates a prefab, places it at the running totalHeight and grows that total, so cells stack
 * downward in call order. The mediator then reads the final height to size the secondary panel.
 * UpdateUnitInfo resets the height and stores the unit that the action methods read, so it must be
 * called before them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	public class UnitInfoPanelView : View
	{
		public GameObject contents;

		public UnitInfoBasicView basicView;

		public GameObject statusEffectParent;
		public LocalizedLabel statusEffectText;
		public UISprite statusEffectSprite;

		public UIWidget primaryInfoPanel;
		public InputDetectable primaryInfoInput;

		public UIWidget secondaryInfoPanel;
		public InputDetectable secondaryInfoInput;

		public GameObject statParent;
		public GameObject statCellPrefab;
		public GameObject statExtraCellPrefab;
		public GameObject damageModifierCellPrefab;
		public GameObject actionsPrefab;
		public GameObject dravavikActionPrefab;

		public InfoPanelPresentableView presentable;
		public UnitDialogueView descriptionDialog;

		[Inject] public IVersionedKeyedGameDataProvider<ComponentEffectVO> componentEffectData { get; set; }
		[Inject] public ICurrentMatchService currentMatchService { get; set; }
		private UnitModel unitModel;
		private LootModel lootModel;

		/// <summary>
		/// Running height of the stat list; each new cell sits at y = -totalHeight. Example: cells
		/// of 60 and 40 land at 0 and -60, leaving a total of 100.
		/// </summary>
		public int totalHeight = 0;

		public GameObject lootGroup;
		public LocalizedLabel lootAmountLabel;

		protected void OnEnable()
		{
			// Contents start hidden each time the view is enabled; the mediator switches them on
			// when it shows a unit or loot.
			contents.SetActive(false);
		}

		public void SetDialogDescription(UnitModel unitModelInput)
		{
			unitModel = unitModelInput;
			// Example: skin id "unit_skin_tank" gives the key "TANK_DESCR". Replace removes every
			// occurrence of the prefix, not only a leading one.
			var unitSkinName = unitModel.componentedUnit.selectedSkinId.Replace("unit_skin_", string.Empty).ToUpper();
			descriptionDialog.Init(string.Empty, unitSkinName+"_DESCR", false, unitModelInput);
		}

		public void UpdateUnitInfo(UnitModel unitModelInput, int unitIndex, Color uiColor)
		{
			//reset total height
			totalHeight = 0;

			basicView.UpdateUnitInfo(unitModelInput, unitIndex, uiColor);
			
			unitModel = unitModelInput;
			// Clearing lootModel and hiding the loot group switch the panel back out of loot mode.
			lootModel = null;

			if (lootGroup != null) {
				lootGroup.SetActive(false);
			}

			// Buildings cannot open the secondary panel.
			if (unitModel.isBuilding) {
				presentable.SetCanUseSecondary(false);
			} else {
				presentable.SetCanUseSecondary(true);
			}

		}

		public void UpdateLootInfo(LootModel lootModelInput)
		{
			// Loot has no secondary panel, so the panel is disabled here and closed below, and the
			// health group is hidden.
			presentable.SetCanUseSecondary(false);

			if (basicView.healthGroup != null) {
				basicView.healthGroup.SetActive(false);
			}

			if (lootGroup != null) {
				lootGroup.SetActive(true);
			}
			basicView.chassisTypeSprite.color = Color.white;
			basicView.buildingNameLabel.label.color = Color.white;
			basicView.destructionPointLabel.label.color = Color.white;
			basicView.pointLabel.label.color = Color.white;
			basicView.destructionPointLabel.SetLabel("0");

			lootModel = lootModelInput;

			presentable.HideSecondaryInfo(secondaryInfoPanel, true);

			if (basicView.unitStylizedImage != null) {
				basicView.unitStylizedImage.SetCurrentImage(Resources.Load<Texture2D>("UI/Loot/Loot"), true);
			}
			basicView.weaponTypeSprite.gameObject.SetActive(false);
			basicView.nameLabel.gameObject.SetActive(false);
			basicView.buildingNameLabel.gameObject.SetActive(true);
			basicView.buildingNameLabel.SetLabel("LOOT");
			basicView.chassisTypeSprite.spriteName = "icon_loot";

			lootAmountLabel.SetLabel(lootModel.vo.funds.ToString());
		}

		/// <summary>
		/// Returns the cell view so callers can attach extra rows, modifiers or the action count to
		/// it. The height returned by the cell's Init is added after placement, so the next cell
		/// goes directly below this one.
		/// </summary>
		public UnitStatCellView AddStat(string mainSpriteName, int mainStatIn, string titleIn, 
									string descriptionIn, string descriptionSpriteName, AuraIndicatorStatus auraStatus, int statBonus = 0)
		{
			GameObject cell = NGUITools.AddChild(statParent, statCellPrefab);
			UnitStatCellView cellView = cell.GetComponent<UnitStatCellView>();

			int height = cellView.Init(mainSpriteName, mainStatIn, titleIn, descriptionIn, descriptionSpriteName);
			cell.transform.localPosition = new Vector3(0, -totalHeight);
			cellView.statMod.SetStatBonus(statBonus);
			cellView.statMod.SetAuraColors(auraStatus);
			totalHeight += height;

			return cellView;
		}

		/// <summary>
		/// Extra rows go into the stat cell's own grid rather than statParent. Each row adds one
		/// grid cell height, truncated to int, to the total, and the grid is flagged to reposition
		/// its children.
		/// </summary>
		public void AddStatExtra(UnitStatCellView stat, string effectIconName, string descriptionIn, string statIconName)
		{
			GameObject cell = NGUITools.AddChild(stat.extraEffectGrid.gameObject, statExtraCellPrefab);
			UnitStatExtraEffectCellView cellView = cell.GetComponent<UnitStatExtraEffectCellView>();
			cellView.Init(effectIconName, descriptionIn, statIconName);
			totalHeight += (int)stat.extraEffectGrid.cellHeight;
			stat.extraEffectGrid.repositionNow = true;
		}

		/// <summary>
		/// Works like AddStatExtra but uses the damage modifier prefab.
		/// </summary>
		public void AddDamageModifier(UnitStatCellView stat, string effectIconName, string descriptionIn, string statIconName)
		{
			GameObject cell = NGUITools.AddChild(stat.extraEffectGrid.gameObject, damageModifierCellPrefab);
			UnitStatExtraEffectCellView cellView = cell.GetComponent<UnitStatExtraEffectCellView>();
			cellView.Init(effectIconName, descriptionIn, statIconName);
			totalHeight += (int)stat.extraEffectGrid.cellHeight;
			stat.extraEffectGrid.repositionNow = true;
		}

		/// <summary>
		/// Reads the unit stored by UpdateUnitInfo. The cell is placed like a stat cell, and its
		/// height comes from its widget.
		/// </summary>
		public void AddDravavikSignatureAbility()
		{
			foreach (var component in unitModel.componentedUnit.GetComponents()) {
				var iconName = UnitActionCellView.GetIconNameForAction(component);
				// Only the first component whose icon is a dravavik ability is shown.
				if (iconName.StartsWith("dravavik_ability_")) {
					GameObject cell = NGUITools.AddChild(statParent, dravavikActionPrefab);
					UnitActionCellView cellView = cell.GetComponent<UnitActionCellView>();
					cell.transform.localPosition = new Vector3(0, -totalHeight);
					cellView.iconSprite.spriteName = iconName;
					cellView.nameLabel.GetComponent<LocalizedLabel>().SetLabel(UnitActionCellView.GetNameForAction(component));
					cellView.descrLabel.GetComponent<LocalizedLabel>().SetLabel(UnitActionCellView.GetDescriptionForAction(component));
					totalHeight += cellView.GetComponent<UIWidget>().height;
					break;
				}
			}
		}

		/// <summary>
		/// Collects action components except those of type attack, loot, capture, affect or load;
		/// if none remain, no cell is added. Otherwise one stat cell with value 0 is added and
		/// later set to the action count. Example: two remaining actions give a count label of "2"
		/// and add two grid cell heights to the total.
		/// </summary>
		public void AddActions()
		{
			List<ActionComponentModel> actionComponents = new List<ActionComponentModel>();
			foreach (var component in unitModel.componentedUnit.GetComponents()) {
				if (component is ActionComponentModel) {
					if(component.type == "attack"||	component.type == "loot" ||	
						component.type == "capture" ||	component.type == "affect" ||	component.type == "load") {
						continue;
					}
					actionComponents.Add(component as ActionComponentModel);
				}
			}

			if(actionComponents.Count == 0) {
				return;
			}

			var result = AuraIndicatorStatus.NONE;
			var statCell = AddStat("icon_action", 0, string.Empty, string.Empty, string.Empty, result);
			int numActions = 0;
			foreach (ActionComponentModel component in actionComponents) {
				GameObject cell = NGUITools.AddChild(statCell.extraEffectGrid.gameObject, actionsPrefab);
				UnitActionCellView cellView = cell.GetComponent<UnitActionCellView>();
				cellView.PopulateActionData(component);
				
				numActions++;
				totalHeight += (int)statCell.extraEffectGrid.cellHeight;
			}

			statCell.mainStatValue.SetLabel(numActions.ToString());
		}
	}
}
