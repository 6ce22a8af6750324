// Stands in for the part of the Unity engine that runs scripts: Start once before the first Update,
// Update every frame (a fixed 1/60 s), coroutines, triggers, keys and scene loading. Not Unity's API:
// these are the few hooks that the host (the example) calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public static class Engine {
		public const int framesPerSecond = 60;
		public static readonly List<GameObject> objects = new List<GameObject> ();
		public static readonly List<string> urls = new List<string> ();
		public static bool quit;
		public static int scene;
		public static int frame;
		internal static int? sceneToLoad;

		private static Action<int> sceneLoader;
		private static readonly List<KeyValuePair<int, IEnumerator>> routines = new List<KeyValuePair<int, IEnumerator>> ();
		private static readonly List<Action> physics = new List<Action> ();
		private static readonly List<KeyValuePair<GameObject, Collider>> inside = new List<KeyValuePair<GameObject, Collider>> ();
		private static readonly HashSet<string> pressed = new HashSet<string> ();

		// A fresh start of the game: the host's loader sets up each scene's objects; scene 0 loads.
		public static void Start (Action<int> loader) {
			sceneLoader = loader;
			urls.Clear ();
			quit = false;
			frame = 0;
			Screen.SetResolution (1024, 768, false);
			Load (0);
		}

		// The key reads as pressed in the next frame only.
		public static void Press (string key) {
			pressed.Add (key);
		}

		// The mover walks into the trigger, to its place, and stays inside until Exit.
		public static void Enter (GameObject mover, Collider trigger) {
			physics.Add (() => {
				mover.transform.position = trigger.transform.position;
				inside.Add (new KeyValuePair<GameObject, Collider> (mover, trigger));
				mover.SendMessage ("OnTriggerEnter", trigger);
			});
		}

		public static void Exit (GameObject mover, Collider trigger) {
			physics.Add (() => {
				inside.Remove (new KeyValuePair<GameObject, Collider> (mover, trigger));
				mover.SendMessage ("OnTriggerExit", trigger);
			});
		}

		public static void Frame () {
			frame++;
			Input.keysDown.UnionWith (pressed);
			pressed.Clear ();
			List<MonoBehaviour> running = new List<MonoBehaviour> ();
			foreach (GameObject o in objects.ToArray ()) {
				if (o.activeInHierarchy) running.AddRange (Array.FindAll (o.behaviours (), b => b.enabled));
			}
			foreach (MonoBehaviour b in running) {
				if (!b.started) {
					b.started = true;
					b.Call ("Start", null);
				}
			}
			foreach (Action a in physics.ToArray ()) a ();
			physics.Clear ();
			foreach (KeyValuePair<GameObject, Collider> stay in inside.ToArray ()) stay.Key.SendMessage ("OnTriggerStay", stay.Value);
			foreach (MonoBehaviour b in running) b.Call ("Update", null);
			foreach (KeyValuePair<int, IEnumerator> r in routines.ToArray ()) {
				if (r.Key <= frame) {
					routines.Remove (r);
					Run (r.Value);
				}
			}
			Input.keysDown.Clear ();
			if (sceneToLoad != null) Load ((int)sceneToLoad);
		}

		// Runs a coroutine up to its next yield; WaitForSeconds resumes it once that much game time has passed.
		internal static void Run (IEnumerator routine) {
			if (routine.MoveNext ()) {
				float seconds = ((WaitForSeconds)routine.Current).seconds;
				routines.Add (new KeyValuePair<int, IEnumerator> (frame + (int)Math.Ceiling (seconds * framesPerSecond), routine));
			}
		}

		private static void Load (int index) {
			sceneToLoad = null;
			objects.Clear ();
			routines.Clear ();
			physics.Clear ();
			inside.Clear ();
			scene = index;
			sceneLoader (index);
		}
	}
}
