using System;
using UnityEngine;
using Soomla.Store;

/// <summary>
/// Sells tries and continues through the Soomla store, and gives one free try when
/// ExtraLifeInterval minutes have passed since the game-over timer started.
/// </summary>
public class BillingManager : MonoBehaviour {
	public static BillingManager Instance;
	public float ExtraLifeInterval = 30;

	// One copy is kept across scene loads, as AudioController does.
	void Awake () {
		DontDestroyOnLoad (this);
		if (FindObjectsOfType (GetType ()).Length > 1) {
			Destroy (gameObject);
			return;
		}
		Instance = this;
		SoomlaStore.Initialize (new ShopAssets ());
	}

	void Update () {
		if (MainGameStateManager.Instance.GameOverTimerActive && TimeToExtraLife () <= TimeSpan.Zero) {
			StoreInventory.GiveItem (ShopAssets.TRIES_CURRENCY_ITEM_ID, 1);
			MainGameStateManager.Instance.FixCurrentTimer (false);
		}
	}

	TimeSpan TimeToExtraLife () {
		return MainGameStateManager.Instance.GameOverTimerDateTime.AddMinutes (ExtraLifeInterval) - DateTime.Now;
	}

	public string TimerLabel {
		get {
			var left = TimeToExtraLife ();
			if (left < TimeSpan.Zero) left = TimeSpan.Zero;
			return string.Format ("{0:00}:{1:00}", (int)left.TotalMinutes, left.Seconds);
		}
	}

	public bool HasTries () {
		return StoreInventory.GetItemBalance (ShopAssets.TRIES_CURRENCY_ITEM_ID) > 0;
	}

	public bool HasExtraContinue () {
		return StoreInventory.GetItemBalance (ShopAssets.EXTRACONTINUE_ITEM_ID) > 0;
	}

	public void SpendTry () {
		StoreInventory.TakeItem (ShopAssets.TRIES_CURRENCY_ITEM_ID, 1);
	}

	public void SpendContinue () {
		StoreInventory.TakeItem (ShopAssets.EXTRACONTINUE_ITEM_ID, 1);
	}

	public void BuyTries () {
		StoreInventory.BuyItem (ShopAssets.THREETRIES_ID);
	}

	public void BuyContinue () {
		StoreInventory.BuyItem (ShopAssets.EXTRACONTINUE_ITEM_ID);
	}
}
