// Stand-in for the Soomla store, not Soomla itself: billing is not rebuilt. It keeps the catalogue
// that the game registers and real balances in PlayerPrefs, raises the balance events, and sells
// through a market stand-in that answers unpaid unless a test's own call sets Market.Pays.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		int GetVersion ();
		VirtualCurrency[] GetCurrencies ();
		VirtualGood[] GetGoods ();
		VirtualCurrencyPack[] GetCurrencyPacks ();
		VirtualCategory[] GetCategories ();
	}

	public abstract class VirtualItem
	{
		public string Name, Description, ID;
		public PurchaseWithMarket Purchase;

		protected VirtualItem (string name, string description, string id, PurchaseWithMarket purchase)
		{
			Name = name;
			Description = description;
			ID = id;
			Purchase = purchase;
		}
	}

	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency (string name, string description, string id) : base (name, description, id, null) { }
	}

	public class VirtualCurrencyPack : VirtualItem
	{
		public int CurrencyAmount;
		public string CurrencyItemId;

		public VirtualCurrencyPack (string name, string description, string id, int currencyAmount, string currencyItemId, PurchaseWithMarket purchase)
			: base (name, description, id, purchase)
		{
			CurrencyAmount = currencyAmount;
			CurrencyItemId = currencyItemId;
		}
	}

	public abstract class VirtualGood : VirtualItem
	{
		protected VirtualGood (string name, string description, string id, PurchaseWithMarket purchase) : base (name, description, id, purchase) { }
	}

	public class SingleUseVG : VirtualGood
	{
		public SingleUseVG (string name, string description, string id, PurchaseWithMarket purchase) : base (name, description, id, purchase) { }
	}

	public class VirtualCategory
	{
		public string Name;
		public List<string> GoodItemIds;
		public VirtualCategory (string name, List<string> goodItemIds) { Name = name; GoodItemIds = goodItemIds; }
	}

	public class PurchaseWithMarket
	{
		public string ProductId;
		public double Price;
		public PurchaseWithMarket (string productId, double price) { ProductId = productId; Price = price; }
	}

	/// <summary>The market stand-in: a purchase is paid only where a test's own call has set Pays.</summary>
	public static class Market
	{
		public static bool Pays;
	}

	public static class StoreEvents
	{
		public static Action OnSoomlaStoreInitialized = delegate { };
		public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged = delegate { };
		public static Action<VirtualGood, int, int> OnGoodBalanceChanged = delegate { };
	}

	public static class SoomlaStore
	{
		internal static Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem> ();

		public static void Initialize (IStoreAssets assets)
		{
			items = assets.GetCurrencies ().Cast<VirtualItem> ().Concat (assets.GetGoods ()).Concat (assets.GetCurrencyPacks ()).ToDictionary (item => item.ID);
			StoreEvents.OnSoomlaStoreInitialized ();
		}
	}

	public static class StoreInventory
	{
		public static int GetItemBalance (string itemId) { return PlayerPrefs.GetInt (BalanceKey (SoomlaStore.items[itemId])); }
		public static void GiveItem (string itemId, int amount) { Change (SoomlaStore.items[itemId], amount); }
		public static void TakeItem (string itemId, int amount) { Change (SoomlaStore.items[itemId], -amount); }

		public static void BuyItem (string itemId)
		{
			var item = SoomlaStore.items[itemId];
			Debug.Log ("Market: " + item.Purchase.ProductId + " for " + item.Purchase.Price + (Market.Pays ? " paid" : " unpaid"));
			// Real Soomla's BuyItem opens the platform's billing and delivers items only after the
			// market confirms. This stub settles at once: with Market.Pays false nothing changes,
			// and otherwise the pack's currency, or one unit of the item, is added before the call
			// returns.
			if (!Market.Pays) return;
			var pack = item as VirtualCurrencyPack;
			if (pack != null) GiveItem (pack.CurrencyItemId, pack.CurrencyAmount);
			else GiveItem (itemId, 1);
		}

		static string BalanceKey (VirtualItem item) { return "soomla.balance." + item.ID; }

		static void Change (VirtualItem item, int amount)
		{
			int balance = Math.Max (0, GetItemBalance (item.ID) + amount);
			PlayerPrefs.SetInt (BalanceKey (item), balance);
			if (item is VirtualCurrency) StoreEvents.OnCurrencyBalanceChanged ((VirtualCurrency)item, balance, amount);
			else StoreEvents.OnGoodBalanceChanged ((VirtualGood)item, balance, amount);
		}
	}
}
