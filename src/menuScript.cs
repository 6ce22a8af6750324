/*
 * Drives an animated main menu: the title fades in, then the Start, Options and Exit labels fade
 * in, and only after that does the menu react to input. Button handlers never change the UI
 * directly; each sets a private flag that Update applies on the next frame and then clears. Frames
 * that arrive while the intro fade is running leave these flags set, so clicks made then take
 * effect once the fade ends. Starting a new game fades everything out and then loads scene index
 * 1. Display settings (fullscreen, resolution, ambient brightness) are applied through Unity's
 * Screen and RenderSettings.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class menuScript : MonoBehaviour {

	public Text TextTitle;
	public Text TextTitle2;
	public Text ExitText;
	public Text StartText;
	public Text OptionsText;
	public GameObject Title;
	public GameObject start;
	public GameObject options;
	public GameObject exit;
	public GameObject sceneCamera;
	public GameObject titleCanvas;
	public GameObject optionsCanvas;
	public GameObject gameplayButton;
	public GameObject videoButton;
	public GameObject audioButton;
	public GameObject backButton;
	public GameObject gBackButton;
	public GameObject vBackButton;
	public GameObject aBackButton;
	public GameObject audioOption1;
	public GameObject audioOption2;
	public GameObject audioOption3;
	public GameObject videoOption1;
	public GameObject videoOption1a;
	public GameObject videoOption1b;
	public GameObject videoOption1c;
	public GameObject videoOption2;
	public GameObject videoOption2A;
	public GameObject videoOption2B;
	public GameObject videoOption4;
	public Slider brightnessSet;
	public GameObject gameOption1;
	public GameObject gameOption2;
	public GameObject gameOption3;
	public Text resolution;
	public GameObject creditsText;
	public GameObject creditsback;

	/// <summary>
	/// One-shot request flags set by the public handlers and consumed by Update; each "ex" flag
	/// reverses the panel switch made by its partner.
	/// </summary>
	private bool subtitles;
	private bool ng;
	private bool op;
	private bool exOp;
	private bool loadG;
	private bool con;
	private bool game;
	private bool aud;
	private bool vid;
	private bool exGame;
	private bool exAud;
	private bool exVid;
	private bool credits;
	private bool exCredits;
	/// <summary>
	/// Fade counters that drop from 1 toward 0; alpha is derived from them, and both are reset to 1
	/// when the intro ends so the new-game fade-out can reuse them.
	/// </summary>
	private float val;
	private float val2;
	private bool nextStage;
	private bool fullscreen;
	private bool gameStart;
	private bool started;
	private bool nextStarted;

	// Use this for initialization
	void Start () {
		// Leaves only the title canvas visible, hides every options sub-panel and credits item,
		// and arms the intro fade by setting started.
		titleCanvas.SetActive (true);
		optionsCanvas.SetActive (false);
		aBackButton.SetActive (false);
		vBackButton.SetActive (false);
		gBackButton.SetActive (false);
		audioOption1.SetActive (false);
		audioOption2.SetActive (false);
		audioOption3.SetActive (false);
		videoOption1.SetActive (false);
		videoOption2.SetActive (false);
		videoOption4.SetActive (false);
		gameOption1.SetActive (false);
		gameOption2.SetActive (false);
		gameOption3.SetActive (false);
		videoOption1a.SetActive (false);
		videoOption1b.SetActive (false);
		videoOption1c.SetActive (false);
		videoOption2A.SetActive (false);
		videoOption2B.SetActive (false);
		creditsText.SetActive (false);
		creditsback.SetActive (false);
		ng = false;
		op = false;
		exOp = false;
		con = false;
		loadG = false;
		nextStage = false;
		vid = false;
		aud = false;
		game = false;
		exAud = false;
		exVid = false;
		exGame = false;
		fullscreen = false;
		subtitles = false;
		credits = false;
		exCredits = false;
		gameStart = false;
		started = true;
		nextStarted = false;
		val = 1f;
		val2 = 1f;
		// Labels start fully transparent so the intro fade has something to reveal; TextTitle2
		// keeps the colour set in the scene.
		ExitText.color = new Color (1f, 1f, 1f, 0f);
		OptionsText.color = new Color (1f, 1f, 1f, 0f);
		StartText.color = new Color (1f, 1f, 1f, 0f);
		TextTitle.color = new Color (1f, 1f, 1f, 0f);
	}
	
	// Update is called once per frame
	void Update () {
		// The step is per frame, not per second, so fade length depends on frame rate: about 100
		// frames for the title, then about 100 more for the three labels.
		if (started) {
			val -= 0.01f;
			TextTitle.color = new Color (1f, 1f, 1f, 1f - val);
			if (val < 0f) {
				nextStarted = true;
			}
			// nextStarted is never cleared, but it is only read while started is true, so it has
			// no effect after the intro.
			if (nextStarted) {
				val2 -= 0.01f;
				ExitText.color = new Color (1f, 1f, 1f, 1f - val2);
				OptionsText.color = new Color (1f, 1f, 1f, 1f - val2);
				StartText.color = new Color (1f, 1f, 1f, 1f - val2);
			}
			if(val2 < 0f) {
				started = false;
				val = 1f;
				val2 = 1f;
			}
		}
	    else if (!started){
			// Brightness is reapplied every frame; a slider value of 50 gives Color.grey * 0.5,
			// which is (0.25, 0.25, 0.25, 0.5) because scaling a Color also scales alpha.
			RenderSettings.ambientLight = Color.grey * (brightnessSet.value / 100);
			// The new-game fade runs twice as fast (0.02 per frame): the three labels reach alpha
			// 0 in about 50 frames, then both titles fade over about 50 more before scene 1 loads.
			if (ng) {
				val -= 0.02f;
				ExitText.color = new Color(1f, 1f, 1f, val);
				OptionsText.color = new Color(1f, 1f, 1f, val);
				StartText.color = new Color(1f, 1f, 1f, val);
				if (val < 0f) {
					nextStage = true;
				}
				if (nextStage) {
					val2 -= 0.02f;
					TextTitle.color = new Color(1f, 1f, 1f, val2);
					TextTitle2.color = new Color(1f, 1f, 1f, val2);
					if (val2 < 0f) {
						SceneManager.LoadScene (1);
					}
				}
			}
			// Each request below swaps which group of objects is active and then clears its own
			// flag, so one click triggers the change exactly once.
			if (op) {
				titleCanvas.SetActive (false);
				optionsCanvas.SetActive (true);
				op = false;
			}
			if (exOp) {
				titleCanvas.SetActive (true);
				optionsCanvas.SetActive (false);
				exOp = false;
			}
			if (game) {
				gameplayButton.SetActive (false);
				videoButton.SetActive (false);
				audioButton.SetActive (false);
				backButton.SetActive (false);
				gBackButton.SetActive (true);
				gameOption1.SetActive (true);
				gameOption2.SetActive (true);
				gameOption3.SetActive (true);
				game = false;
			}
			if (exGame) {
				gameplayButton.SetActive (true);
				videoButton.SetActive (true);
				audioButton.SetActive (true);
				backButton.SetActive (true);
				gBackButton.SetActive (false);
				gameOption1.SetActive (false);
				gameOption2.SetActive (false);
				gameOption3.SetActive (false);
				exGame = false;
			}
			if (aud) {
				gameplayButton.SetActive (false);
				videoButton.SetActive (false);
				audioButton.SetActive (false);
				backButton.SetActive (false);
				aBackButton.SetActive (true);
				audioOption1.SetActive (true);
				audioOption2.SetActive (true);
				audioOption3.SetActive (true);
				aud = false;
			}
			if (exAud) {
				gameplayButton.SetActive (true);
				videoButton.SetActive (true);
				audioButton.SetActive (true);
				backButton.SetActive (true);
				aBackButton.SetActive (false);
				audioOption1.SetActive (false);
				audioOption2.SetActive (false);
				audioOption3.SetActive (false);
				exAud = false;
			}
			if (vid) {
				// The label shows the current window size, e.g. "1280 x 720", read when the video
				// panel is opened.
				resolution.text = Screen.width.ToString () + " x " + Screen.height.ToString ();
				gameplayButton.SetActive (false);
				videoButton.SetActive (false);
				audioButton.SetActive (false);
				backButton.SetActive (false);
				vBackButton.SetActive (true);
				videoOption1.SetActive (true);
				videoOption1a.SetActive (true);
				videoOption1b.SetActive (true);
				videoOption1c.SetActive (true);
				videoOption2.SetActive (true);
				videoOption2A.SetActive (true);
				videoOption2B.SetActive (true);
				videoOption4.SetActive (true);
				vid = false;
			}
			if (exVid) {
				gameplayButton.SetActive (true);
				videoButton.SetActive (true);
				audioButton.SetActive (true);
				backButton.SetActive (true);
				vBackButton.SetActive (false);
				videoOption1.SetActive (false);
				videoOption1a.SetActive (false);
				videoOption1b.SetActive (false);
				videoOption1c.SetActive (false);
				videoOption2.SetActive (false);
				videoOption2A.SetActive (false);
				videoOption2B.SetActive (false);
				videoOption4.SetActive (false);
				exVid = false;
			}
			// Credits replace the title, the three main buttons and nothing else.
			if (credits) {
				Title.SetActive (false);
				start.SetActive (false);
				options.SetActive (false);
				exit.SetActive (false);
				creditsText.SetActive (true);
				creditsback.SetActive (true);
				credits = false;
			}
			if (exCredits) {
				Title.SetActive (true);
				start.SetActive (true);
				options.SetActive (true);
				exit.SetActive (true);
				creditsText.SetActive (false);
				creditsback.SetActive (false);
				exCredits = false;
			}
		}
	}

	/// <summary>
	/// Keeps the current width and height and only switches the window mode; the choice is stored
	/// so setResolution uses the same mode.
	/// </summary>
	public void setFullscreen(bool set) {
		fullscreen = set;
		if (set) {
			Screen.SetResolution (Screen.width, Screen.height, true);
		} else if (!set) {
			Screen.SetResolution (Screen.width, Screen.height, false);
		}
	}

	/// <summary>
	/// The string is width and height digits run together, split by total length: six characters
	/// means 3+3 ("800600" gives 800 x 600).
	/// </summary>
	public void setResolution(string reso) {
		if(reso.Length == 6) {
			string repos = reso.Substring(0,3);
			int width = int.Parse (repos);
			repos = reso.Substring (3, 3);
			int height = int.Parse (repos);
			Screen.SetResolution (width, height, fullscreen);
		} else if (reso.Length == 7) {
			string repos = reso.Substring(0,4);
			int width = int.Parse (repos);
			repos = reso.Substring (4, 3);
			int height = int.Parse (repos);
			Screen.SetResolution (width, height, fullscreen);
		} else if (reso.Length == 8) {
			string repos = reso.Substring(0,4);
			int width = int.Parse (repos);
			repos = reso.Substring (4, 4);
			int height = int.Parse (repos);
			Screen.SetResolution (width, height, fullscreen);
		}
	}

	/// <summary>
	/// Intended for UI button events; the panel switch happens in the next Update, not here.
	/// </summary>
	public void Options() {
		op = true;
	}

	public void Gameplay() {
		game = true;
	}

	public void Video() {
		vid = true;
	}

	public void Audio() {
		aud = true;
	} 

	public void exitGameplay() {
		exGame = true;
	}

	public void exitVideo() {
		exVid = true;
	}

	public void exitAudio() {
		exAud = true;
	}

	public void exitOptions() {
		exOp = true;
	}

	public void NewGame() {
		ng = true;
	}

	/// <summary>
	/// Values 1 to 4 each open a fixed page in the system browser; any other value does nothing.
	/// </summary>
	public void openSite(int site) {
		if (site == 1) {
			Application.OpenURL ("https://social.example/studio");
		} else if (site == 2) {
			Application.OpenURL ("https://video.example/studio");
		} else if (site == 3) {
			Application.OpenURL ("https://www.reddit.com/subreddits/create");
		} else if (site == 4) {
			Application.OpenURL ("https://blog.example/studio");
		}
	}

	/// <summary>
	/// Setting one flag and clearing the other means the last call before the next Update decides
	/// whether credits open or close.
	/// </summary>
	public void setCredits(bool setCred) {
		if (setCred) {
			credits = true;
			exCredits = false;
		} else if (!setCred) {
			credits = false;
			exCredits = true;
		}
	}

	/// <summary>
	/// Application.Quit has no effect in the Unity editor; it closes only a built player.
	/// </summary>
	public void Exit() {
		Application.Quit ();
	}

}
