using UnityEngine;
using Soomla.Store;

/// <summary>
/// StoreAssets is the file you should edit with your game
/// economy properties.
/// See also: http://wiki.soom.la/index.php/Writing_StoreAssets
/// </summary>
public class StoreAssets : IStoreAssets {

    /* Virtual Goods */    
    public static VirtualGood PRO_UPGRADE = new LifetimeVG(
        "Pro Upgrade", 
        "An upgrade to pro version, unlocked advanced difficulty",
        StoreAssets.PRO_ID,
        new PurchaseWithMarket(StoreAssets.PRO_PRODUCT_ID, 3.50));

    // see IStoreAssets

    /**
     * SOOMLA's SCHEMA VERSION ID.
     *
     *   !!! THIS is not YOUR game store-assets version (IStoreAssets.GetVersion) !!!
     *
     * SOOMLA uses this field to synchronize store-assets between different versions of soomla-sdks.
     * For example if we are in SOOMLA-ANDROID v2.0.0 and soomla-ios is v3.0.0. we need to translate
     * store-assets between the two.
     * The translation is done using information in the SOOMLA-ANDROID schema, and SOOMLA-IOS schema.
     * If SCHEMA_VERSION_ID isn't the same number as in the SOOMLA-IOS schema, we will not be able to add an IOS field,
     * and vica-versa.
     **/

    public int GetVersion() {
        // SOOMLA schema version, separate from the store contents.
        return 2;
    }
    
    public VirtualCurrency[]     GetCurrencies() {

        return new VirtualCurrency[]{ };
    }

    
    /// <summary>
    /// The single lifetime pro upgrade is the only good; there are no currencies, packs or
    /// categories.
    /// </summary>
    public VirtualGood[] GetGoods() {

        return new VirtualGood[] {PRO_UPGRADE};

    }
    
    public VirtualCurrencyPack[] GetCurrencyPacks() {

        return new VirtualCurrencyPack[]{ };
    }

    public VirtualCategory[]     GetCategories() {

        return new VirtualCategory[] { };
    }
 
    /** Static Final Members **/
    public const string PRO_PRODUCT_ID = "pro_product_id";
    public const string PRO_ID = "pro_id";
}
