/*
 * Attributes that tag node classes with an id, an editor category, a display color, and obsolete
 * and hidden flags. Each subclass fixes the category and color for one kind of node, so only the
 * id is required. Both flags default to false.
 */
using System;
using UnityEngine;

namespace RalveZa.Spark.Data
{
	public abstract class SparkNodeAttribute : Attribute, ICategorizedNamedAttribute
	{
		public string id { get; private set; }
		public string category { get; private set; }
		public Color editorColor { get; private set; }
		public bool isObsolete { get; private set; }
		public bool hideInEditor { get; private set; }

		public SparkNodeAttribute(string id, string category, string editorColor, bool isObsolete, bool hideInEditor)
		{
			this.id = id;
			this.category = category;
			// The color arrives as a string and is converted once, here, by ColorUtil.Parse.
			this.editorColor = ColorUtil.Parse(editorColor);
			this.isObsolete = isObsolete;
			this.hideInEditor = hideInEditor;
		}
	}

	public class FormulaNodeAttribute : SparkNodeAttribute
	{
		public FormulaNodeAttribute(string id, bool isObsolete = false, bool hideInEditor = false)
			: base(id, "Formulas", "#00FFFF", isObsolete, hideInEditor)
		{
		}
	}

	public class IntelNodeAttribute : SparkNodeAttribute
	{
		public IntelNodeAttribute(string id, bool isObsolete = false, bool hideInEditor = false)
			: base(id, "Intel", "#CCFF99", isObsolete, hideInEditor)
		{
		}
	}

	public class LogicNodeAttribute : SparkNodeAttribute
	{
		public LogicNodeAttribute(string id, bool isObsolete = false, bool hideInEditor = false)
			: base(id, "Logic", "#CC99FF", isObsolete, hideInEditor)
		{
		}
	}

	public class PropertyNodeAttribute : SparkNodeAttribute
	{
		public PropertyNodeAttribute(string id, bool isObsolete = false, bool hideInEditor = false)
			: base(id, "Property", "#E1D1C1", isObsolete, hideInEditor)
		{
		}
	}

	public class StrategyNodeAttribute : SparkNodeAttribute
	{
		/// <summary>
		/// Exposed as a constant, unlike the other categories, which are literals in their
		/// constructors.
		/// </summary>
		public const string STRATEGY_CATEGORY_NAME = "Strategy";

		public StrategyNodeAttribute(string id, bool isObsolete = false, bool hideInEditor = false)
			: base(id, STRATEGY_CATEGORY_NAME, "#FAE68E", isObsolete, hideInEditor)
		{
		}
	}
}
