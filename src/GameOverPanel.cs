/*
 * Each time the panel is enabled, it decides which restart and continue buttons to show from the
 * tries and continues reported by BillingManager. While enabled, it listens to store balance
 * events so that a finished purchase swaps a buy button for its play button. FixedUpdate refreshes
 * the extra-life countdown text while the game-over timer runs.
 */
using UnityEngine;
using UnityEngine.UI;
using Soomla.Store;
using Soomla;

public class GameOverPanel : MonoBehaviour {
	public Button RestartButton;
	public Button BuyRestartButton;
	public Button BuyContinueButton;
	public Button ContinueGameButton;
	public Text TimerToNewLiveText;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void FixedUpdate()
	{
		if (MainGameStateManager.Instance.GameOverTimerActive) {
			TimerToNewLiveText.text = "Time to extra life " + BillingManager.Instance.TimerLabel;
		}
	}

	/// <summary>
	/// Hides everything and makes it interactable again, so each showing starts from the same state
	/// whatever the previous one left behind.
	/// </summary>
	void DisableAll()
	{
		RestartButton.gameObject.SetActive (false);
		BuyRestartButton.gameObject.SetActive (false);
		BuyContinueButton.gameObject.SetActive (false);
		ContinueGameButton.gameObject.SetActive (false);
		TimerToNewLiveText.gameObject.SetActive (false);

		RestartButton.interactable = true;
		BuyRestartButton.interactable = true;
		ContinueGameButton.interactable = true;
		BuyContinueButton.interactable = true;
	}

	void OnEnable()
	{
        // These subscriptions are removed in OnDisable, so a hidden panel ignores purchases and
        // re-enabling it never adds the handlers twice.
        StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;
        StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;

        DisableAll ();

		if (BillingManager.Instance.HasTries ()) {
			RestartButton.gameObject.SetActive (true);
		} else {
			TimerToNewLiveText.gameObject.SetActive (true);
			BuyRestartButton.gameObject.SetActive (true);
			// The timer is only started when it is not already active, so showing the panel again
			// does not reset a running countdown.
			if (!MainGameStateManager.Instance.GameOverTimerActive) {
				MainGameStateManager.Instance.FixCurrentTimer (true);

			}
		}

	    if (BillingManager.Instance.HasExtraContinue ()) {
			ContinueGameButton.gameObject.SetActive (true);
		} else {
			// With no extra continue owned, the buy offer appears only if none was bought this
			// game. After one purchase, the continue button is shown but disabled.
			if (GameplayManager.Instance.ContinueBought == 0) {
				BuyContinueButton.gameObject.SetActive (true);
			} else {
				ContinueGameButton.gameObject.SetActive (true);
				ContinueGameButton.interactable = false;
			}
		}

       
    }

    void OnDisable()
    {
        StoreEvents.OnGoodBalanceChanged -= onGoodBalanceChanged;
        StoreEvents.OnCurrencyBalanceChanged -= onCurrencyBalanceChanged;
    }

    public void onGoodBalanceChanged(VirtualGood good, int balance, int amountAdded)
    {
		Debug.Log ("---" + good.ID + " " + balance + " " + amountAdded);
		// Only a single-unit gain of the extra-continue good triggers this. The countdown text
		// stays visible only while no tries remain.
		if (good.ID == ShopAssets.EXTRACONTINUE_ITEM_ID && amountAdded == 1) {
			ContinueGameButton.gameObject.SetActive (true);
			ContinueGameButton.interactable = true;
			BuyContinueButton.gameObject.SetActive (false);
			TimerToNewLiveText.gameObject.SetActive (!BillingManager.Instance.HasTries ());
		}
    }

    void onCurrencyBalanceChanged(VirtualCurrency vc,int balance, int amountAdded)
    {
		// Any positive gain of the tries currency makes restart available and hides the countdown.
		if (vc.ID == ShopAssets.TRIES_CURRENCY_ITEM_ID && amountAdded > 0) {
			RestartButton.gameObject.SetActive (true);
			RestartButton.interactable = true;
			BuyRestartButton.gameObject.SetActive (false);
			TimerToNewLiveText.gameObject.SetActive (false);
		}
    }

}
