// Stand-in for Unity's player loop, not Unity itself: the host's side that the example drives.
// It loads scenes from registered builders, keeps the objects, sends the scripts' messages,
// runs coroutines and trigger checks, one frame per Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Routine
		{
			public MonoBehaviour Owner;
			public IEnumerator Steps;
			public float WakeTime;
		}

		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action> ();
		public static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object> ();
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<GameObject> destroyQueue = new List<GameObject> ();
		internal static string pendingLevel;
		internal static float realtime;
		static bool building;
		static List<Routine> routines = new List<Routine> ();
		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>> ();
		static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo> ();

		public static IEnumerable<GameObject> Objects { get { return objects; } }

		/// <summary>Makes an asset of the object: it leaves the scene, gets no messages and is not found.</summary>
		public static GameObject Prefab (GameObject prefab)
		{
			foreach (var o in Subtree (prefab)) {
				o.inScene = false;
				objects.Remove (o);
			}
			return prefab;
		}

		/// <summary>Runs one frame of the given real seconds; game time follows Time.timeScale.</summary>
		public static void Step (float seconds)
		{
			realtime += seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			var behaviours = objects.SelectMany (o => o.components).OfType<MonoBehaviour> ().ToList ();
			foreach (var b in behaviours.Where (b => !b.started)) {
				if (b.enabledNow) {
					b.started = true;
					Send (b, "Start");
				}
			}
			// FixedUpdate runs exactly once per Step, whatever its length. Unity runs it as many
			// times as the fixed timestep fits into the frame, which may be none or several.
			if (Time.timeScale > 0) SendAll (behaviours, "FixedUpdate");
			Triggers ();
			SendAll (behaviours, "Update");
			foreach (var routine in routines.ToList ()) {
				if (!routine.Owner.enabledNow) routines.Remove (routine);
				else if (Time.time >= routine.WakeTime) Resume (routine);
			}
			Flush ();
			if (pendingLevel != null) Load ();
		}

		/// <summary>Ends the running game: every object goes, and time starts again.</summary>
		public static void Reset ()
		{
			foreach (var o in objects.Where (o => o.transform.parent == null).ToList ()) Remove (o);
			destroyQueue.Clear ();
			routines.Clear ();
			touching.Clear ();
			Social.boards.Clear ();
			pendingLevel = null;
			Time.time = realtime = 0;
			Time.timeScale = 1;
		}

		static void Load ()
		{
			Application.loadedLevelName = pendingLevel;
			pendingLevel = null;
			foreach (var o in objects.Where (o => o.transform.parent == null && !o.kept).ToList ()) Remove (o);
			building = true;
			Scenes[Application.loadedLevelName] ();
			building = false;
			Refresh (objects.ToList ());
			Flush ();
		}

		static void Flush ()
		{
			foreach (var o in destroyQueue.ToList ()) Remove (o);
			destroyQueue.Clear ();
		}

		static void SendAll (List<MonoBehaviour> behaviours, string message)
		{
			foreach (var b in behaviours) {
				if (b.started && b.enabledNow) Send (b, message);
			}
		}

		internal static IEnumerable<GameObject> Subtree (GameObject root)
		{
			return new[] { root }.Concat (root.transform.children.ToList ().SelectMany (c => Subtree (c.gameObject)));
		}

		internal static GameObject Owner (Object obj)
		{
			var component = obj as Component;
			return (object)component != null ? component.gameObject : (GameObject)obj;
		}

		/// <summary>Awake and OnEnable for behaviours that have become active, OnDisable for those that no longer are.</summary>
		internal static void Refresh (IEnumerable<GameObject> changed)
		{
			if (building) return;
			foreach (var b in changed.Where (o => o.inScene).SelectMany (o => o.components).OfType<MonoBehaviour> ().ToList ()) {
				if (b.gameObject.destroyed) continue;
				if (b.gameObject.activeInHierarchy) {
					if (!b.awoken) {
						b.awoken = true;
						Send (b, "Awake");
					}
					if (!b.enabledNow && b.gameObject.activeInHierarchy) {
						b.enabledNow = true;
						Send (b, "OnEnable");
					}
				} else {
					Disable (b);
				}
			}
		}

		static void Disable (MonoBehaviour b)
		{
			if (!b.enabledNow) return;
			b.enabledNow = false;
			Send (b, "OnDisable");
		}

		internal static void Remove (GameObject root)
		{
			if (root.destroyed) return;
			var all = Subtree (root).ToList ();
			foreach (var b in all.SelectMany (o => o.components).OfType<MonoBehaviour> ()) Disable (b);
			foreach (var o in all) {
				o.destroyed = true;
				objects.Remove (o);
			}
			root.transform.parent = null;
		}

		internal static GameObject Copy (GameObject original, Dictionary<Object, Object> map)
		{
			var copy = new GameObject (original.name, false) { activeSelf = original.activeSelf };
			map[original] = copy;
			foreach (var component in original.components) {
				var clone = component.Copy ();
				clone.gameObject = copy;
				copy.components.Add (clone);
				map[component] = clone;
			}
			copy.transform.parentTransform = null;
			copy.transform.children = new List<Transform> ();
			foreach (var child in original.transform.children) {
				Copy (child.gameObject, map).transform.parent = copy.transform;
			}
			return copy;
		}

		internal static MethodInfo Method (Type type, string name)
		{
			MethodInfo method;
			var key = Tuple.Create (type, name);
			if (!methods.TryGetValue (key, out method)) {
				methods[key] = method = type.GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			return method;
		}

		static void Send (MonoBehaviour b, string message, params object[] args)
		{
			var method = Method (b.GetType (), message);
			if (method == null) return;
			try {
				method.Invoke (b, method.GetParameters ().Length == 0 ? null : args);
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture (e.InnerException).Throw ();
			}
		}

		internal static void Resume (Routine routine)
		{
			if (!routine.Steps.MoveNext ()) {
				routines.Remove (routine);
				return;
			}
			var wait = routine.Steps.Current as WaitForSeconds;
			// Only WaitForSeconds delays a routine here; any other yielded value, a nested
			// coroutine included, resumes it next frame. Unity waits for a yielded coroutine to
			// finish.
			routine.WakeTime = Time.time + (wait == null ? 0 : wait.seconds);
			if (!routines.Contains (routine)) routines.Add (routine);
		}

		static void Triggers ()
		{
			var colliders = objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components).OfType<Collider> ().ToList ();
			var now = new HashSet<Tuple<Collider, Collider>> ();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					// Any two overlapping active colliders raise OnTriggerEnter on both objects.
					// Unity needs one of them set as a trigger and a Rigidbody on one of them, and
					// it also sends OnTriggerStay and OnTriggerExit, which this stub never does.
					if (!colliders[i].Overlaps (colliders[j])) continue;
					var pair = Tuple.Create (colliders[i], colliders[j]);
					now.Add (pair);
					if (touching.Contains (pair)) continue;
					Enter (colliders[i], colliders[j]);
					Enter (colliders[j], colliders[i]);
				}
			}
			touching = now;
		}

		static void Enter (Collider self, Collider other)
		{
			foreach (var b in self.gameObject.components.OfType<MonoBehaviour> ().ToList ()) {
				if (b.enabledNow) Send (b, "OnTriggerEnter", other);
			}
		}
	}
}
