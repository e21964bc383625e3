// Stand-in for the game engine (UnityEngine): objects, components and scripts, only the members
// that the scripts in src/ call, each doing the engine's work plainly. It is not the engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Imitates the engine's objects. Destroy only sets a flag, after which ==, != and the bool
	/// conversion treat the object as null, and a component counts as null once its game object is
	/// flagged. GameObject.Find searches a global list of every GameObject made for a live, active
	/// one with the name.
	/// </summary>
	public class Object {
		public string name;
		internal bool destroyed;

		internal virtual bool dead { get { return destroyed; } }

		/// <summary>
		/// The flag is set at once, whereas Unity destroys an object only at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj) {
			if (obj) {
				obj.destroyed = true;
			}
		}

		public static void DontDestroyOnLoad(Object obj) {
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null) {
				go.kept = true;
			}
		}

		public static bool operator ==(Object a, Object b) {
			bool aNull = a is null || a.dead, bNull = b is null || b.dead;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool(Object obj) {
			return obj != null;
		}

		public override bool Equals(object other) {
			return other is Object obj ? this == obj : other == null && dead;
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}
	}

	public sealed class GameObject : Object {
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		public Transform transform;

		public GameObject(string name) {
			this.name = name;
			activeSelf = true;
			all.Add(this);
			transform = AddComponent<Transform>();
		}

		public bool activeSelf { get; private set; }

		public bool active {
			get { return activeSelf; }
			set { activeSelf = value; }
		}

		internal bool activeInHierarchy {
			get { return !dead && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public AudioSource audio {
			get { return GetComponent<AudioSource>(); }
		}

		public void SetActive(bool value) {
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			EngineHost.components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component component in components) {
				if (component is T found && !component.dead) {
					return found;
				}
			}
			return null;
		}

		public static GameObject Find(string name) {
			return all.Find(go => go.name == name && go.activeInHierarchy);
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		internal override bool dead { get { return destroyed || gameObject.dead; } }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public AudioSource audio {
			get { return gameObject.audio; }
		}

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component {
		public Transform parent;
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class AudioSource : Behaviour {
		public float volume = 1f;

		public void Play() {
			Debug.Log(gameObject.name + ": audio played");
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;

		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine coroutine = new Coroutine { owner = this, routine = routine };
			EngineHost.Resume(coroutine);
			return coroutine;
		}
	}

	public class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal DateTime until;
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute {
	}
}
