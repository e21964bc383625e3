// Stand-in for the game engine's player loop (not engine API): runs frames, input and coroutines
// for the scripts of src/, as the engine's player would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine {
	public static class EngineHost {
		internal static readonly List<Component> components = new List<Component>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		internal static Vector2? click, pendingClick;
		internal static string typed, pendingTyped;
		internal static MonoBehaviour drawing;
		internal static string pendingLevel;

		public static readonly List<string> Drawn = new List<string>();

		public static void Click(float x, float y) {
			pendingClick = new Vector2(x, y);
		}

		public static void Type(string text) {
			pendingTyped = text;
		}

		public static void Focus(bool focus) {
			foreach (MonoBehaviour script in Scripts()) {
				Call(script, "OnApplicationFocus", focus);
			}
		}

		public static void Frame() {
			for (int i = 0; i < components.Count; i++) {
				// Awake runs here, at the first frame after a component is added, unlike Unity,
				// which calls it during AddComponent on an active object. Scene builders can
				// therefore set fields after adding a script.
				if (components[i] is MonoBehaviour script && !script.awoken && script.gameObject.activeInHierarchy) {
					script.awoken = true;
					Call(script, "Awake");
				}
			}
			click = pendingClick;
			typed = pendingTyped;
			pendingClick = null;
			pendingTyped = null;
			Drawn.Clear();
			foreach (MonoBehaviour script in Scripts()) {
				if (script.awoken && script.enabled && script.gameObject.activeInHierarchy) {
					drawing = script;
					GUI.groups.Clear();
					// OnGUI runs once per frame with a single input state, unlike Unity, which
					// calls it for layout, repaint and each event. Start and Update are never
					// called.
					Call(script, "OnGUI");
				}
			}
			drawing = null;
			List<Coroutine> waiting = coroutines;
			coroutines = new List<Coroutine>();
			foreach (Coroutine coroutine in waiting) {
				object wait = coroutine.routine.Current;
				if (wait is WWW www && !www.isDone || DateTime.Now < coroutine.until) {
					coroutines.Add(coroutine);
				} else {
					Resume(coroutine);
				}
			}
			if (pendingLevel != null) {
				Application.loadedLevelName = pendingLevel;
				pendingLevel = null;
				foreach (GameObject go in GameObject.all) {
					if (!go.kept) {
						Object.Destroy(go);
					}
				}
				Collect();
			}
		}

		public static void RunUntilIdle() {
			Stopwatch watch = Stopwatch.StartNew();
			while (coroutines.Exists(coroutine => !coroutine.owner.dead) && watch.Elapsed.TotalSeconds < 20) {
				Frame();
				System.Threading.Thread.Sleep(1);
			}
		}

		public static void Clear() {
			foreach (GameObject go in GameObject.all) {
				Object.Destroy(go);
			}
			Collect();
			pendingLevel = null;
			Drawn.Clear();
		}

		internal static void Resume(Coroutine coroutine) {
			if (coroutine.owner.dead) {
				return;
			}
			try {
				if (!coroutine.routine.MoveNext()) {
					return;
				}
			} catch (Exception e) {
				Console.WriteLine("Exception in coroutine of " + coroutine.owner.gameObject.name + ": " + e);
				return;
			}
			WaitForSeconds seconds = coroutine.routine.Current as WaitForSeconds;
			coroutine.until = seconds != null ? DateTime.Now.AddSeconds(seconds.seconds) : DateTime.MinValue;
			coroutines.Add(coroutine);
		}

		static void Collect() {
			GameObject.all.RemoveAll(go => go.dead);
			components.RemoveAll(component => component.dead);
			coroutines.RemoveAll(coroutine => coroutine.owner.dead);
		}

		static List<MonoBehaviour> Scripts() {
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (Component component in components) {
				if (component is MonoBehaviour script && !script.dead) {
					scripts.Add(script);
				}
			}
			return scripts;
		}

		static void Call(MonoBehaviour script, string method, params object[] args) {
			MethodInfo info = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (info == null || script.dead) {
				return;
			}
			try {
				info.Invoke(script, args);
			} catch (TargetInvocationException e) {
				Console.WriteLine("Exception in " + script.GetType().Name + "." + method + " of " + script.gameObject.name + ": " + e.InnerException);
			}
		}
	}
}
