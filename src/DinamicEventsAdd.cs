using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DinamicEventsAdd : MonoBehaviour {
	public Button BuyContinue;
	public Button ToMenu;
	// Use this for initialization
	void Start () {
		// BillingManager.Instance must exist by Start. ToMenu is wired to BuyTries.
		BuyContinue.onClick.AddListener (new UnityAction(BillingManager.Instance.BuyContinue));
		ToMenu.onClick.AddListener (new UnityAction(BillingManager.Instance.BuyTries));
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
