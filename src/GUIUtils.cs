using System;
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// UI helpers: colour swatches on widgets, the icon names of attack and chassis types, and
	/// anchor updates over a widget tree.
	/// </summary>
	public static class GUIUtils
	{
		private static ColorSwatchesLibrary swatchesLibrary;
		private static bool swatchesLibraryMissingLogged;

		/// <summary>
		/// Sets the widget's colour to the swatch named like the colour id (for an id with several
		/// names, the first of them found in the library). Animated, it tweens to the colour over
		/// duration seconds with the given ease. Without such a swatch the colour stays as it is.
		/// </summary>
		public static void SetActiveColorSwatch(this UIWidget widget, ColorID colorID, bool animated = false, float duration = 0f, GoEaseType easeType = GoEaseType.Linear)
		{
			if (widget == null)
			{
				return;
			}

			Color color;
			if (!TryGetSwatchColor(colorID, out color))
			{
				return;
			}

			if (animated && duration > 0f)
			{
				GoTweenConfig config = new GoTweenConfig().colorProp("color", color);
				config.easeType = easeType;
				Go.to(widget, duration, config);
			}
			else
			{
				widget.color = color;
			}
		}

		/// <summary>
		/// Icon of an attack type; empty for a type with no icon of its own.
		/// </summary>
		public static string GetUnitAttackIconTextureName(string attackType)
		{
			switch (attackType)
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
					return string.Empty;
			}
		}

		/// <summary>
		/// Armor icon of a chassis type; the generic armor icon for other types.
		/// </summary>
		public static string GetUnitChassisIconTextureName(string chassisType)
		{
			switch (chassisType)
			{
				case "d_agile":
					return "icon_armor_light";
				case "d_balanced":
					return "icon_armor_medium";
				case "d_heavy":
					return "icon_armor_heavy";
				default:
					return "icon_armor";
			}
		}

		/// <summary>
		/// Recomputes the anchors of every widget and panel under the object, inactive ones
		/// included, after their anchor targets were changed by code.
		/// </summary>
		public static void UpdateAnchorsInAllChildren(this GameObject gameObject)
		{
			foreach (UIRect rect in gameObject.GetComponentsInChildren<UIRect>(true))
			{
				rect.UpdateAnchors();
			}
		}

		/// <summary>
		/// Sets when the anchors of every widget and panel under the object are updated.
		/// </summary>
		public static void SetAnchorsUpdateMode(GameObject gameObject, UIRect.AnchorUpdate updateMode)
		{
			foreach (UIRect rect in gameObject.GetComponentsInChildren<UIRect>(true))
			{
				rect.updateAnchors = updateMode;
			}
		}

		/// <summary>
		/// The library is loaded once. Several enum names may share a value, so each of them is
		/// tried as a swatch name.
		/// </summary>
		private static bool TryGetSwatchColor(ColorID colorID, out Color color)
		{
			color = Color.white;
			if (swatchesLibrary == null)
			{
				swatchesLibrary = Resources.Load<ColorSwatchesLibrary>(ColorSwatchesLibrary.LIBRARY_RESOURCE_PATH);
				if (swatchesLibrary == null)
				{
					// Logged once, not on every colour change.
					if (!swatchesLibraryMissingLogged)
					{
						Logger.Error("Colour swatches library not found at " + ColorSwatchesLibrary.LIBRARY_RESOURCE_PATH);
						swatchesLibraryMissingLogged = true;
					}
					return false;
				}
			}

			foreach (string name in Enum.GetNames(typeof(ColorID)))
			{
				if ((ColorID)Enum.Parse(typeof(ColorID), name) != colorID)
				{
					continue;
				}
				ColorSwatch swatch = swatchesLibrary.swatches.Find(s => s.name == name);
				if (swatch != null)
				{
					color = swatch.color;
					return true;
				}
			}
			Logger.Warn("No colour swatch for " + colorID);
			return false;
		}
	}
}
