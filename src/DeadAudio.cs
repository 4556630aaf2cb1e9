/*
 * Plays a death sound loaded from Resources, chosen by monster type, with unlisted types falling
 * back to dead_middle. It then destroys its object once LifeTime seconds have passed since Start.
 */
using UnityEngine;

public class DeadAudio : MonoBehaviour {
	public MyMonsterType Type;
	public float BeginLifeTime;
	public float LifeTime = 3f;
	// Use this for initialization
	void Start () {
		var Source = GetComponent<AudioSource> ();
		string clipPath;
		if (Type == MyMonsterType.Biggy) {
			clipPath = "Sounds/dead_big";
		} else if (Type == MyMonsterType.Peon) {
			clipPath = "Sounds/middle_start";
		} else {
			clipPath = "Sounds/dead_middle";
		}
		Source.clip = Resources.Load<AudioClip>(clipPath);
		Source.Play ();
		BeginLifeTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		if (Time.time - BeginLifeTime > LifeTime) {
			Destroy (gameObject);
		}
	}
}
