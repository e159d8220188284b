/*
 * Sidebar layout for buying the pro upgrade. Start fills the price label from the Soomla store.
 * PurchasePressed asks StoreController to upgrade and passes UpgradeComplete as the callback. On
 * success, the layout thanks the player, disables a button and returns to previousLayout after 5
 * s. BackPressed only switches when this layout is still current, so the delayed return does
 * nothing once the player has left. SetPreviousLayout must be called before any return can work.
 */
using UnityEngine;

public class UpgradeLayout : SideBarLayout
{	
	[SerializeField]
	private UILabel priceLabel;
    [SerializeField]
    private TitleScroller scroller;
    [SerializeField]
    private SideBar sideBar;
	[SerializeField]
	private UILabel dummyText;
	
	private SideBarLayout previousLayout;

	/// <summary>
	/// Stays true until the first delayed callback runs. Later enables never show the placeholder.
	/// </summary>
	bool first = true;

	protected override void OnEnable()
	{
		base.OnEnable();
		dummyText.gameObject.SetActive(first);
		dummyText.text = "Purchase";
		// The scroller text is set 1.5 seconds after the layout is enabled. The placeholder label
		// only shows, and is hidden, the first time this layout is enabled.
		Utils.DelayedCall(this, () =>
		  {
			scroller.InstantSetText("Purchase");
			if(first)
			{
				dummyText.gameObject.SetActive(false);
				first = false;
			}
		  }, 
		1.5f);
	}

	public void SetPreviousLayout(SideBarLayout layout)
	{
		previousLayout = layout;
	}
	
	void Start()
	{
		try
		{
			Soomla.Store.PurchasableVirtualItem item = Soomla.Store.StoreInfo.GetPurchasableItemWithProductId(StoreAssets.PRO_PRODUCT_ID);
			Soomla.Store.MarketItem mi = ((Soomla.Store.PurchaseWithMarket) item.PurchaseType).MarketItem;
			priceLabel.text = mi.MarketPriceAndCurrency;
			
			if(string.IsNullOrEmpty(priceLabel.text))
			{
				Debug.LogError("Failed to get price label");
			}
		}
		catch(Soomla.Store.VirtualItemNotFoundException ex)
		{
			Debug.Log("We could not find a PurchasableVirtualItem for pro upgrade, had the exception: " + ex);
		}
	}
	
	public void PurchasePressed()
	{
		StoreController.UpgradeToPro(UpgradeComplete);
	}
	
	private void UpgradeComplete(bool success)
	{
		if(success)
		{
			dummyText.gameObject.SetActive(false);
			scroller.SetText("Thank you for your purchase!");

			//turn off continue button
			GetComponentInChildren<UIButton>().enabled = false;
			// Returns to the previous layout 5 s after the thank-you message appears.
			Utils.DelayedCall(this, BackPressed, 5f);
		}
	}

	public void BackPressed()
	{
		// Guards the delayed call: if the bar has already moved to another layout, nothing
		// changes.
		if(sideBar.currentLayout == this)
		{
			sideBar.ChangeButtonSet(previousLayout);
		}
	}
}
