using System.Collections.Generic;

namespace Soomla.Store
{
    /// <summary>
    /// Store catalogue for Soomla: one currency (tries), one pack that sells it, and one single-use
    /// good (continue).
    /// </summary>
    public class ShopAssets : IStoreAssets
    {
        /** Static Final Members **/

        public const string THREETRIES_ID = "three_tries";
        /// <summary>
        /// Item ids also serve as the market product ids in the PurchaseWithMarket entries below,
        /// so they must match the store listings.
        /// </summary>
        public const string EXTRACONTINUE_ITEM_ID = "game_continue";
        /// <summary>
        /// The pack below must reference this id, or its units credit no currency.
        /// </summary>
        public const string TRIES_CURRENCY_ITEM_ID = "currency_tries";

        /** Virtual Currencies **/

        public static VirtualCurrency TRIES_CURRENCY = new VirtualCurrency(
                "Tries",                                    // name
                "Tries to start the game now",              // description
                TRIES_CURRENCY_ITEM_ID                          // item id
        );

        /** Virtual Currency Packs **/

        public static VirtualCurrencyPack THREETRIES_PACK = new VirtualCurrencyPack(
                "3 Tries",                                  // name
                "3 extra tries",                            // description
                THREETRIES_ID,                              // item id
                3,                                          // number of currency units
                TRIES_CURRENCY_ITEM_ID,                         // the currency associated with this pack
				new PurchaseWithMarket(THREETRIES_ID, 0.99));  // the way this pack is purchased


        /** Virtual Goods **/
        public static VirtualGood EXTRACONTINUE_GOOD = new SingleUseVG(
                "Extra continue",                           // name
                "You can start from the current level",             // description
                EXTRACONTINUE_ITEM_ID,                          // item id
                new PurchaseWithMarket(EXTRACONTINUE_ITEM_ID, 0.99));  // the way this virtual good is purchased

        /** Virtual Categories **/
        public static VirtualCategory GENERAL_CATEGORY = new VirtualCategory(
                "General", new List<string>{ EXTRACONTINUE_ITEM_ID }
        );

        /// <summary>
        /// Soomla compares this version with the stored one to decide whether to reload asset
        /// metadata, so raise it when the catalogue changes.
        /// </summary>
        public int GetVersion()
        {
            return 0;
        }

        public VirtualCurrency[] GetCurrencies()
        {
            return new VirtualCurrency[]{TRIES_CURRENCY};
        }

        public VirtualGood[] GetGoods()
        {
            return new VirtualGood[]{EXTRACONTINUE_GOOD};
        }

        public VirtualCurrencyPack[] GetCurrencyPacks()
        {
            // Each purchase adds 3 units to the tries balance for 0.99.
            return new VirtualCurrencyPack[]{THREETRIES_PACK};
        }

        public VirtualCategory[] GetCategories()
        {
            // Only the continue good is listed in a category.
            return new VirtualCategory[]{GENERAL_CATEGORY};
        }
    }
}
