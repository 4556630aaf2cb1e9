/*
 * Keeps one music player alive across scene loads. It starts a random clip from Music and,
 * whenever playback ends while SoundEnabled is true, starts another random clip. StopPlay and
 * StartPlay switch that flag, and BulletsManager also reads it.
 */
using UnityEngine;
using Soomla.Store;
using Soomla;

public class AudioController : MonoBehaviour {
	public AudioSource Player;
	public AudioClip[] Music;
	public static AudioController Instance;
	int CurrentTrack;
	public bool SoundEnabled = true;

	// Use this for initialization
	void Awake()
	{
		DontDestroyOnLoad(this);
		// When a scene loads a second copy, that copy finds the persistent one and destroys its
		// own object, so only one player keeps running.
		if (FindObjectsOfType(GetType()).Length > 1)
		{
			Destroy(gameObject);
		}
	}

	void Start () {
		int FirstTrack = Random.Range (0, Music.Length);
		
		Instance = this; 
		Player = GetComponent<AudioSource> ();
		Player.clip = Music [FirstTrack];
		Player.Play ();
	}

	public void StopPlay()
	{
		SoundEnabled = false;
		Player.Pause ();
	}

	public void StartPlay()
	{
		SoundEnabled = true;
		Player.Play ();
	}

	// Update is called once per frame
    void Update()
	{
		// StopPlay pauses the clip, which also makes isPlaying false, so the SoundEnabled check is
		// what stops Update from restarting music right away.
		if (!Player.isPlaying && SoundEnabled) {
			CurrentTrack = Random.Range(0, Music.Length);
			Player.clip = Music [CurrentTrack];
			Player.Play ();
		}
	}
}
