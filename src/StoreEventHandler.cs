/*
 * Connects store events to the game. Building an instance subscribes its handlers to StoreEvents,
 * and each new instance adds another set of subscriptions. MARKET_ACTIVE tracks whether a market
 * purchase is in progress. The static delegate lists let other code react to cancelled purchases
 * and errors. A change in a good's balance is treated as a finished purchase and logged as a
 * transaction with the pro item's market data.
 */
using UnityEngine;

using System.Collections.Generic;
using Soomla;
using Soomla.Store;

public class StoreEventHandler
{
    /// <summary>
    /// Only switches the Debug.Log calls inside Log on or off.
    /// </summary>
    public static bool LOG = false;

    public static List<EventDelegate> onMarketRefresh = new List<EventDelegate>();
    public static List<EventDelegate> onErrorInStore = new List<EventDelegate>();
    public static List<EventDelegate> onCancelPurchase = new List<EventDelegate>();
    /// <summary>
    /// Set when a purchase starts and cleared on purchase, cancel or error.
    /// </summary>
    public static bool MARKET_ACTIVE;


    public StoreEventHandler()
    {
        StoreEvents.OnMarketPurchase += onMarketPurchase;
        StoreEvents.OnMarketRefund += onMarketRefund;
        StoreEvents.OnItemPurchased += onItemPurchased;
        StoreEvents.OnMarketPurchaseStarted += onMarketPurchaseStarted;
        StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;
        StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
    }

    public void onMarketPurchase(PurchasableVirtualItem pvi,
                                     string payload,
                                     Dictionary<string, string> extra)
    {
        MARKET_ACTIVE = false;
    }

    private void Log(string str)
    {
        if (LOG)
            Debug.Log(str);
    }

    public void onMarketRefund(PurchasableVirtualItem pvi)
    {
        Log("onMarketrefund item id: " + pvi.ItemId);
    }

    public void onItemPurchased(PurchasableVirtualItem pvi, string token)
    {
        Log("onItemPurchased item id: " + pvi.ItemId + " purchaseToken: " + token);
    }

    public void onMarketPurchaseStarted(PurchasableVirtualItem pvi)
    {
        Log("onMarketPurchaseStarted item id: " + pvi.ItemId);
        MARKET_ACTIVE = true;
    }

    public void onMarketPurchaseCancelled(PurchasableVirtualItem pvi)
    {
        Log("onMarketPurchaseCancelled item id: " + pvi.ItemId);
        MARKET_ACTIVE = false;
        // Runs every delegate in onCancelPurchase after the flag is cleared.
        EventDelegate.Execute(onCancelPurchase);
    }

    public void onUnexpectedErrorInStore(string message)
    {
        Log("onUnexpectedErrorInStore message: " + message);
        EventDelegate.Execute(onErrorInStore);
        MARKET_ACTIVE = false;
    }

    public void onGoodBalanceChanged(VirtualGood good, int balance, int amountAdded)
    {
        Log("onGoodBalanceChanged good_item_id: " + good.ItemId + " balance: " + balance + " amount added: " + amountAdded);  
        // Every balance change, for any good, counts as a successful purchase. It is logged with
        // the pro product's id, title, price in micros and currency code.
        StoreController.PurchaseSucceeded();
        var proItem = StoreInfo.GetPurchasableItemWithProductId(StoreAssets.PRO_PRODUCT_ID);
        var m = ((PurchaseWithMarket) proItem.PurchaseType).MarketItem;
        Game.instance.googleAnalytics.LogTransaction(m.ProductId, m.MarketTitle, m.MarketPriceMicros, 0, 0, m.MarketCurrencyCode);
    }

}
