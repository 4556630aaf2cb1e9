using UnityEngine;
using UnityEngine.UI;
public class MainMenuSoundButton : MonoBehaviour {

    public bool IsMainMenu = true;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Toggles playback: stops it when SoundEnabled is true, otherwise starts it.
    /// AudioController.Instance must exist.
    /// </summary>
    public void MainMenuSoundButtonClick()
    {
        if (AudioController.Instance.SoundEnabled)
        {
            AudioController.Instance.StopPlay();
        }
        else
        {
            AudioController.Instance.StartPlay();
        }
    }
}
