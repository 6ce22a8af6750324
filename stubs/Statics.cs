// Stands in for Unity's static classes that the game's scripts call: Input, WaitForSeconds,
// RenderSettings, Screen, Application and SceneManager. Quit and LoadScene are passed to the host through Engine.
using System.Collections.Generic;

namespace UnityEngine {

	public static class Input {
		internal static readonly HashSet<string> keysDown = new HashSet<string> ();

		public static bool GetKeyDown (string name) {
			return keysDown.Contains (name);
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public static class RenderSettings {
		public static Color ambientLight;
	}

	public static class Screen {
		public static int width { get; private set; }
		public static int height { get; private set; }
		public static bool fullScreen { get; private set; }

		public static void SetResolution (int width, int height, bool fullscreen) {
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	// No browser here: an address opened is printed and remembered.
	public static class Application {
		public static void OpenURL (string url) {
			System.Console.WriteLine ("opened " + url);
			Engine.urls.Add (url);
		}

		public static void Quit () {
			Engine.quit = true;
		}
	}
}

namespace UnityEngine.SceneManagement {

	public static class SceneManager {
		public static void LoadScene (int sceneBuildIndex) {
			Engine.sceneToLoad = sceneBuildIndex;
		}
	}
}
