using UnityEngine;

public class InteractibeStateButton : MonoBehaviour 
{
	public InteractibeButtonType ButtonType;
	// Use this for initialization
	void Start () 
	{
		
	}
	
	/// <summary>
	/// Works out, each physics step, whether this button's condition holds: tries left, an extra
	/// continue, or no continue available and none bought yet.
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
	}
}
