using System.Collections.Generic;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	/// <summary>
	/// The match's tile grid overlay. It keeps, per tile (by uid, row-major), the theme it is
	/// drawn with and the colour painted on it, plus the named themes' and arrows' materials. One
	/// grid exists per match scene and is reached through Instance.
	/// </summary>
	public class GridView : View
	{
		/// <summary>
		/// Named looks for tiles and path arrows.
		/// </summary>
		public enum Themes
		{
			Plain,
			Highlight
		}

		/// <summary>
		/// The grid of the loaded match scene; set when the view wakes, cleared when it goes.
		/// </summary>
		public static GridView Instance { get; private set; }

		private Themes[] tileThemes = new Themes[0];
		private Color?[] tileColors = new Color?[0];
		private readonly Dictionary<Themes, Material[]> themeMaterials = new Dictionary<Themes, Material[]>();
		private readonly Dictionary<Themes, Material[]> arrowMaterials = new Dictionary<Themes, Material[]>();

		protected override void Awake()
		{
			Instance = this;
			base.Awake();
		}

		protected override void OnDestroy()
		{
			if (Instance == this)
			{
				Instance = null;
			}
			base.OnDestroy();
		}

		/// <summary>
		/// Builds a plain, unpainted grid of the map's size; earlier tile state is dropped.
		/// </summary>
		public void MakeGrid(int gridWidth, int gridHeight, float edgeWidth)
		{
			tileThemes = new Themes[gridWidth * gridHeight];
			tileColors = new Color?[gridWidth * gridHeight];
		}

		/// <summary>
		/// Materials for a tile theme: the tile's base, its corners and its edges.
		/// </summary>
		public void CreateNamedTheme(Themes theme, Material baseMaterial, Material cornerMaterial, Material edgeMaterial)
		{
			themeMaterials[theme] = new Material[] { baseMaterial, cornerMaterial, edgeMaterial };
		}

		/// <summary>
		/// Materials for a path arrow: its start, straight, corner and end pieces.
		/// </summary>
		public void CreateNamedArrow(Themes theme, Material startMaterial, Material straightMaterial, Material cornerMaterial, Material endMaterial)
		{
			arrowMaterials[theme] = new Material[] { startMaterial, straightMaterial, cornerMaterial, endMaterial };
		}

		/// <summary>
		/// Every tile goes back to the plain theme; with clearPaint the painted colours go too.
		/// </summary>
		public void ClearHighlights(bool clearPaint)
		{
			for (int i = 0; i < tileThemes.Length; i++)
			{
				tileThemes[i] = Themes.Plain;
				if (clearPaint)
				{
					tileColors[i] = null;
				}
			}
		}

		/// <summary>
		/// Paints the tile with the highlight theme in the given colour (used for painted tiles
		/// and the AI editor).
		/// </summary>
		public void HackySparkEditorOnlySetHighlight(int uid, Color color)
		{
			if (!IsValidUid(uid))
			{
				return;
			}
			tileThemes[uid] = Themes.Highlight;
			tileColors[uid] = color;
		}

		/// <summary>
		/// Puts the tile back to the plain theme; with clearPaint its painted colour goes too.
		/// </summary>
		public void ResetThemeByUid(int uid, bool clearPaint)
		{
			if (!IsValidUid(uid))
			{
				return;
			}
			tileThemes[uid] = Themes.Plain;
			if (clearPaint)
			{
				tileColors[uid] = null;
			}
		}

		public void SetGridVisible(bool visible)
		{
			for (int i = 0; i < transform.childCount; i++)
			{
				transform.GetChild(i).gameObject.SetActive(visible);
			}
		}

		private bool IsValidUid(int uid)
		{
			if (uid < 0 || uid >= tileThemes.Length)
			{
				Logger.Warn("Tile uid " + uid + " is outside the grid.");
				return false;
			}
			return true;
		}
	}
}
