// A stand-in for Unity's engine, not Unity itself: the host's side of it (the build's scene list,
// prefabs, key presses and the frame step) and the active scene that it keeps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		// The build's scene list: each name with what builds its objects, as its scene file would.
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action> ();

		internal static string active, load;
		internal static double clock;
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour> ();
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode> ();
		static readonly List<(MonoBehaviour owner, IEnumerator routine, double due)> routines = new List<(MonoBehaviour, IEnumerator, double)> ();

		// An object outside the scene, such as a tile prefab: its scripts never start or update.
		public static GameObject Prefab (string name) {
			return new GameObject (name, false);
		}

		public static void Press (KeyCode key) {
			keys.Add (key);
		}

		public static void Frame () {
			for (int i = 0; i < scripts.Count; i++) {
				if (!scripts [i].started) {
					scripts [i].started = true;
					Call (scripts [i], "Start");
				}
			}
			foreach (var script in scripts.ToArray ()) {
				if (script)
					Call (script, "Update");
			}
			foreach (var r in routines.ToArray ()) {
				if (r.due <= clock) {
					routines.Remove (r);
					if (r.owner)
						Resume (r.owner, r.routine);
				}
			}
			clock += 1.0 / 60;
			keys.Clear ();
			if (load != null) {
				foreach (var o in objects.ToArray ())
					Object.Destroy (o);
				routines.Clear ();
				active = load;
				load = null;
				Scenes [active] ();
			}
		}

		// Runs a coroutine up to its next yield and, if it isn't done, waits out its WaitForSeconds.
		internal static void Resume (MonoBehaviour owner, IEnumerator routine) {
			if (routine.MoveNext ())
				routines.Add ((owner, routine, clock + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
		}

		static void Call (MonoBehaviour script, string name) {
			script.GetType ().GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
				?.Invoke (script, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}

	public enum KeyCode { UpArrow, DownArrow, LeftArrow, RightArrow, R }

	public static class Input {
		public static bool GetKeyDown (KeyCode key) {
			return Engine.keys.Contains (key);
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}
	}
}
