using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	/// <summary>
	/// A tab for one unit or building in the garage menus: picture, name and upgrade level badge.
	/// A level reached while the tab is shown is not drawn at once; PlayUpgradeAnimIfNeeded plays
	/// the badge's upgrade animation for it when the upgrade sequence gets there.
	/// </summary>
	[RequireComponent(typeof(AnimatedPresentableView))]
	[RequireComponent(typeof(UIWidget))]
	public class UnitTabButtonView : View
	{
		[Inject]
		public IBundledTexturesLibrary bundledTextures { get; set; }

		public InputDetectable inputDetectable;
		public UIToggle toggle;
		public UITexture unitTexture;
		public LocalizedLabel nameLabel;
		public UpgradeLevelBadgeView levelBadge;

		public ComponentedUnitModel associatedUnit { get; private set; }

		/// <summary>
		/// The level the badge should end on; above the badge's level while an upgrade animation
		/// is due.
		/// </summary>
		public int targetLevel { get; private set; }

		/// <summary>
		/// Counts texture requests so that only the latest one's texture is shown, whichever
		/// load finishes last.
		/// </summary>
		private int textureRequest;

		private UIWidget _widget;
		public UIWidget widget
		{
			get
			{
				if (_widget == null)
				{
					_widget = GetComponent<UIWidget>();
				}
				return _widget;
			}
		}

		private AnimatedPresentableView _presentableView;
		public AnimatedPresentableView presentableView
		{
			get
			{
				if (_presentableView == null)
				{
					_presentableView = GetComponent<AnimatedPresentableView>();
				}
				return _presentableView;
			}
		}

		/// <summary>
		/// A different unit class redraws the badge at once. The same class at a higher level (the
		/// upgraded model) only raises targetLevel, leaving the badge for the animation.
		/// </summary>
		public void SetUnit(ComponentedUnitModel unit)
		{
			bool sameClass = associatedUnit != null && associatedUnit.unitClass == unit.unitClass;
			associatedUnit = unit;

			nameLabel.SetLabel(unit.name);

			if (sameClass && unit.upgrade_level > levelBadge.currentLevel)
			{
				targetLevel = Mathf.Max(targetLevel, unit.upgrade_level);
			}
			else
			{
				targetLevel = unit.upgrade_level;
				levelBadge.UpdateValues(unit.upgrade_level);
			}

			LoadTexture(unit.GetVisualId(), false);
		}

		/// <summary>
		/// Shows a generic bundled texture (a building picture) instead of the unit's own.
		/// </summary>
		public void SetTextureFromBundle(string textureId)
		{
			LoadTexture(textureId, true);
		}

		/// <summary>
		/// Told by the mediator when the server confirms an upgrade of this tab's unit class.
		/// </summary>
		public void SetUpgradedLevel(int level)
		{
			targetLevel = Mathf.Max(targetLevel, level);
		}

		public void PlayUpgradeAnimIfNeeded()
		{
			if (associatedUnit == null || levelBadge.currentLevel >= targetLevel)
			{
				return;
			}

			levelBadge.EnterUpgradePreviewMode();
			levelBadge.ExitUpgradeMode(true);

			// A jump of several levels ends on the right number after the one animation.
			if (levelBadge.currentLevel != targetLevel)
			{
				levelBadge.UpdateValues(targetLevel);
			}
		}

		private void LoadTexture(string textureId, bool generic)
		{
			if (bundledTextures == null || string.IsNullOrEmpty(textureId))
			{
				return;
			}

			int request = ++textureRequest;
			System.Action<Texture2D> onLoaded = (Texture2D texture) =>
			{
				if (request == textureRequest && unitTexture != null && texture != null)
				{
					unitTexture.mainTexture = texture;
				}
			};

			if (generic)
			{
				bundledTextures.LoadGenericTexture(textureId, onLoaded);
			}
			else
			{
				bundledTextures.LoadUnitTexture(textureId, onLoaded);
			}
		}
	}
}
