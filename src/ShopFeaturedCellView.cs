/*
 * Displays one product entry in a table cell. Initialising the cell clears and hides its three buy
 * button slots and sets the name and description labels. When a texture library is passed and the
 * entry has records, it also loads the first record's texture into a square UITexture. SetAsOwned
 * turns on the owned marker.
 */
using UnityEngine;

namespace RalveZa
{
    public class ShopFeaturedCellView : TableCellView
    {
        public UILabel nameLabel;
        public UILabel descriptionLabel;
        public DownloadTexture textureItem;
        public UISprite signatureMoveSprite;
        
        public UIWidget slotMiddleBuyContainer;
        public UIWidget slotRightBuyContainer;
        public UIWidget slotLeftBuyContainer;
        public GameObject buyButtonPrefab;
        
        public GameObject alreadyOwnedMarker;

        private int priceSoft;
        private int priceHard;
        private BuyButtonView hardBuyButton;
        private BuyButtonView softBuyButton;
        private UIWidget softBuyContainer;
        private UIWidget hardBuyContainer;
        
        public void InitWithProductEntry (ProductEntryVO productEntry, IBundledTexturesLibrary bundledTextureLibrary = null)
        {
            // Runs before the null check, so even a null entry leaves the slots empty and hidden,
            // and a reused cell loses the buttons of its previous entry.
            this.ClearAllSlots ();
            
            if (productEntry == null)
            {
                return;
            }
            
            // get our texture widget and set the size
            this.textureItem.pixelPerfect = false;
            UITexture cachedTextureWidget = this.textureItem.GetComponent<UITexture> ();
            // An aspect ratio of 1 keeps the texture widget square.
            cachedTextureWidget.aspectRatio = 1;
            
            // Without a library, as in the boost table's call, the cell keeps whatever texture it
            // already had.
            if(productEntry.product_records.Count > 0 && bundledTextureLibrary != null)
            {
                // The texture is assigned in the callback, which may run after this method has
                // returned.
                bundledTextureLibrary.LoadGenericTexture(productEntry.product_records[0].id, (Texture2D tex) =>
                {
                    cachedTextureWidget.mainTexture = tex;
                });
            }

            this.nameLabel.GetComponent<LocalizedLabel> ().SetLabel (productEntry.name);
            this.descriptionLabel.GetComponent<LocalizedLabel> ().SetLabel (productEntry.description);
        }
        
        public void SetAsOwned ()
        {
            // The marker is optional; a cell without one shows no owned state.
            if (this.alreadyOwnedMarker != null)
            {
                this.alreadyOwnedMarker.SetActive (true);
            }
        }
        
        private void ClearAllSlots ()
        {
            this.slotMiddleBuyContainer.gameObject.DestroyAllChildren ();
            this.slotRightBuyContainer.gameObject.DestroyAllChildren ();
            this.slotLeftBuyContainer.gameObject.DestroyAllChildren ();
            // The slots are hidden after their children are destroyed, so a slot only shows again
            // once something reactivates it.
            this.slotMiddleBuyContainer.gameObject.SetActive (false);
            this.slotRightBuyContainer.gameObject.SetActive (false);
            this.slotLeftBuyContainer.gameObject.SetActive (false);
        }
    }
}
