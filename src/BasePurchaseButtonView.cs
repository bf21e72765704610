/*
 * Shows a skin purchase button as equipped, owned or buyable, each state setting its own label key
 * and button flags. Init picks one state from a UnitSkinCellInfo and then marks the button dirty.
 * Mediators also call the three Set methods directly after a tap or a purchase result. HideView
 * and PresentView pass straight through to the button's presentable view.
 */
using System.Collections.Generic;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	public class BasePurchaseButtonView : View
	{
		public DefaultButtonView skinButton;
		public LocalizedLabel statusLabel;
		public InputDetectable buttonInput;
		public UnitSkinCellInfo unitSkinInfo;

		public void Init(UnitSkinCellInfo unitSkinInfo)
		{
			this.unitSkinInfo = unitSkinInfo;

			// Selected takes priority over owned, and owned over price. If none of these applies
			// (not selected, not owned, null price), no state method runs and only the dirty flag
			// is set.
			if (unitSkinInfo.isSelected)
			{
				SetSelected();
			}
			else if (unitSkinInfo.isOwned)
			{
				SetOwned();
			}
			else if (unitSkinInfo.price != null)
			{
				SetPurchasable(unitSkinInfo.price);
			}

			skinButton.isDirty = true;
		}

		public void SetSelected()
		{
			statusLabel.SetLabel("UNIT_SKIN_EQUIPPED");
			skinButton.SetUseIndent(false);
			skinButton.SetButtonSelected(true);
			skinButton.SetButtonEnabled(false);
			skinButton.SetHighlightActive(false);
		}

		public void SetOwned()
		{
			statusLabel.SetLabel("UNIT_SKIN_INFO_SELECT");
			skinButton.SetButtonEnabled(true);
			skinButton.SetUseIndent(false);
			skinButton.SetButtonSelected(false);
			skinButton.SetHighlightActive(true);
			skinButton.SetButtonEnabled(true);
		}

		public void SetPurchasable(Dictionary<string, int> price)
		{
			statusLabel.SetLabel("UNIT_SKIN_INFO_BUY_AND_SELECT");
			skinButton.SetButtonEnabled(true);
			skinButton.SetUseIndent(true);
			skinButton.SetPrice(price);
			skinButton.SetHighlightActive(true);
		}

		public void HideView()
		{
			skinButton.presentableView.HideView(true);
		}

		public void PresentView()
		{
			skinButton.presentableView.PresentView(true);
		}
	}
}
