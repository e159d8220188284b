/*
 * Starts the Soomla store and runs the pro upgrade. Init builds the handler and assets once and
 * initializes the store. Open and Close start and stop the billing service. UpgradeToPro fades in
 * a blackout panel and buys once the fade ends. PurchaseSucceeded, or a cancel or store error
 * through failureEvent, fades the panel out and then reports the result once to the stored
 * callback.
 */
using UnityEngine;
using System;
using Soomla.Store;

/// <summary>
/// This class initializes the store.
/// You can use it as an example, but it is recommended to
/// write your own class with your own logic to initialize
/// the store. See also: http://wiki.soom.la/index.php/How_to_initialize
/// </summary>
public class StoreController : MonoBehaviour {

    /// <summary>
    /// Initializes the game state before the game starts.
    /// </summary>
    void Start(){
        Init();
    }

    public void Init() {
        // The fields are static, so later StoreController instances reuse them.
        if (EVENT_HANDLER == null) {
            EVENT_HANDLER = new StoreEventHandler();
        }
        if (STORE_ASSETS == null) {
            STORE_ASSETS = new StoreAssets();
        }

        //we initialize the store
        if (!SoomlaStore.Initialized) {
            SoomlaStore.Initialize(STORE_ASSETS);
        }
    }

    /// <summary>
    /// Keeps repeated Open or Close calls from starting or stopping the service twice.
    /// </summary>
    private static bool storeOpen = false;
    public static void Open() {
        if (storeOpen) {
            return;
        }
        storeOpen = true;
        SoomlaStore.StartIabServiceInBg();
    }

    public static void Close() {
        if (!storeOpen) {
            return;
        }
        storeOpen = false;
        SoomlaStore.StopIabServiceInBg();
    }

    private static BlackoutPanel blackoutPanel;
    private static Action<bool> purchaseEvent;
    public static void UpgradeToPro(Action<bool> purchaseComplete = null) {
        HandleMarketPurchase(StoreAssets.PRO_ID, purchaseComplete);
    }

    /// <summary>
    /// A single static delegate, so FinishedPurchase can remove the same instance that
    /// HandleMarketPurchase added.
    /// </summary>
    private static EventDelegate failureEvent = new EventDelegate(PurchaseFailed);
    private static void HandleMarketPurchase(string item_id, Action<bool> purchaseComplete) {
        if (blackoutPanel == null) {
            // The panel is created once from the prefab under the first UIRoot and reused for
            // later purchases.
            GameObject root = UIRoot.list[0].gameObject;
            BlackoutPanel panel = Resources.Load<BlackoutPanel>("Prefabs/UI/BlackoutPanel");
            blackoutPanel = NGUITools.AddChild(root, panel.gameObject).GetComponent<BlackoutPanel>();
        }

        // Only one callback is kept; a purchase started before the last one finishes replaces it.
        purchaseEvent = purchaseComplete;

        EventDelegate.Add(StoreEventHandler.onCancelPurchase, failureEvent, true);
        EventDelegate.Add(StoreEventHandler.onErrorInStore, failureEvent, true);

        EventDelegate.Add(blackoutPanel.alphaTween.onFinished, ()=>{StoreInventory.BuyItem(item_id);}, true);
        blackoutPanel.TweenIn();
    }

    public static void PurchaseSucceeded() {
        FinishedPurchase(true);
    }

    private static void PurchaseFailed() {
        FinishedPurchase(false);
    }

    private static void FinishedPurchase(bool success) {
        // With no panel, no purchase was ever started, so there is nothing to report.
        if (blackoutPanel == null) {
            return;
        }
        EventDelegate.Add(blackoutPanel.alphaTween.onFinished, ()=>{
             // The callback waits for the fade-out and is cleared after one call, so it reports
             // once.
             if (purchaseEvent != null) {
                purchaseEvent(success);
                purchaseEvent = null;
            }
        },true);
        blackoutPanel.TweenOut();
        EventDelegate.Remove(StoreEventHandler.onCancelPurchase, failureEvent);
        EventDelegate.Remove(StoreEventHandler.onErrorInStore, failureEvent);
    }

    public static bool HasPro() {
        // Pro counts as owned while the balance of the pro item is above zero.
        return StoreInventory.GetItemBalance(StoreAssets.PRO_ID) > 0;
    }

    public static void ClearPro() {
        if (HasPro()) {
            StoreInventory.TakeItem(StoreAssets.PRO_ID, 1);
        }
    }

    public static StoreAssets STORE_ASSETS;
    public static StoreEventHandler   EVENT_HANDLER;
}
