using UnityEngine;
using UnityEngine.UI;

public class InteractibeStateButton : MonoBehaviour 
{
	public InteractibeButtonType ButtonType;
	// Use this for initialization
	void Start () 
	{
		
	}
	
	/// <summary>
	/// Makes the button interactable, each physics step, exactly when its condition holds: tries
	/// left, an extra continue, or no continue available and none bought yet.
	/// </summary>
	void FixedUpdate ()
	{
		var isActive = false;
		if(ButtonType == InteractibeButtonType.HasTries)
		{
			isActive = BillingManager.Instance.HasTries();
		}else if(ButtonType == InteractibeButtonType.HasContinues)
		{
			isActive = BillingManager.Instance.HasExtraContinue();
		}else if(ButtonType == InteractibeButtonType.NoContinues)
		{
			isActive = !BillingManager.Instance.HasExtraContinue() && GameplayManager.Instance.ContinueBought == 0;
		}
		GetComponent<Button>().interactable = isActive;
	}
}
