/*
 * Adds experience for granted catalog items to the user locally, sends the total to the XP service
 * and reconciles the server's reply. The command retains itself and finishes through Cleanup,
 * which calls the optional completion handler with xpToGrant and then releases. Both the local xp
 * and xpToGrant on the parameter object are accumulated, so any xpToGrant the caller already set
 * is included in the grant.
 */
using strange.extensions.command.impl;

namespace RalveZa {
	public class UpdateExperienceCommand : Command {
	    [Inject]
	    public UpdateExperienceDataParam paramUpdateExperienceData { get; set; }

	    [Inject]
	    public IUserModel userModel { get; set; }

	    [Inject]
	    public IGameDataProvider<CatalogVO<ProductVO>> productCatalogData { get; set; }

	    [Inject]
	    public IXPService xpService { get; set; }

        [Inject]
        public IInventoryService inventoryService { get; set; }

	    [Inject]
	    public UpdateBalanceSignal updateBalanceSignal { get; set; }

	    public override void Execute() {
	        Retain();

	        if (paramUpdateExperienceData.items != null) {
	            for (int i = 0; i < paramUpdateExperienceData.items.Count; ++i) {
	                ItemVO itemVO = paramUpdateExperienceData.items[i];
	                ProductVO productVO = productCatalogData.GetData().keyedItems[itemVO.template_id];

	                // Gacha and currency products grant no experience and are skipped.
	                if (productVO.tag_ids.Contains(InventoryCategory.GACHA.id)
	                    || productVO.tag_ids.Contains("currency_soft")
	                    || productVO.tag_ids.Contains("currency_hard")
	                    ) continue;

	                userModel.xp += productVO.experience;
	                paramUpdateExperienceData.xpToGrant += productVO.experience;
	            }
	        }

	        // With nothing positive to grant, the server is not called and Cleanup runs at once,
	        // passing the total on to the handler.
	        if (paramUpdateExperienceData.xpToGrant > 0) {
			    xpService.GrantXP(paramUpdateExperienceData.xpToGrant, HandleXPGrant);
	        } else {
	            Cleanup();
	        }
	    }

	    private void Cleanup() {
	        if (paramUpdateExperienceData.onCompleteHandler != null)
	            paramUpdateExperienceData.onCompleteHandler(paramUpdateExperienceData.xpToGrant);

	        Release();
        }

	    private void HandleXPGrant(GrantXPResponseVO vo, bool success) {
	        if (!success) {
	            Logger.Warn("XP grant failed!");
	        }

			string message = string.Format("Client XP: {0}, Level: {1} - Server XP: {2}, Level: {3}", userModel.xp, userModel.level, vo.xp, vo.level);
			Logger.Log(message);

	        // The server's xp replaces the local increment made in Execute, whatever success
	        // reports.
	        userModel.xp = vo.xp;

	        // Inventory items from the reply are cached only when the level changed; a same-level
	        // reply skips them.
	        if (userModel.level == vo.level) {
	            Cleanup();
	            return;
	        }

	        userModel.level = vo.level;

            if (vo.inventory_items != null && vo.inventory_items.Count > 0) {
                inventoryService.AddItemsToCache(vo.inventory_items);
            }

            if (vo.updated_inventory_items != null && vo.updated_inventory_items.Count > 0) {
                inventoryService.AddItemsToCache(vo.updated_inventory_items);
            }

	        Cleanup();
	    }
	}
}
