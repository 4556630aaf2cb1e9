/*
 * A text label that shows, every frame, the player's Soomla store balance of either tries or extra
 * continues, chosen by Type.
 */
using UnityEngine;
using UnityEngine.UI;
using Soomla.Store;

public class ShopAssetsListener : MonoBehaviour
{
    public enum AssetType
    {
        Tries,
        Continues
    };

    public AssetType Type = AssetType.Tries;

	// Use this for initialization
	void Start ()
    {
        StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
        StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
    }

    void Update()
    {
        // The balance is read from the inventory each frame. With a balance of 2, Tries shows "2
        // live(s)" and Continues shows "You have 2 continue(s)".
        GetComponent<Text>().text = Type == AssetType.Tries ? StoreInventory.GetItemBalance(ShopAssets.TRIES_CURRENCY_ITEM_ID).ToString() + " live(s)" : "You have " + StoreInventory.GetItemBalance(ShopAssets.EXTRACONTINUE_ITEM_ID).ToString() + " continue(s)";
    }

    void onSoomlaStoreInitialized() { }

    private void onCurrencyBalanceChanged(VirtualCurrency vc, int balance, int amountAdded) { }

}
