/*
 * Pause menu panel. Each time it is enabled, the restart button is clickable only if the billing
 * manager reports tries left. It also shows or hides the restart confirmation panel, and hides
 * that panel before asking the gameplay manager to restart.
 */
using UnityEngine;
using UnityEngine.UI;

public class PausePanel : MonoBehaviour
{
    public GameObject ContinueButton;
    public GameObject RestartButton;
    public GameObject MenuButton;
    public GameObject RestartPanel;

    // Use this for initialization
    void Start()
    {

    }

    private void InitAll()
    {
        ContinueButton.SetActive(true);
        RestartButton.SetActive(true);
        MenuButton.SetActive(true);
    }
	
    void OnEnable()
    {
        if( RestartButton != null )
        {
            // This is checked again on every enable, so the button matches the tries count at the
            // moment the panel opens.
            RestartButton.GetComponent<Button>().interactable = BillingManager.Instance.HasTries();
        }
    }

	void Update ()
    {

	}

    public void HideRestartPanel()
    {
        RestartPanel.SetActive(false);
    }

    public void ShowRestartDialog()
    {
        RestartPanel.SetActive(true);
    }

    public void RestartButtonClick()
    {
        HideRestartPanel();
        GameplayManager.Instance.Restart();
    }
}
