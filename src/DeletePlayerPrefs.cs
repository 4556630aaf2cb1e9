using UnityEngine;

public class DeletePlayerPrefs : MonoBehaviour {
    public bool Delete = false;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Tick Delete in the Inspector to wipe all saved PlayerPrefs once. It resets after the
        // wipe.
        if (Delete)
        {
            Delete = false;
            PlayerPrefs.DeleteAll();
        }
	}
}
