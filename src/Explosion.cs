using UnityEngine;

public class Explosion : MonoBehaviour {
	public float Timer;
	public float LifeTime = 1f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Counts scaled game time, so a paused timescale keeps the effect alive.
		Timer += Time.deltaTime;
		if (Timer > LifeTime) {
			Destroy (gameObject);
		}
	}
}
