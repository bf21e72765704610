/*
 * Fills the featured shop table from the "shop_featured" product entries one frame after enable.
 * Entries are ordered by an estimated value that counts each hard currency unit as 100 soft, then
 * passed to the table as a flat list with setup and ID callbacks. Setting up a cell fills its
 * labels and texture and picks a signature sprite from the unit built for the entry's first
 * record. The cell is marked owned when the player's owned units include that record id. Unowned
 * cells get one buy button for each soft or hard price, placed by how many currencies the price
 * has.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace RalveZa
{
	public class ShopFeaturedCollapsibleTableControllerMediator : Mediator
	{
        private List <ProductEntryVO> items = new List<ProductEntryVO> ();

        [Inject]
        public ShopFeaturedCollapsibleTableController view{ get; set;}

        [Inject]
        public BuyButtonConfigSignal buyButtonConfigSignal{ get; set; }

        [Inject]
        public IOperationExecutor executor{ get; set; }

        [Inject]
        public INetworkService networkService{ get; set; }
        
        [Inject]
        public IMessageService messageService{ get; set; }
        
        [Inject]
        public IProductService productService{ get; set; }
        
        [Inject]
        public IInventoryService inventoryService{ get; set; }
        [Inject]
        public IUnitDataProvider unitData{ get; set; }
        [Inject]
        public IComponentedUnitFactory componentedUnitFactory{ get; set; }

        [Inject]
        public IBundledTexturesLibrary bundledTextureLibrary{ get; set; }

        public void OnEnable()
        {
			// delay one frame
			this.StartCoroutine (DelayAndFecth ());
		}
		
		protected IEnumerator DelayAndFecth()
		{
			yield return null;
            
            // The null first argument and "shop_featured" select the entries for this table.
            this.productService.RequestProductEntry(null, "shop_featured", this.OnShopEntryRetrieved);  
		}

        /// <summary>
        /// Soft price plus 100 per hard unit: a soft price of 500 with a hard price of 3 estimates
        /// 800. An entry with neither counts 0 and sorts first.
        /// </summary>
        private int EstimateValue(ProductEntryVO item)
        {
            int val = 0;

            if(item.price.Keys.Contains(CurrencyType.CURRENCY_SOFT))
                val += item.price[CurrencyType.CURRENCY_SOFT];

            if(item.price.Keys.Contains(CurrencyType.CURRENCY_HARD))
                val += 100 * item.price[CurrencyType.CURRENCY_HARD];

            return val;
        }

        private void OnShopEntryRetrieved (GetProductEntryResponseVO productResponse, bool success)
        {
            this.items =  productResponse.items;
            // Ascending by estimate; OrderBy is stable, so ties keep response order.
            this.items = this.items.OrderBy(o => EstimateValue(o)).ToList();
            this.SortAndPopulate ();
        }
        
        /// <summary>
        /// Passes the ordered entries to the table as one flat list, with empty itemData, headers
        /// and header keys.
        /// </summary>
        private void SortAndPopulate ()
        {
            //hashtable with key = Currency name value = List of Items items
            Dictionary<string, List<object>> itemData = new Dictionary<string, List<object>> ();
            
            //no headers
            List<string> headers = new List<string> ();
            List<string> headerKeys = new List<string> ();
            List<object> items = new List<object> ();
            
            // add keys to our arrays
            foreach (ProductEntryVO product in this.items)
            {
                items.Add (product);
            }
            
            SetupCellDelegate setupCell = this.SetupShopItemCell;
            GetCellIdDelegate cellID = this.GetCellID;

            this.view.tableView.PopulateTable (itemData, setupCell, headers, headerKeys, items, 483f, cellID);
        }
        
        public string GetCellID (object product)
        {
            // The as cast turns any other object into null, and p.id then throws
            // NullReferenceException.
            ProductEntryVO p = product as ProductEntryVO;
            return "ProductEntry:" + p.id;
        }
        
        public void SetupShopItemCell (object product, GameObject cell)
        {
            ProductEntryVO p = product as ProductEntryVO;
            ShopFeaturedCellView shopItemView = cell.GetComponent<ShopFeaturedCellView> ();
            
            // Passing the library makes the cell load the first record's texture.
            shopItemView.InitWithProductEntry (p, this.bundledTextureLibrary);
            
            // Indexes unitData by the first record's id, so an entry with no records throws here.
            ComponentedUnitModel unit = this.componentedUnitFactory.CreateComponentedUnit(this.unitData[p.product_records[0].id], -1);
            
            foreach (ComponentModel model in unit.GetComponents ())
            {
                // Components are checked in the order GetComponents returns them.
                string iconName = UnitActionCellView.GetIconNameForAction (model);
                
                // The first component whose icon starts with "dravavik_ability_" sets the signature
                // sprite. Otherwise the prefab's sprite is left as it was.
                if (iconName.StartsWith ("dravavik_ability_"))
                {
                    shopItemView.signatureMoveSprite.spriteName = iconName;
                    break;
                }
            }
            
            
            bool owned = false;
            
            // An entry counts as owned when its first record's id is in this list; it then gets
            // the owned marker and no buy buttons.
            List<string> ownedUnits = this.inventoryService.GetOwnedUnitDravavikData ();
            
            if (p.product_records.Count > 0 && ownedUnits.Contains (p.product_records [0].id))
            {
                owned = true;
                shopItemView.SetAsOwned ();
            }

            //it's not owned
            if (!owned)
            {
                // The input is taken from the cell itself and handed to each buy button.
                InputDetectable inputDetectable = cell.GetComponent<InputDetectable> ();
                
                // One currency puts its button in the middle slot; with both soft and hard, soft
                // goes left and hard goes right.
                int matchingPrice = p.price.Keys.Count;
                
                // Both buttons pass an empty price string and the UNIT_DRAVAVIK_BOUGHT bundle
                // type.
                if (p.price.ContainsKey (CurrencyType.CURRENCY_SOFT))
                {
                    //configure and add the soft button
                    this.buyButtonConfigSignal.Dispatch (new BuyButtonData (
                    CurrencyType.CURRENCY_SOFT,
                    matchingPrice == 1 ? shopItemView.slotMiddleBuyContainer.gameObject : shopItemView.slotLeftBuyContainer.gameObject,
                    p.price,
                    p.id,
                    p.product_records,
                    string.Empty,
                    BundleType.UNIT_DRAVAVIK_BOUGHT,
                    inputDetectable
                    ));
                }

                // A price with neither soft nor hard currency gets no button.
                if (p.price.ContainsKey (CurrencyType.CURRENCY_HARD))
                {
                    //configure and add the hard button
                    this.buyButtonConfigSignal.Dispatch (new BuyButtonData (
                    CurrencyType.CURRENCY_HARD,
                    matchingPrice == 1 ? shopItemView.slotMiddleBuyContainer.gameObject : shopItemView.slotRightBuyContainer.gameObject,
                    p.price,
                    p.id,
                    p.product_records,
                    string.Empty,
                    BundleType.UNIT_DRAVAVIK_BOUGHT,
                    inputDetectable
                    ));
                }
            }
        }
	}
}
