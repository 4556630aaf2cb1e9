using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the score in the Text on its object. Instance is null in a scene without one.
/// </summary>
public class ScoreLabel : MonoBehaviour {
	public static ScoreLabel Instance;

	void Awake () {
		Instance = this;
	}

	public void SetValue (int value) {
		GetComponent<Text> ().text = value.ToString ();
	}
}
