// Stand-in for Unity's engine (UnityEngine), not Unity itself: the objects, components and
// messages that the game's scripts use, with only the members that they and the example call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		internal virtual bool dead { get { return false; } }

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator == (Object a, Object b)
		{
			bool aNull = (object)a == null || a.dead, bNull = (object)b == null || b.dead;
			return aNull || bNull ? aNull && bNull : ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object other) { return ReferenceEquals (this, other); }
		public override int GetHashCode () { return base.GetHashCode (); }

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object> ();
			var copy = Engine.Copy ((GameObject)original, map);
			foreach (var component in map.Values.OfType<Component> ()) {
				for (var type = component.GetType (); type != typeof(object); type = type.BaseType) {
					foreach (var field in type.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						var value = field.GetValue (component) as Object;
						Object mapped;
						if ((object)value != null && map.TryGetValue (value, out mapped)) field.SetValue (component, mapped);
					}
				}
			}
			copy.name = original.name + "(Clone)";
			// The rotation argument is never used, unlike Unity, where the copy takes the given
			// rotation.
			copy.transform.position = position;
			Engine.Refresh (Engine.Subtree (copy));
			return copy;
		}

		public static void Destroy (Object obj) { Engine.destroyQueue.Add (Engine.Owner (obj)); }
		public static void DestroyImmediate (Object obj) { Engine.Remove (Engine.Owner (obj)); }
		public static void DontDestroyOnLoad (Object obj) { Engine.Owner (obj).kept = true; }

		public static Object[] FindObjectsOfType (Type type)
		{
			return Engine.objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components).Where (type.IsInstanceOfType).ToArray ();
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		internal bool activeSelf = true, kept, destroyed, inScene = true;

		public GameObject (string name) : this (name, true) { }

		internal GameObject (string name, bool withTransform)
		{
			this.name = name;
			if (withTransform) AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		internal override bool dead { get { return destroyed; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive (bool value)
		{
			activeSelf = value;
			Engine.Refresh (Engine.Subtree (this));
		}

		public T AddComponent<T> () where T : Component, new()
		{
			// Only adds the component: unlike Unity, which runs Awake and OnEnable at once on an
			// active object, nothing is called here.
			var component = new T { gameObject = this };
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }

		public T GetComponentInParent<T> ()
		{
			var own = GetComponent<T> ();
			return own != null || transform.parent == null ? own : transform.parent.gameObject.GetComponentInParent<T> ();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		internal override bool dead { get { return gameObject.destroyed; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
		internal Component Copy () { return (Component)MemberwiseClone (); }
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3 (1, 1, 1);

		public Transform parent {
			get { return parentTransform; }
			set {
				if ((object)parentTransform != null) parentTransform.children.Remove (this);
				parentTransform = value;
				if ((object)value != null) value.children.Add (this);
			}
		}

		public Vector3 position {
			// World position is the parent's position plus the local offset, ignoring the parent's
			// rotation and scale, which Unity applies.
			get { return (object)parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = (object)parentTransform == null ? value : value - parentTransform.position; }
		}

		public void Translate (float x, float y, float z) { localPosition += new Vector3 (x, y, z); }
		public void Translate (Vector3 translation) { localPosition += translation; }
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started, enabledNow;

		/// <summary>
		/// Returns nothing here, unlike Unity, which returns a Coroutine.
		/// </summary>
		public void StartCoroutine (string methodName)
		{
			var routine = (System.Collections.IEnumerator)Engine.Method (GetType (), methodName).Invoke (this, null);
			Engine.Resume (new Engine.Routine { Owner = this, Steps = routine });
		}
	}
}
