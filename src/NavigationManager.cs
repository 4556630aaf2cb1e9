/*
 * Button handlers for scene changes, billing, the leaderboard and the About panel. Each method
 * hands its work to a scene load or a manager singleton.
 */
using UnityEngine;

public class NavigationManager : MonoBehaviour {

    public GameObject AboutPanel;	


	// Use this for initialization
	void Awake () {	                                             
	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ShowMenu()
    {
        Application.LoadLevel("MenuScene");
       
    }

    public void StartGame()
    {
        Application.LoadLevel("GameScene");
    }

    public void GoToMenu()
    {
        // Time.timeScale is global and persists across scene loads, so it is set back to normal
        // before the menu loads.
        Time.timeScale = 1;
        Application.LoadLevel("MenuScene");
    }

    public void SpendTry()
    {
        BillingManager.Instance.SpendTry();
    }

    public void BuyTry()
    {
        BillingManager.Instance.BuyTries();
    }

    public void ShowLeaderboard()
    {
        GPSManager.Instance.ShowLeaderBoard();
    }

    public void SetAboutVisible(bool visible)
    {
        AboutPanel.SetActive(visible);
    }
}
