/*
 * View for one action button. Init stores the action for the mediator, sets the localized label,
 * and shows either an icon sprite or, for an unload action, the carried unit's texture. That
 * texture arrives through a callback from the injected texture library.
 */
using strange.extensions.injector.api;
using strange.extensions.mediation.impl;
using RalveZa;
using UnityEngine;


namespace RalveZa {
    public class ExecuteUnitActionComponent : View
    {
        [Inject]
        public IBundledTexturesLibrary bundledTextureLib { get; set; }

        public LocalizedLabel actionNameLocalizedLabel;
        public IUnitAction associatedAction;

        // Normal Action Component
        public UISprite actionIcon;

        // Unit Texture Component
        public UITexture unitTexture;

        public void Init (IUnitAction action)
        {
            associatedAction = action;

            actionNameLocalizedLabel.SetLabel(associatedAction.actionText);

            // Unit Texture Handling
			if (action is UnloadUnitAction) {
				UnloadUnitAction unloadAction = action as UnloadUnitAction;

				actionIcon.gameObject.SetActive(false);
				unitTexture.gameObject.SetActive(false);

				//Load Unit Texture
				bundledTextureLib.LoadUnitTexture( unloadAction.loadedUnit.componentedUnit.GetVisualId(), (Texture2D textureAsset) => {
					unitTexture.gameObject.SetActive(true);
					unitTexture.mainTexture = textureAsset;
				});

			// Normal View
			} else {
				actionIcon.spriteName = UnitActionCellView.GetIconNameForAction(action.associatedComponent);
			}
        }

    }
}
