/*
 * Binds one skin cell in the directory list to its UnitSkinButtonView and routes the cell's input
 * through that button.
 */
using System;
using strange.extensions.pool.api;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.mediation.api;
using strange.extensions.signal.impl;
using strange.extensions.injector.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace RalveZa
{
	public class UnitSkinCellView : CellView<UnitSkinCellInfo>
	{
		public UnitSkinButtonView skinButton;

		[Inject]
		public IBundledTexturesLibrary bundledTextures { get; set; }

		public override void Init(UnitSkinCellInfo unitSkinInfo)
		{
			// Turned off because UnitDirectoryMenuView presents each button itself, one after
			// another.
			skinButton.presentableView.autoPresent = false;
			cellInput = skinButton.inputDetectable;

			// The visual id is passed upper-cased as the first argument and unchanged as the
			// second.
			skinButton.SetUnit(unitSkinInfo.skinVisualID.ToUpperInvariant(), unitSkinInfo.skinVisualID, bundledTextures);
			skinButton.isOwned = unitSkinInfo.isOwned;
			skinButton.SetButtonSelected(unitSkinInfo.isSelected);

			// A price is shown only for unowned skins that have one, even if the skin is marked
			// selected.
			if (!skinButton.isOwned && unitSkinInfo.price != null)
			{
				skinButton.SetPrice(unitSkinInfo.price);
			}

			skinButton.isDirty = true;
		}
	}
}
