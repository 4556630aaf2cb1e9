// Stand-in for Unity's engine (UnityEngine, UnityEngine.UI, UnityEngine.Events), not Unity itself:
// the built-in components that the game's scripts use. Nothing is drawn or heard; each keeps the
// state that the scripts read back.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>A blank placeholder with a name and a length in seconds.</summary>
	public class AudioClip : Object
	{
		public float length;
		public AudioClip (string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		float clipEnd = -1, shotEnd = -1;

		public bool isPlaying { get { return Engine.realtime < Math.Max (clipEnd, shotEnd); } }
		public void Play () { clipEnd = clip == null ? -1 : Engine.realtime + clip.length; }
		public void Pause () { clipEnd = -1; }
		public void PlayOneShot (AudioClip shot) { shotEnd = Engine.realtime + shot.length; }
	}

	public class Animator : Component
	{
		public string playing;
		public void Play (string stateName) { playing = stateName; }
	}

	public class SpriteRenderer : Component
	{
		public Color color = new Color (1, 1, 1);
	}

	public class ParticleSystem : Component
	{
		public float startSize;
		public float emissionRate;
	}

	/// <summary>A box of the given size around its object's position.</summary>
	public class Collider : Component
	{
		public Vector3 size = new Vector3 (1, 1, 1);

		internal bool Overlaps (Collider other)
		{
			Vector3 a = transform.position, b = other.transform.position;
			return Math.Abs (a.x - b.x) * 2 < size.x + other.size.x
				&& Math.Abs (a.y - b.y) * 2 < size.y + other.size.y
				&& Math.Abs (a.z - b.z) * 2 < size.z + other.size.z;
		}
	}

	/// <summary>An orthographic camera looking along z.</summary>
	public class Camera : Component
	{
		public int pixelWidth = 800, pixelHeight = 480;
		public float orthographicSize = 5;

		public static Camera main { get { return (Camera)Object.FindObjectsOfType (typeof(Camera)).FirstOrDefault (); } }

		public Vector3 ScreenToWorldPoint (Vector3 screen)
		{
			float unitsPerPixel = 2 * orthographicSize / pixelHeight;
			return transform.position + new Vector3 ((screen.x - pixelWidth / 2f) * unitsPerPixel, (screen.y - pixelHeight / 2f) * unitsPerPixel, screen.z);
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction ();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction> ();
		public void AddListener (UnityAction call) { listeners.Add (call); }
		public void Invoke () { foreach (var call in listeners.ToList ()) call (); }
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}

	public class Button : Component
	{
		public bool interactable = true;
		public Events.UnityEvent onClick = new Events.UnityEvent ();

		/// <summary>The player's click, which the host gives: only an active, interactable button answers.</summary>
		public bool Click ()
		{
			if (!gameObject.activeInHierarchy || !interactable) return false;
			onClick.Invoke ();
			return true;
		}
	}
}
