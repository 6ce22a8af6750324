// The start: plays Unity's part for the game's two scenes, and no more. It sets up each scene's
// objects as the scene would (art left out), runs frames, and takes typed commands, one a line:
// frames N, call METHOD [ARG], slide NAME VALUE, enter NAME, exit NAME, key K, show.
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Game {

	/// <summary>
	/// The running scene's main behaviour: the menuScript in scene 0, the Stair in scene 1; "call"
	/// invokes its methods.
	/// </summary>
	public MonoBehaviour script;
	/// <summary>
	/// Set only by scene 1's load, so it is null until the climb first loads.
	/// </summary>
	public GameObject player;

	public static void Main () {
		Game game = new Game ();
		string line;
		// Stops at end of input or once a script has set Engine.quit, which is checked before each
		// read.
		while (!Engine.quit && (line = Console.ReadLine ()) != null) {
			try {
				game.Command (line);
			} catch (Exception e) {
				Console.WriteLine ("error: " + e.Message);
			}
		}
		if (Engine.quit) Console.WriteLine ("quit");
	}

	public Game () {
		// Engine.Start loads scene 0 through Load at once, so script is set before the first
		// command.
		Engine.Start (Load);
	}

	public void Command (string line) {
		// Splits at the first space only: "slide Volume 50" gives "slide" and "Volume 50", and a
		// blank line trims to "".
		string[] words = line.Trim ().Split (' ', 2);
		string arg = words.Length > 1 ? words[1] : null;
		switch (words[0]) {
		case "frames":
			// Stops early once quit is set, and N of zero or less runs no frame.
			for (int i = int.Parse (arg); i > 0 && !Engine.quit; i--) Engine.Frame ();
			break;
		case "call":
			string[] call = arg.Split (' ', 2);
			// Only public methods are found; the argument text is converted to each parameter's
			// type, so "call Foo 3" on Foo(int) passes 3.
			MethodInfo method = script.GetType ().GetMethod (call[0]);
			method.Invoke (script, method.GetParameters ().Select (p => Convert.ChangeType (call[1], p.ParameterType)).ToArray ());
			break;
		case "enter":
			// Enter and Exit only queue the move; the player's scripts get the message in the next
			// frame's physics step.
			Engine.Enter (player, Find (arg).GetComponent<Collider> ());
			break;
		case "exit":
			Engine.Exit (player, Find (arg).GetComponent<Collider> ());
			break;
		case "slide":
			string[] slide = arg.Split (' ');
			Find (slide[0]).GetComponent<Slider> ().value = float.Parse (slide[1]);
			break;
		case "key":
			Engine.Press (arg);
			break;
		case "show":
			Console.Write (Show ());
			break;
		case "":
			break;
		default:
			Console.WriteLine ("commands: frames N, call METHOD [ARG], slide NAME VALUE, enter NAME, exit NAME, key K, show");
			break;
		}
	}

	/// <summary>
	/// Objects are kept in creation order, so with duplicate names the oldest wins; First throws
	/// when none matches.
	/// </summary>
	public GameObject Find (string name) {
		return Engine.objects.First (o => o.name == name);
	}

	/// <summary>
	/// One header line, then one line per object; newlines in texts are escaped so each object
	/// stays on one line.
	/// </summary>
	public string Show () {
		StringBuilder s = new StringBuilder ();
		s.AppendFormat ("scene {0}, frame {1}, screen {2} x {3}{4}, ambient {5}", Engine.scene, Engine.frame, Screen.width, Screen.height,
			Screen.fullScreen ? " fullscreen" : "", RenderSettings.ambientLight);
		if (script is Stair) s.Append (", karma " + ((Stair)script).karma);
		if (Engine.urls.Count > 0) s.Append (", opened " + string.Join (" ", Engine.urls));
		s.AppendLine ();
		foreach (GameObject o in Engine.objects) {
			s.Append (o.name + (o.activeInHierarchy ? " on" : " off"));
			// Vector3 != treats points within 0.00001 as equal, so near-zero positions and angles
			// print nothing.
			if (o.transform.position != new Vector3 (0f, 0f, 0f)) s.Append (" at " + o.transform.position);
			if (o.transform.eulerAngles != new Vector3 (0f, 0f, 0f)) s.Append (" turned " + o.transform.eulerAngles);
			Text text = o.GetComponent<Text> ();
			if (text != null) s.AppendFormat (" \"{0}\" alpha {1:0.00}", text.text.Replace ("\n", "\\n"), text.color.a);
			Light light = o.GetComponent<Light> ();
			if (light != null) s.AppendFormat (" light {0} {1:0.00}", light.enabled ? "on" : "off", light.intensity);
			Animator animator = o.GetComponent<Animator> ();
			if (animator != null && animator.state != null) s.Append (" playing " + animator.state);
			ParticleSystem particles = o.GetComponent<ParticleSystem> ();
			if (particles != null) s.Append (" particles " + particles.emitted);
			MouseLook look = o.GetComponent<MouseLook> ();
			if (look != null) s.Append (" look " + (look.enabled ? "on" : "off"));
			CharacterMotor motor = o.GetComponent<CharacterMotor> ();
			if (motor != null) s.Append (" move " + (motor.enabled && motor.canControl ? "on" : "off"));
			SelectChars character = o.GetComponent<SelectChars> ();
			if (character != null) s.Append (" detect " + (character.detect ? "on" : "off"));
			s.AppendLine ();
		}
		return s.ToString ();
	}

	/// <summary>
	/// Engine clears every object before calling this, so what is built here is the whole scene.
	/// </summary>
	void Load (int scene) {
		Console.WriteLine ("scene " + scene + " loaded");
		if (scene == 0) {
			// Scene 0, the main menu: an object for each of the menu's fields, named after it.
			menuScript menu = new GameObject ("Menu").AddComponent<menuScript> ();
			// Each public field that menuScript declares gets an object of its name: a Text field
			// gets a white label, a Slider a slider at 100, and any other the GameObject itself.
			foreach (FieldInfo field in typeof (menuScript).GetFields (BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
				GameObject o = new GameObject (field.Name);
				if (field.FieldType == typeof (Text)) {
					field.SetValue (menu, Label (o));
				} else if (field.FieldType == typeof (Slider)) {
					Slider slider = o.AddComponent<Slider> ();
					slider.value = 100;
					field.SetValue (menu, slider);
				} else {
					field.SetValue (menu, o);
				}
			}
			script = menu;
			return;
		}
		// Scene 1, the climb.
		player = new GameObject ("Player");
		Stair stair = player.AddComponent<Stair> ();
		stair.mouse = player.AddComponent<MouseLook> ();
		stair.motor = player.AddComponent<CharacterMotor> ();
		player.AddComponent<Light> ().enabled = false;
		script = stair;
		GameObject cam = Child ("Camera", player);
		stair.cam = cam.AddComponent<Camera> ();
		cam.AddComponent<Animator> ();
		GameObject canvas = new GameObject ("Canvas");
		stair.gameUI = canvas.AddComponent<GameUI> ();
		stair.subtitle = Label (Child ("Subtitle", canvas));
		stair.subtitle.gameObject.AddComponent<Outline> ().effectColor = new Color (0f, 0f, 0f);
		GameObject panel = Child ("TalkPanel", canvas);
		// The panel starts inactive, so its labels, as children, read as off until it is
		// activated.
		panel.SetActive (false);
		stair.gameUI.TalkPanel = panel;
		Label (Child ("LastMessage", panel));
		Label (Child ("Positive", panel));
		Label (Child ("Negative", panel));
		Label (Child ("Goodbye", panel)).text = "Goodbye";
		stair.sun = new GameObject ("Sun").AddComponent<Light> ();
		stair.world = new GameObject ("World");
		stair.world.AddComponent<Animator> ();
		stair.cube = new GameObject ("Cube");
		stair.cube.AddComponent<Animator> ();

		CharGuide guide = Trigger ("Guide", "CharGuide", new Vector3 (0f, 1f, 5f)).AddComponent<CharGuide> ();
		// getMessage indexes messages by the current stop, so messages needs at least as many
		// entries as positions; moveGuide ignores stops 6 and up.
		guide.positions = new Vector3[] { new Vector3 (0f, 1f, 5f), new Vector3 (2f, 60f, 60f), new Vector3 (4f, 150f, 120f),
			new Vector3 (6f, 280f, 180f), new Vector3 (10f, 420f, 240f), new Vector3 (14f, 540f, 276f) };
		guide.messages = new string[] {
			"Welcome, Climber. The Stair starts here; follow me.",
			"Others climb beside you. Stop and hear them now and then.",
			"Press E to speak with those you meet.",
			"Night comes early on the Stair. Your lantern will help.",
			"Not far now. The Top is made by the climb that leads to it.",
			"Here is the Top. Step forward when you are ready."
		};
		stair.chars = guide;
		GameObject effect = Child ("GuideEffect", guide.gameObject);
		effect.AddComponent<ParticleSystem> ();
		effect.AddComponent<Animator> ();

		// Climber5 and Climber7 are replaced in the array by talkers but stay in the scene's
		// object list.
		stair.characters = new GameObject[21];
		for (int i = 0; i < 21; i++) stair.characters[i] = new GameObject ("Climber" + i);
		stair.characters[5] = Talker ("Fool", new Vector3 (-3f, 30f, 40f), "Ow! Who put a step there? Don't mind me, I'm fine.", 1, true);
		stair.characters[7] = Talker ("Hermit", new Vector3 (4f, 200f, 150f), "Another Climber. How goes your ascent?", 10, true);
		// The Devil is kept out of the characters array.
		Talker ("Devil", new Vector3 (-6f, 350f, 210f), "Step on them if you must. The Top rewards the ruthless.", 0, false);
		Trigger ("Bottom", "Char", new Vector3 (3f, 0f, 2f)).AddComponent<BottomChars> ().message = "I'll start tomorrow. The first step is always the hardest.";
		Trigger ("Ending", "Ending", new Vector3 (16.04f, 542.11f, 281.4f));
	}

	/// <summary>
	/// Parenting through Transform.parent makes the child's activeInHierarchy follow its parent.
	/// </summary>
	static GameObject Child (string name, GameObject parent) {
		GameObject o = new GameObject (name);
		o.transform.parent = parent.transform;
		return o;
	}

	/// <summary>
	/// The three-value Color sets alpha to 1.
	/// </summary>
	static Text Label (GameObject o) {
		Text text = o.AddComponent<Text> ();
		text.color = new Color (1f, 1f, 1f);
		return text;
	}

	/// <summary>
	/// The enter and exit commands find these objects by name and use their Collider.
	/// </summary>
	static GameObject Trigger (string name, string tag, Vector3 position) {
		GameObject o = new GameObject (name);
		o.tag = tag;
		o.transform.position = position;
		o.AddComponent<Collider> ();
		return o;
	}

	static GameObject Talker (string name, Vector3 position, string message, int messageNum, bool talkUI) {
		GameObject o = Trigger (name, name, position);
		o.AddComponent<SelectChars> ().charMessage = new CharMessage { message = message, messageNum = messageNum, talkUI = talkUI };
		return o;
	}
}
