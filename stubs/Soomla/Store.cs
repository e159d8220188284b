// Stand-in for the Soomla store plug-in, a billing service that is not rebuilt. It registers the
// game's StoreAssets and keeps item balances in memory; a market purchase it starts is always
// cancelled, as an unpaid store answers. Only a test's own call to StoreInventory.GiveItem raises a
// balance.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Soomla
{
}

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public abstract class VirtualItem
	{
		public string Name { get; private set; }
		public string ItemId { get; private set; }

		/// <summary>
		/// The description is dropped in this stub; Soomla's VirtualItem keeps it.
		/// </summary>
		protected VirtualItem(string name, string description, string itemId)
		{
			Name = name;
			ItemId = itemId;
		}
	}

	public abstract class PurchasableVirtualItem : VirtualItem
	{
		public PurchaseType PurchaseType { get; private set; }

		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId)
		{
			PurchaseType = purchaseType;
			if (purchaseType is PurchaseWithMarket market)
			{
				market.MarketItem.MarketTitle = name;
			}
		}
	}

	public abstract class VirtualGood : PurchasableVirtualItem
	{
		protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { }
	}

	/// <summary>A good bought once and kept.</summary>
	public class LifetimeVG : VirtualGood
	{
		public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { }
	}

	public abstract class VirtualCurrency : VirtualItem
	{
		protected VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
	}

	public abstract class VirtualCurrencyPack : PurchasableVirtualItem
	{
		protected VirtualCurrencyPack(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { }
	}

	public class VirtualCategory { }

	public abstract class PurchaseType { }

	public class PurchaseWithMarket : PurchaseType
	{
		public MarketItem MarketItem { get; private set; }

		public PurchaseWithMarket(string productId, double price)
		{
			MarketItem = new MarketItem(productId, price);
		}
	}

	/// <summary>The market's view of a product; its price text comes from the item's own price.</summary>
	public class MarketItem
	{
		public string ProductId { get; private set; }
		public double Price { get; private set; }
		public string MarketTitle { get; internal set; }
		/// <summary>
		/// The currency code is fixed in this stub, and the price text below is built from the
		/// item's own price; in Soomla these market fields come from the store's listing.
		/// </summary>
		public string MarketCurrencyCode { get { return "USD"; } }
		public long MarketPriceMicros { get { return (long)Math.Round(Price * 1000000); } }
		public string MarketPriceAndCurrency { get { return "$" + Price.ToString("0.00", CultureInfo.InvariantCulture); } }

		public MarketItem(string productId, double price)
		{
			ProductId = productId;
			Price = price;
		}
	}

	public class VirtualItemNotFoundException : Exception
	{
		public VirtualItemNotFoundException(string lookupBy, string lookupVal)
			: base("Virtual item was not found when searching with " + lookupBy + "=" + lookupVal) { }
	}

	public static class StoreEvents
	{
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketRefund = delegate { };
		public static Action<PurchasableVirtualItem, string> OnItemPurchased = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
		public static Action<VirtualGood, int, int> OnGoodBalanceChanged = delegate { };
	}

	public static class SoomlaStore
	{
		public static bool Initialized { get; private set; }

		public static void Initialize(IStoreAssets storeAssets)
		{
			// Only goods and currency packs are registered; the assets' currencies, categories and
			// version are ignored here, while Soomla registers them all.
			StoreInfo.items = storeAssets.GetGoods().Cast<PurchasableVirtualItem>().Concat(storeAssets.GetCurrencyPacks()).ToList();
			Initialized = true;
		}

		// The background billing service is not rebuilt.
		public static void StartIabServiceInBg() { }
		public static void StopIabServiceInBg() { }
	}

	public static class StoreInfo
	{
		internal static List<PurchasableVirtualItem> items = new List<PurchasableVirtualItem>();

		public static PurchasableVirtualItem GetPurchasableItemWithProductId(string productId)
		{
			PurchasableVirtualItem item = items.FirstOrDefault(i => i.PurchaseType is PurchaseWithMarket m && m.MarketItem.ProductId == productId);
			if (item == null)
			{
				throw new VirtualItemNotFoundException("productId", productId);
			}
			return item;
		}

		internal static PurchasableVirtualItem GetItemByItemId(string itemId)
		{
			PurchasableVirtualItem item = items.FirstOrDefault(i => i.ItemId == itemId);
			if (item == null)
			{
				throw new VirtualItemNotFoundException("itemId", itemId);
			}
			return item;
		}
	}

	public static class StoreInventory
	{
		private static readonly Dictionary<string, int> balances = new Dictionary<string, int>();

		/// <summary>Starts a market purchase, which the store cancels: it is never paid.</summary>
		public static void BuyItem(string itemId)
		{
			PurchasableVirtualItem item = StoreInfo.GetItemByItemId(itemId);
			// Market events fire here whatever the item's PurchaseType; in Soomla an item priced
			// in a virtual currency is paid from that balance instead.
			StoreEvents.OnMarketPurchaseStarted(item);
			UnityEngine.Engine.Output.WriteLine("Store: the purchase of " + item.Name + " was cancelled; it was not paid.");
			StoreEvents.OnMarketPurchaseCancelled(item);
		}

		public static int GetItemBalance(string itemId)
		{
			int balance;
			return balances.TryGetValue(itemId, out balance) ? balance : 0;
		}

		public static void GiveItem(string itemId, int amount)
		{
			ChangeBalance(itemId, amount);
		}

		public static void TakeItem(string itemId, int amount)
		{
			ChangeBalance(itemId, -amount);
		}

		private static void ChangeBalance(string itemId, int amount)
		{
			// Currencies are never registered, so a currency's itemId throws here, though Soomla
			// gives and takes currencies by itemId.
			PurchasableVirtualItem item = StoreInfo.GetItemByItemId(itemId);
			balances[itemId] = Math.Max(0, GetItemBalance(itemId) + amount);
			if (item is VirtualGood good)
			{
				StoreEvents.OnGoodBalanceChanged(good, balances[itemId], amount);
			}
		}
	}
}
