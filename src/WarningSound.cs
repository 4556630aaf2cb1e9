/*
 * Singleton that plays a warning clip loaded from Resources. It is set up in Start, so Instance is
 * null until then.
 */
using UnityEngine;

public class WarningSound : MonoBehaviour
{
    public static WarningSound Instance = null;
    private AudioSource Audio;
    private AudioClip Clip;

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        Instance = this;
        Audio = GetComponent<AudioSource>();
        Clip = Resources.Load<AudioClip>("Sounds/warning");
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void PlayWarning()
    {
        // It is skipped while the source is already playing, so repeated calls don't overlap, and
        // also when sound is turned off.
        if (!Audio.isPlaying && AudioController.Instance.SoundEnabled)
        {
            Audio.PlayOneShot(Clip);
        }
    }
}
