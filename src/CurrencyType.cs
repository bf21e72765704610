/*
 * Defines the fixed set of currency kinds as static CurrencyType values, each with an id, a text
 * colour and a texture name, and registers each value in a shared id lookup as it is constructed.
 * Lookup helpers map product ids, price dictionaries, tag lists and raw ids to one of these
 * values. When nothing matches they fall back to INVALID, and every helper except GetTypeByPrice
 * also logs an error. The implicit string conversion lets a CurrencyType be used wherever its id
 * string is expected, such as dictionary keys and tag lists.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace RalveZa 
{
    public struct CurrencyType
    {      
        public const string PRODUCT_PREFIX_CURRENCY_HARD = "hard_currency";
        public const string PRODUCT_PREFIX_CURRENCY_SOFT = "soft_currency";
        public const string SUFFIX_SMALL = "_small";

        private static Color CURRENCY_SOFT_COLOR = new Color(49 / 255f, 206 / 255f, 13 / 255f);
        private const string TEXTURE_SOFT = "currency_soft";
        /// <summary>
        /// The soft type uses the same string as both its id and its texture name, so its id is
        /// "currency_soft".
        /// </summary>
        public static CurrencyType CURRENCY_SOFT = new CurrencyType(CurrencyType.TEXTURE_SOFT, CURRENCY_SOFT_COLOR, TEXTURE_SOFT);

        private static Color CURRENCY_HARD_COLOR = new Color(237 / 255f, 123 / 255f, 250 / 255f);
        private const string TEXTURE_HARD = "currency_hard";
        public static CurrencyType CURRENCY_HARD = new CurrencyType(CurrencyType.TEXTURE_HARD, CURRENCY_HARD_COLOR, TEXTURE_HARD);
        /// <summary>
        /// USD and the receipt types reuse the hard-currency colour and texture, so they display
        /// like hard currency.
        /// </summary>
        public static CurrencyType CURRENCY_USD = new CurrencyType("currency_usd", CURRENCY_HARD_COLOR, TEXTURE_HARD);

        private static Color CURRENCY_OTHER_COLOR = Color.white;
        public static CurrencyType RECEIPT_APPLE = new CurrencyType("receipt-apple", CURRENCY_HARD_COLOR, TEXTURE_HARD);
        public static CurrencyType RECEIPT_GOOGLE = new CurrencyType("receipt-google", CURRENCY_HARD_COLOR, TEXTURE_HARD);
        /// <summary>
        /// Returns the Google receipt type whatever the platform.
        /// </summary>
        public static CurrencyType platformReceipt {
            get { return CurrencyType.RECEIPT_GOOGLE; }
        }
        public static CurrencyType RECEIPT_DEV = new CurrencyType("receipt-dev", CURRENCY_OTHER_COLOR, TEXTURE_HARD);

        private const string TEXTURE_OTHER = "currency_other";
        private const string CURRENCY_TEXTURE_PATH = "UI/shopitems/";
        public static CurrencyType INVALID = new CurrencyType("invalid", CURRENCY_OTHER_COLOR, TEXTURE_OTHER);


        public readonly string id;
        public readonly Color textColor;
        public readonly string textureName;

        /// <summary>
        /// Stays null until the first constructor call creates it. It has no initializer, so no
        /// later static initializer resets it after the values above have registered themselves.
        /// </summary>
        private static Dictionary<string, CurrencyType> map;

        private CurrencyType(string currId, Color currTextColor, string currTextureName) 
        {
			id = currId;
            textColor = currTextColor;
			textureName = currTextureName;

            if (map == null) {
                map = new Dictionary<string, CurrencyType>();
            }
            // Stores a copy of the struct under its id; a repeated id overwrites the earlier
            // entry.
            map[currId] = this;
        }

        /// <summary>
        /// For example, the hard type resolves to "UI/shopitems/currency_hard".
        /// </summary>
        public string texturePath 
        {
            get
            {
                return (CURRENCY_TEXTURE_PATH + textureName);
            }
        }

        public Texture LoadCurrencyTexture()
        {
            return Resources.Load<Texture>(texturePath);
        }

        /// <summary>
        /// Matching is by prefix, so "hard_currency_small" and "hard_currency" both give
        /// CURRENCY_HARD; any other id is logged and gives INVALID.
        /// </summary>
        public static CurrencyType GetTypeByProductId(string productId) 
        {
            // Product ID starts with hard currency
            if (productId.StartsWith(PRODUCT_PREFIX_CURRENCY_HARD)) {
                return CurrencyType.CURRENCY_HARD;
            }

            // Product ID starts with soft currency
            if (productId.StartsWith(PRODUCT_PREFIX_CURRENCY_SOFT)) {
                return CurrencyType.CURRENCY_SOFT;
            }
                
            Logger.Error(string.Format("productId '{0}' is not a currency type", productId));
        
            return CurrencyType.INVALID;
        }

        /// <summary>
        /// Looks for the keys "currency_soft" and "currency_hard". Soft is checked first, so a
        /// price holding both counts as soft, and no error is logged when neither is present.
        /// </summary>
        public static CurrencyType GetTypeByPrice(Dictionary<string, int> price) 
        {
            if(price.ContainsKey(CurrencyType.CURRENCY_SOFT.id)) {
                return CurrencyType.CURRENCY_SOFT;
            } else if(price.ContainsKey(CurrencyType.CURRENCY_HARD.id)) {
                return CurrencyType.CURRENCY_HARD;
            }
            return CurrencyType.INVALID;
        }

        public static CurrencyType GetTypeByTagIds(List<string> tags)
        {
            // The CurrencyType argument converts implicitly to its id string, so this searches the
            // tags for "currency_soft"; soft again wins when both tags appear.
            if(tags.Contains(CurrencyType.CURRENCY_SOFT)) {
                return CURRENCY_SOFT;
            } else if(tags.Contains(CurrencyType.CURRENCY_HARD)) {
                return CURRENCY_HARD;
            }

            Logger.Error("Could not find any currency type in tags");
            return CurrencyType.INVALID;
        }

        /// <summary>
        /// Resolves any registered id, including the receipt and USD ids, through the map filled by
        /// the constructor; null and unknown ids are logged and give INVALID.
        /// </summary>
        public static CurrencyType GetTypeById(string id)
        {      
            if (id == null) {
                Logger.Error("id is null");
                return CurrencyType.INVALID;
            }
            
            if(!map.ContainsKey(id))
            {
                Logger.Error(string.Format ("Could not find currency type '{0}'", id));
                return CurrencyType.INVALID;
            }
            
            return map[id];
        }

        /// <summary>
        /// True only for the Apple and Google receipt types and USD; soft, hard, the dev receipt
        /// and INVALID all give false.
        /// </summary>
        public static bool IsRealCurrency(CurrencyType currencyType)
        {
           return  currencyType == CurrencyType.RECEIPT_APPLE ||
                currencyType == CurrencyType.RECEIPT_GOOGLE ||
                currencyType == CurrencyType.CURRENCY_USD;
        }

        public static implicit operator string(CurrencyType currencyType)
        {
            return currencyType.id;
        }

    } //class
} //namespace
