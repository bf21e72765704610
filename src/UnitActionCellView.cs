/*
 * Fills one UI cell describing a unit action, either from an ActionComponentModel or from an
 * IUnitAction. The static helpers translate a component into display keys. Ids that start with one
 * of the listed prefixes map to a short name, which yields a "DRAVAVIK_" name key, a "_DESCR"
 * description key and a "dravavik_ability_" icon. Any other component gets its icon from its type
 * and attack data instead. AdjustIconSizeForDravavikAbilities enlarges those ability icons after
 * each populate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
	public class UnitActionCellView : strange.extensions.mediation.impl.View
	{
		public UISprite iconSprite;
		public UILabel nameLabel;
		public UILabel descrLabel;
		public UILabel damageLabel;
		public UILabel rangeLabel;
		public UILabel aoeLabel;

		public StylizedImageView unitStylizedImage;
		public UISprite bgSprite;
		public UISprite selectedSprite;
		public UIWidget selectedWidget;

		public InputDetectable inputDetectable;

		public ActionComponentModel associatedAction;
		public IUnitAction associatedUnitAction;

		/// <summary>
		/// Matches id prefixes in order and returns the first short name found, or an empty string
		/// when none match. For example, an id starting with "comp_funds_generator" yields
		/// "fundraiser".
		/// </summary>
		static string GetDravavikFromComponentName(ComponentModel action)
		{
			if (action.id.StartsWith("comp_affect_charge"))
			{
				return "charge";
			}
			else if (action.id.StartsWith("comp_attack_unit_dravavik_dotlauncher"))
			{
				return "dotlauncher";
			}
			else if (action.id.StartsWith("comp_funds_generator"))
			{
				return "fundraiser";
			}
			else if (action.id.StartsWith("comp_attack_unit_dravavik_knockback"))
			{
				return "knockback";
			}
			else if (action.id.StartsWith("comp_attack_unit_dravavik_killstreak"))
			{
				return "killstreak";
			}
			else if (action.id.StartsWith("comp_attack_unit_dravavik_revenge"))
			{
				return "revenge";
			}
			else if (action.id.StartsWith("comp_unload_unit_dravavik_longdeploy"))
			{
				return "longdeploy";
			}
			else return string.Empty;
		}

		/// <summary>
		/// For "fundraiser" this returns "DRAVAVIK_FUNDRAISER_DESCR"; it returns empty for ids that
		/// match no prefix.
		/// </summary>
		public static string GetDescriptionForAction(ComponentModel action)
		{
			var dravavikName = GetDravavikFromComponentName(action);
			if (string.IsNullOrEmpty(dravavikName)) return string.Empty;
			else return "DRAVAVIK_" + dravavikName.ToUpper() + "_DESCR";
		}

		public static string GetNameForAction(ComponentModel action)
		{
			var dravavikName = GetDravavikFromComponentName(action);
			if (string.IsNullOrEmpty(dravavikName)) return string.Empty;
			else return "DRAVAVIK_" + dravavikName.ToUpper();
		}

		/// <summary>
		/// Ids that match a prefix win first. For "attack", the first effect that is
		/// damage-over-time, slow or stun picks the icon, then attack_type is checked, with
		/// icon_basic_attack for unknown values. Types without a case return an empty string.
		/// </summary>
		public static string GetIconNameForAction(ComponentModel action)
		{
			var dravavikName = GetDravavikFromComponentName(action);
			if (!string.IsNullOrEmpty(dravavikName))
			{
				return "dravavik_ability_" + dravavikName;
			}
			switch (action.type)
			{
				case "attack":
				AttackComponentModel attackComponentModel = action as AttackComponentModel;
				foreach (var effectTargetData in attackComponentModel.effectTargetData)
				{
					var effect = effectTargetData.effect;
					if (effect is DamageOverTimeComponentEffectModel)
					{
						return "icon_dot";
					}
					else if (effect is SlowComponentEffectModel)
					{
						return "icon_slow";
					}
					else if (effect is StunComponentEffectModel)
					{
						return "icon_stun";
					}
				}
				switch (attackComponentModel.attack_type)
				{
					case "anti_light":
						return "icon_attack_light";
					case "anti_medium":
						return "icon_attack_medium";
					case "anti_heavy":
						return "icon_attack_heavy";
					case "all_round":
						return "icon_attack_allround";
					default:
						return "icon_basic_attack";
				}

				case "affect":
				var component = action as AffectComponentModel;
				// The icon name is built from the component's lowercased name rather than from the
				// id prefixes.
				return "dravavik_ability_" + component.name.ToLower();

				case "loot":
				return "icon_pickup_loot";


				case "loader":
				case "load":
				case "unload":
				return "icon_load";

				case "capture":
				return "icon_capture";

				case "stun":
				return "icon_stun";
				
				case "slow":
				return "icon_slow";
			}

			return string.Empty;
		}

		/// <summary>
		/// Looking up "name" with the indexer throws KeyNotFoundException if descriptors lack it.
		/// The description text is built in several places: attack_type, capture_rate and Loot Rate
		/// replace the whole description, while Range, Aoe and damage append to it, so the result
		/// depends on the order in which the dictionaries enumerate their keys.
		/// </summary>
		public void PopulateActionData(ActionComponentModel action)
		{
			this.associatedAction = action;
			Dictionary<string, string> visualDataForAction = action.VisualFields();

			Dictionary<string, string> descriptions = action.VisualDescriptors();

			//No matter what, the Action has to have its name - so we set its Label
			nameLabel.GetComponent<LocalizedLabel>().SetLabel(descriptions["name"]);

			string description = string.Empty;
			if (iconSprite != null)
			{
				iconSprite.spriteName = GetIconNameForAction(action);
				// Only set when an icon sprite exists, so cells without one never get the load
				// text.
				if (action.type =="unload" || action.type=="loader")
				{
					description = Localization.Get("Load Units");
				}

				AdjustIconSizeForDravavikAbilities();
			}
			
			foreach (var key in descriptions.Keys)
			{
				if (key == "name")
				{
					
				}
				else if (key == "attack_type")
				{
					description = Localization.Get(descriptions[key].ToString());
				}
				else if (key == "Range")
				{
					if (rangeLabel != null)
					{
						rangeLabel.gameObject.SetActive(true);

						// The range label shows the raw value, while the description gets the
						// formatted stat.
						rangeLabel.GetComponent<LocalizedLabel>().SetLabel("Range: " + descriptions[key].ToString());
					}
					description = AddStatToDescription(description, "RANGE", descriptions[key].ToString());
				}
				else if (key == "Aoe")
				{
					if (aoeLabel != null)
					{
						aoeLabel.gameObject.SetActive(true);

						aoeLabel.GetComponent<LocalizedLabel>().SetLabel(descriptions[key].ToString());
					}
					description = AddStatToDescription(description, "AOE", descriptions[key].ToString());
				}
				else
				{
					continue;
				}
				
			}

			foreach (var key in visualDataForAction.Keys)
			{
				if (key == "damage")
				{
					description = AddStatToDescription(description, "DAMAGE", visualDataForAction[key].ToString());
				}
				else if (key == "capture_rate")
				{
					description = Localization.Get("Capture Buildings");
				}
				else if (key == "Loot Rate")
				{
					description = Localization.Get("Pick up Funds");
				}
				else continue;
			}


			if (descrLabel != null)
			{
				descrLabel.GetComponent<LocalizedLabel>().localizedText = description;
			}
		}

		/// <summary>
		/// Unload actions hide both the icon and the image until the unit texture arrives, then
		/// show the image in the load callback. Cancel actions use a fixed icon. Others take their
		/// icon from the associated component, and when there is none the error is logged and the
		/// icon is left as it was.
		/// </summary>
		public void PopulateActionData(IUnitAction action, IBundledTexturesLibrary bundledTextureLibrary)
		{
			this.associatedUnitAction = action;

			nameLabel.GetComponent<LocalizedLabel>().SetLabel(action.actionText);

			if (action is UnloadUnitAction)
			{
				var unloadUnitAction = action as UnloadUnitAction;
				iconSprite.gameObject.SetActive(false);
				unitStylizedImage.gameObject.SetActive(false);
				bundledTextureLibrary.LoadUnitTexture(unloadUnitAction.loadedUnit.componentedUnit.GetVisualId(), (Texture2D t)=>
				{
					unitStylizedImage.gameObject.SetActive(true);
					unitStylizedImage.SetCurrentImage(t);
				});
			}
			else if(action is CancelUnitAction)
			{
				iconSprite.spriteName = "icon_step_back";
			}
			else if (action.associatedComponent != null)
			{
				iconSprite.spriteName = GetIconNameForAction(action.associatedComponent);
			}
			else
			{
				Logger.Error("No component for: " + action.actionText);
			}

			AdjustIconSizeForDravavikAbilities();
		}

		/// <summary>
		/// Turns comma lists into ranges and wraps the stat in NGUI colour-tag markup. For example,
		/// title "RANGE" and value "2, 4" append "[137dd7] " + localized title + ":2-4[-]".
		/// </summary>
		private string AddStatToDescription(string description, string title, string value)
		{
			if (value.Contains(", "))
			{
				value = value.Replace(", ", "-");
			}
			description = description + "[137dd7] " + Localization.Get(title) + ":" + value + "[-]";
			return description;
		}

		/// <summary>
		/// The background and selected sprites are optional, but iconSprite and nameLabel must be
		/// assigned.
		/// </summary>
		public void SwitchToDisabledState()
		{
			if (bgSprite != null)
			{
				bgSprite.color = Color.red;
			}
			if (selectedSprite != null)
			{
				selectedSprite.color = Color.red;
			}
			iconSprite.color = Color.red;
			nameLabel.color = Color.red;
		}

		/// <summary>
		/// Highlighted cells are fully opaque and others are dimmed to 0.3 alpha; this does nothing
		/// without a selectedWidget.
		/// </summary>
		public void SetHighlightState(bool isHighlighted)
		{
			if (selectedWidget != null)
			{
				if (isHighlighted)
				{
					selectedWidget.alpha = 1;
				}
				else
				{
					selectedWidget.alpha = 0.3f;
				}
			}
		}

		/// <summary>
		/// Scales any icon whose sprite name has the "dravavik_ability" prefix to 1.4 on every
		/// axis.
		/// </summary>
		public void AdjustIconSizeForDravavikAbilities()
		{
			if (iconSprite.spriteName.StartsWith("dravavik_ability"))
			{
				iconSprite.gameObject.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
			}
		}
	}
}
