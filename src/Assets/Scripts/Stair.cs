/*
 * Runs the player-side interaction on the climb: trigger colliders are sorted by tag into guide
 * moves, talkable characters and the ending. Pressing E near a character shows a subtitle or opens
 * a two-option talk panel. A subtitle fades in for a five-second window guarded by messageReady
 * and subtitleEnum; when that window is busy, a call waits through Delay. Choices go through
 * chatOption, which fades out the panel. Then positive or negative branches on lastMessNo, either
 * loading the next node through messageSystem or ending the talk, which changes karma, hasTalked
 * and noTalk. After the Ending trigger, Update replays a scripted close every frame, paced by pass
 * and by messageReady; Start must size hasTalked and lastMess before any trigger indexes them.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Stair : MonoBehaviour {

	public Camera cam;
	public Text subtitle;
	public CharGuide chars;
	public GameUI gameUI;

	/// <summary>
	/// False while a subtitle is being held on screen by Subtitle; Update fades the subtitle in
	/// while false and out while true, and the ending only advances pass when it is true.
	/// </summary>
	private bool messageReady = true;
	private bool moveReady = true;
	private bool move = true;
	/// <summary>
	/// Count of CharGuide triggers entered so far, incremented in Move before use, so the first
	/// entry passes 1 to moveGuide.
	/// </summary>
	private int positions = 0;
	/// <summary>
	/// Current subtitle and outline alpha, clamped to 0..1 and stepped by 0.05 per frame, so a full
	/// fade takes 20 frames.
	/// </summary>
	private float colorSet = 0.0f;
	/// <summary>
	/// True only while a Subtitle coroutine is inside its five-second wait, so a second caller is
	/// sent to Delay instead of overlapping.
	/// </summary>
	private bool subtitleEnum = false;
	/// <summary>
	/// Id of the dialogue node last loaded by messageSystem; positive and negative switch on it to
	/// pick the next node or the closing reply.
	/// </summary>
	private int lastMessNo = 0;

	/// <summary>
	/// Set by chatOption; while true the talk panel's option texts fade out, and the chosen branch
	/// runs when the fade passes zero.
	/// </summary>
	private bool textFade = false;
	/// <summary>
	/// The option recorded by chatOption: true runs positive, false runs negative once the fade-out
	/// ends.
	/// </summary>
	private bool lastPick = false;
	/// <summary>
	/// Alpha applied to every talk panel child except "Goodbye"; a step of 0.025 per frame takes
	/// about 40 frames between 1 and below 0.
	/// </summary>
	private float textFadeNo = 1;

	/// <summary>
	/// Indexed by characterMove for indices 0 to 20, so any index it is called with needs an
	/// element here.
	/// </summary>
	public GameObject[] characters;

	/// <summary>
	/// Per-character flags and last replies, 21 slots each to match characterMove's cases; this
	/// file only sets slots 5 and 7.
	/// </summary>
	private bool[] hasTalked;
	private string[] lastMess;

	/// <summary>
	/// Net score of dialogue choices, changed only in positive and negative; the ending picks its
	/// branch by its sign.
	/// </summary>
	public int karma = 0;

	public MouseLook mouse;
	public CharacterMotor motor;

	public GameObject world;
	/// <summary>
	/// Set by the Ending trigger and never cleared here, so Update runs the ending sequence on
	/// every later frame.
	/// </summary>
	private bool end = false;
	/// <summary>
	/// Stays true until any conversation reaches a closing reply; while true the ending uses the
	/// four-line sequence.
	/// </summary>
	private bool noTalk = true;

	public GameObject cube;

	/// <summary>
	/// One-based step in the ending dialogue; each step runs once and increments it, and steps past
	/// the last case do nothing.
	/// </summary>
	int pass = 1;

	public Light sun;

	/// <summary>
	/// Set once the talked-to characters have been repositioned; it also stops the player's ending
	/// movement toward the end point.
	/// </summary>
	private bool endMove = false;


	// Use this for initialization
	void Start () {
		// Resets every flag and counter so a reload of the component starts with no talk history,
		// zero karma and the first ending step.
		endMove = false;
	
		end = false;
		noTalk = true;

		textFade = false;
		textFadeNo = 1;
	

		karma = 0;
		messageReady = true;
		moveReady = true;
		positions = 0;
		move = true;
		colorSet = 0.0f;
		subtitleEnum = false;

		// Allocates 21 entries so indices 0 to 20 line up with characterMove's cases.
		hasTalked = new bool[21];
		lastMess = new string[21];

		for(int i = 0; i < 21; i++) {
			hasTalked[i] = false;
			lastMess[i] = string.Empty;
		}

		pass = 1;
	
	}
	
	// Update is called once per frame
	void Update () {

		// Fade-out after a choice: lowers alpha on the option texts each frame, leaving "Goodbye"
		// untouched so it stays readable.
		if (textFade) {
			for(int i = 0; i < gameUI.TalkPanel.transform.childCount; i++) {
				if(gameUI.TalkPanel.transform.GetChild(i).transform.name != "Goodbye") {
					gameUI.TalkPanel.transform.GetChild(i).transform.GetComponent<Text>().color = new Vector4(gameUI.TalkPanel.transform.GetChild(i).transform.GetComponent<Text>().color.r, gameUI.TalkPanel.transform.GetChild(i).transform.GetComponent<Text>().color.g, gameUI.TalkPanel.transform.GetChild(i).transform.GetComponent<Text>().color.b, textFadeNo);
				}
			}
			textFadeNo -= 0.025f;
			// Fires once the alpha drops below zero. textFade is cleared first, so the branch runs
			// only once per choice. Because textFadeNo is left below zero, the else branch below
			// then fades the freshly written node texts back in.
			if(textFadeNo < 0) {
				textFade = false;
				if(lastPick) {
					positive();
				}
				else if(!lastPick) {
					negative();
				}
			}
		}
		else if (!textFade) {
			// Fade-in: raises the same children's alpha by 0.025 per frame until it reaches 1 or
			// more.
			if(textFadeNo < 1) {
				for(int i = 0; i < gameUI.TalkPanel.transform.childCount; i++) {
					if(gameUI.TalkPanel.transform.GetChild(i).transform.name != "Goodbye") {
						gameUI.TalkPanel.transform.GetChild(i).transform.GetComponent<Text>().color = new Vector4(gameUI.TalkPanel.transform.GetChild(i).transform.GetComponent<Text>().color.r, gameUI.TalkPanel.transform.GetChild(i).transform.GetComponent<Text>().color.g, gameUI.TalkPanel.transform.GetChild(i).transform.GetComponent<Text>().color.b, textFadeNo);
					}
				}
				textFadeNo += 0.025f;
			}
		}




		// Re-evaluated every frame, so look and movement stay locked for as long as the talk panel
		// is active and return when it is hidden.
		if (gameUI.TalkPanel.activeInHierarchy) {
						gameObject.GetComponent<MouseLook> ().enabled = false;
			gameObject.GetComponent<CharacterMotor>().canControl = false;
				} else {
			gameObject.GetComponent<MouseLook> ().enabled = true;
			gameObject.GetComponent<CharacterMotor>().canControl = true;
				}

		// Brightens the player's light by 0.01 per frame while enabled; from activateLight's 0.1
		// this takes about 140 frames to pass 1.5.
		if (gameObject.GetComponent<Light>().enabled) {
						if (gameObject.GetComponent<Light>().intensity <= 1.5f) {
								gameObject.GetComponent<Light>().intensity += 0.01f;
						}
				}

		// Subtitle fade follows messageReady: it rises while a message is held and falls once
		// Subtitle releases it. The outline alpha is kept equal so the outline fades with the
		// text.
		if (!messageReady) {
						colorSet += 0.05f;
						if (colorSet > 1.0f) {
								colorSet = 1.0f;
						}
						subtitle.color = new Vector4 (subtitle.color.r, subtitle.color.g, subtitle.color.b, colorSet);
						subtitle.GetComponentInParent<Outline> ().effectColor = new Vector4 (subtitle.GetComponentInParent<Outline> ().effectColor.r, subtitle.GetComponentInParent<Outline> ().effectColor.g, subtitle.GetComponentInParent<Outline> ().effectColor.b, colorSet);
				} else if (messageReady) {
						colorSet -= 0.05f;
						if (colorSet < 0.0f) {
								colorSet = 0.0f;
						}
						subtitle.color = new Vector4 (subtitle.color.r, subtitle.color.g, subtitle.color.b, colorSet);
						subtitle.GetComponentInParent<Outline> ().effectColor = new Vector4 (subtitle.GetComponentInParent<Outline> ().effectColor.r, subtitle.GetComponentInParent<Outline> ().effectColor.g, subtitle.GetComponentInParent<Outline> ().effectColor.b, colorSet);
				}

		// Ending sequence: player input is disabled and the world object is placed at a fixed
		// point every frame while end is set.
		if (end) {
						mouse.enabled = false;
						motor.enabled = false;
						world.transform.position = new Vector3 (17.04f, 546.61f, 303.06f);
						// Moves the player 0.1 units per frame toward the end point, facing the
						// world object, until it arrives or the characters have been moved.
						if (transform.position != new Vector3 (16.04f, 542.11f, 283.40f) && !endMove) {
								transform.position = Vector3.MoveTowards (transform.position, new Vector3 (16.04f, 542.11f, 283.40f), 0.100f);
								transform.LookAt (world.transform.position);
								// The text is rewritten every frame during the approach, but
								// Subtitle is only started when none is already running.
								subtitle.text = "When you first arrived I pondered the impact your climb would have,\n" +
										"on both yourself and others.";
								if (!subtitleEnum) {
										StartCoroutine ("Subtitle");
								}
						}
						// Raises the sun by 0.02 per frame; the else branch runs only on frames
						// where the intensity compares equal to 8.0.
						if (sun.intensity != 8.0f) {
								sun.intensity += 0.02f;
						} else {
								// Moves each character that was talked to into its ending pose
								// once; setting endMove also ends the player's approach above.
								if (!endMove) {
										for (int i = 0; i < 21; i++) {
												if (hasTalked [i]) {
														characterMove (i);
												}
										}
										endMove = true;
								}
								// Each case waits for messageReady, so a line starts only after
								// the previous five-second subtitle has been released. Example:
								// pass 1 shows its line, starts the camera's "EndMove" clip and
								// becomes 2. Case 2 then runs only after that subtitle finishes.
								if (noTalk) {
										switch (pass) {
										case 1:
												if (messageReady) {
														subtitle.text = "There's not much here. A shallow ascent indeed.";
														StartCoroutine ("Subtitle");
														pass++;
														// Root motion is turned off on the animator before
														// the clip plays.
														cam.GetComponent<Animator> ().applyRootMotion = false;
														cam.GetComponent<Animator> ().Play ("EndMove");
												}
												break;
										case 2:
												if (messageReady) {
														subtitle.text = "Those other Climbers. They had perspectives, they had conflicts, desires, observations and opinions.";
														StartCoroutine ("Subtitle");
														pass++;
														cube.GetComponent<Animator> ().Play ("EndDoorSwing");
												}
												break;
										case 3:
												if (messageReady) {
														subtitle.text = "And you ignored them.";
														StartCoroutine ("Subtitle");
														pass++;
														world.GetComponent<Animator> ().applyRootMotion = false;
														world.GetComponent<Animator> ().Play ("EndMoveAway");
												}
												break;
										case 4:
												if (messageReady) {
														subtitle.text = "Your Top is barren, devoid of character, intrigue and experience.\nIf you should ever return. Do better.";
														StartCoroutine ("Subtitle");
														pass++;
												}
												break;
										}
								} else {
										// After any finished conversation, karma's sign selects a
										// branch; each has one step that sets the subtitle, starts
										// it and advances pass.
										if (karma == 0) {
												switch (pass) {
												case 1:
														if (messageReady) {
																subtitle.text = "";
																StartCoroutine ("Subtitle");
																pass++;
														}
														break;
												}
										} else if (karma < 0) {
												switch (pass) {
												case 1:
														if (messageReady) {
																subtitle.text = "";
																StartCoroutine ("Subtitle");
																pass++;
														}
														break;
												}
										} else if (karma > 0) {
												switch (pass) {
												case 1:
														if (messageReady) {
																subtitle.text = "";
																StartCoroutine ("Subtitle");
																pass++;
														}
														break;
												}
										}
								}
						}
				}
	}

	/// <summary>
	/// Shows what a character says when E is pressed. SelectChars tags either open the talk panel
	/// at the node given by getMessage or show its message as a subtitle. "Char" uses BottomChars'
	/// message, and any other tag shows "...". The subtitle coroutine is started only if none is
	/// running.
	/// </summary>
	void getSubtitle(Collider col) {

		if (col.tag == "BoxChar" || col.tag == "Fool" || col.tag == "Devil" || col.tag == "Hermit" || col.tag == "Moon" || col.tag == "Strength" || col.tag == "Tower") {
						if (col.GetComponent<SelectChars> ().getMessage ().talkUI) {
								gameUI.TalkPanel.SetActive (true);
								messageSystem (col.GetComponent<SelectChars> ().getMessage ().messageNum, col.GetComponent<SelectChars> ().getMessage ().message);
						} else {
								subtitle.text = col.GetComponent<SelectChars> ().getMessage ().message;
						}
				} else if (col.tag == "Char") {
						subtitle.text = col.GetComponent<BottomChars> ().getMessage ();
				} else {
						subtitle.text = "...";
				}
		if (!subtitleEnum) {
			StartCoroutine ("Subtitle");
		}
	}


	/// <summary>
	/// SelectChars tags are flagged as detected while the player is inside them. A CharGuide shows
	/// its message only when no subtitle is held and advances only if the previous Move has
	/// finished. The Ending tag starts the ending sequence.
	/// </summary>
	void OnTriggerEnter(Collider col) {
		if(col.tag == "BoxChar" || col.tag == "Fool" || col.tag == "Devil" || col.tag == "Hermit" || col.tag == "Moon" || col.tag == "Strength" || col.tag == "Tower") {
			col.GetComponent<SelectChars>().setDetect(true);
		}
		else if(col.tag == "CharGuide") {
			if(messageReady) {
				subtitle.text = col.GetComponent<CharGuide>().getMessage();
			}	
			if(!subtitleEnum) {
				StartCoroutine("Subtitle");
			}
			if(moveReady) {
				StartCoroutine(Move(col));
			}
		}
		else if (col.tag == "Ending") {
						end = true;
				}


	}

	/// <summary>
	/// Clears the detection flag that OnTriggerEnter set for the same tags.
	/// </summary>
	void OnTriggerExit(Collider col) {
		if (col.tag == "BoxChar" || col.tag == "Fool" || col.tag == "Devil" || col.tag == "Hermit" || col.tag == "Moon" || col.tag == "Strength" || col.tag == "Tower") {
						col.GetComponent<SelectChars> ().setDetect (false);
				}
	}

	/// <summary>
	/// Polls the E key every frame the player is inside a trigger. "Fool" is left out of the first
	/// tag list so it can be handled separately below.
	/// </summary>
	void OnTriggerStay(Collider col) {
		if (col.tag == "BoxChar" || col.tag == "Devil" || col.tag == "Hermit" || col.tag == "Moon" || col.tag == "Strength" || col.tag == "Tower") {
			if(Input.GetKeyDown("e"))  {
				getSubtitle(col);
			}
		}
		if(col.tag == "Fool") {
			if(Input.GetKeyDown("e")) {
				// Once slot 5 has a finished conversation, the Fool repeats its stored closing
				// reply instead of reopening the talk panel; Subtitle itself defers to Delay if a
				// message is already held.
				if(hasTalked[5]) {
					subtitle.text = lastMess[5];
					StartCoroutine("Subtitle");
				} else {
					getSubtitle(col);
				}
			}
		}
		if(col.tag == "Char") {
			if(Input.GetKeyDown("e")) {
				getSubtitle(col);
			}
		}
	}

	/// <summary>
	/// Resets intensity to 0.1 whenever it is called, so Update's ramp restarts from that value.
	/// </summary>
	public void activateLight(bool set) {
		gameObject.GetComponent<Light> ().enabled = set;
		gameObject.GetComponent<Light>().intensity = 0.1f;
	}

	/// <summary>
	/// Retries once per second: it starts Subtitle once the subtitle is free, otherwise it
	/// schedules another Delay, so callers keep waiting in one-second steps.
	/// </summary>
	IEnumerator Delay() {
		yield return new WaitForSeconds(1);
		if (messageReady && !subtitleEnum) {
			StartCoroutine ("Subtitle");
		} else {
			StartCoroutine ("Delay");
		}
	}
	
	/// <summary>
	/// Claims the subtitle for five seconds by clearing messageReady, which makes Update fade the
	/// text in, then releases both flags so it fades out. A call while one is held goes to Delay
	/// instead.
	/// </summary>
	IEnumerator Subtitle() {

		if (messageReady && !subtitleEnum) {
						subtitleEnum = true;
						messageReady = false;
						yield return new WaitForSeconds (5);
						messageReady = true;
						subtitleEnum = false;

				} else {
						StartCoroutine ("Delay");
			}
	}

	/// <summary>
	/// Guide sequence, one run at a time via moveReady: particles, a 0.5-second wait, the guide
	/// animation, another 0.5 seconds, then moveGuide. positions is incremented first, so entries 1
	/// to 4 get particles and animation. From the fifth entry on, only moveGuide runs, about one
	/// second later.
	/// </summary>
	IEnumerator Move(Collider col) {
		moveReady = false;
		positions++;
		if (positions < 5) {
						col.GetComponentInChildren<ParticleSystem> ().Emit (1000);
				}
		yield return new WaitForSeconds(0.5f);
		if (positions < 5) {
			col.GetComponentInChildren<Animator>().Play("GuideAnim");
				}
		yield return new WaitForSeconds(0.5f);
		col.GetComponent<CharGuide>().moveGuide(positions);
		moveReady = true;
		
	}

	/// <summary>
	/// Records the chosen option and starts the fade-out; picks made while a fade is running are
	/// ignored, so only one choice counts per fade.
	/// </summary>
	public void chatOption(bool whichOp) {
		if (!textFade) {
			textFade = true;
			lastPick = whichOp;
		}
	}

	/// <summary>
	/// Places a character at a fixed world position for the ending. Rotate turns it about Y
	/// relative to its current facing, so calling twice would turn it twice. Indices outside 0 to
	/// 20 do nothing.
	/// </summary>
	public void characterMove(int character) {

		switch (character) {
		case 0:
			characters[character].transform.position = new Vector3(3.08f, 596.073f, 380.74f);
			characters[character].transform.Rotate(new Vector3(0, -19, 0));
			break;
		case 1:
			characters[character].transform.position = new Vector3(33.16f, 563.23f, 403.84f);
			characters[character].transform.Rotate(new Vector3(0, 10, 0));
			break;
		case 2:
			characters[character].transform.position = new Vector3(52.14f, 387.41f, -134.25f);
			characters[character].transform.Rotate(new Vector3(0, -25, 0));
			break;
		case 3:
			characters[character].transform.position = new Vector3(8.79f, 563.19f, 407.68f);
			break;
		case 4:
			characters[character].transform.position = new Vector3(11.829f, 563.19f, 406.915f);
			break;
		case 5:
			characters[character].transform.position = new Vector3(-39.6f, 547.59f, 364.44f);
			characters[character].transform.Rotate(new Vector3(0, -40, 0));
			break;
		case 6:
			characters[character].transform.position = new Vector3(-11.33f, 548.44f, 392.88f);
			characters[character].transform.Rotate(new Vector3(0, -15, 0));
			break;
		case 7:
			characters[character].transform.position = new Vector3(21.66f, 563.22f, 404.91f);
			characters[character].transform.Rotate(new Vector3(0, 14, 0));
			break;
		case 8:
			characters[character].transform.position = new Vector3(16.9f, 596.05f, 387.58f);
			characters[character].transform.Rotate(new Vector3(0, -25, 0));
			break;
		case 9:
			characters[character].transform.position = new Vector3(-31.85f, 596.06f, 368.22f);
			characters[character].transform.Rotate(new Vector3(0, -19, 0));
			break;
		case 10:
			characters[character].transform.position = new Vector3(-20.31f, 596.09f, 372.55f);
			characters[character].transform.Rotate(new Vector3(0, -19, 0));
			break;
		case 11:
			characters[character].transform.position = new Vector3(43.75f, 563.31f, 406.07f);
			characters[character].transform.Rotate(new Vector3(0, 20, 0));
			break;
		case 12:
			characters[character].transform.position = new Vector3(5.55f, 591, 454.73f);
			characters[character].transform.Rotate(new Vector3(0, 180, 0));
			break;
		case 13:
			characters[character].transform.position = new Vector3(-9.15f, 596.08f, 376.37f);
			characters[character].transform.Rotate(new Vector3(0, -19, 0));
			break;
		case 14:
			characters[character].transform.position = new Vector3(22.2f, 547.55f, 400.62f);
			break;
		case 15:
			characters[character].transform.position = new Vector3(17.2f, 547.58f, 399.57f);
			break;
		case 16:
			characters[character].transform.position = new Vector3(40.559f, 596.037f, 367.509f);
			characters[character].transform.Rotate(new Vector3(0, 15, 0));
			break;
		case 17:
			characters[character].transform.position = new Vector3(10.18f, 547.59f, 399.58f);
			break;
		case 18:
			characters[character].transform.position = new Vector3(-29.04f, 548.2f, 387.29f);
			characters[character].transform.Rotate(new Vector3(0, -30, 0));
			break;
		case 19:
			characters[character].transform.position = new Vector3(45.4f, 547.88f, 364.12f);
			break;
		case 20:
			characters[character].transform.position = new Vector3(44.08f, 547.61f, 364.88f);
			characters[character].transform.Rotate(new Vector3(0, 30, 0));
			break;
		}

	}

	/// <summary>
	/// Handles the positive option for the node in lastMessNo. Nodes 1 to 3 form the slot 5
	/// conversation and nodes 10 to 15 the slot 7 one. Non-closing cases load the next node, for
	/// example 1 to 2, or 11 to 14. Closing cases change karma, close the panel, mark the slot as
	/// talked and clear noTalk. They then store the reply for later replay and show it. Any other
	/// node id does nothing.
	/// </summary>
	public void positive() {
		switch (lastMessNo) {
		case 1:
			messageSystem(2, "Oh that. Yeah I'm fine, it happens a lot really.");
			break;
		case 2:
			// Worked example: positive at node 1 then positive at node 2 ends here with karma
			// raised from 0 to 1.
			karma++;
			endConvo();
			hasTalked[5] = true;
			noTalk = false;
			subtitle.text = "Thanks! Good luck with your climb.";
			lastMess[5] = "Thanks! Good luck with your climb.";
			StartCoroutine ("Subtitle");
			break;
		case 3:
			karma--;
			endConvo();
			noTalk = false;
			hasTalked[5] = true;
			subtitle.text = "Well I'm glad you found it funny.";
			lastMess[5] = "Well I'm glad you found it funny.";
			StartCoroutine ("Subtitle");
			break;
		// Node 13 positive returns to node 11, so that branch can loop back before ending.
		case 10:
			messageSystem(11, "It doesn't feel right.\nI was so certain I wanted to Climb but now, I don't know.");
			break;
		case 11:
			messageSystem(14, "It's just... I was realistic in my expectation of the Climb, I knew it would be challenging. " +
			                  "Yet the prospect of taking another step fills me with dread. It's not that it's too hard, just that it's " +
			                  "so massive. It feels like it's growing as quickly as I can climb and the melancholy I'd feel from stopping " +
			                  "is slowly becoming more appealing than the effort I'd expend by continuing.");
			break;
		case 12:
			messageSystem(13, "Perhaps, it's not always a skill that comes naturally.");
			break;
		case 13:
			messageSystem(11, "It doesn't feel right.\nI was so certain I wanted to Climb but now, I don't know.");
			break;
		case 14:
			messageSystem(15, "Ha, you're not one to mince words are you? I don't like it, but you're probably right.");
			break;
		case 15:
			// The largest single gain, 2, comes from agreeing at the end of the slot 7
			// conversation.
			karma += 2;
			endConvo();
			noTalk = false;
			hasTalked[7] = true;
			subtitle.text = "Thank you";
			lastMess[7] = "Thank you";
			StartCoroutine ("Subtitle");
			break;
		}
	}

	/// <summary>
	/// Handles the negative option with the same node numbering as positive. Node 1 leads to 3, and
	/// node 10 leads to 12. Closing cases end the talk, some with a karma penalty of 1 or 2 and
	/// some with none.
	/// </summary>
	public void negative() {
		switch (lastMessNo) {
		case 1:
			messageSystem(3, "You saw that? Well you know what they say, nobody's perfect.");
			break;
		case 2:
			karma--;
			endConvo();
			noTalk = false;
			hasTalked[5] = true;
			lastMess[5] = "Yeah... I'll try to be more careful.";
			subtitle.text = "Yeah... I'll try to be more careful.";
			StartCoroutine ("Subtitle");
			break;
		case 3:
			// Worked example: negative at node 1 then negative at node 3 drops karma from 0 to -2.
			karma -= 2;
			endConvo();
			noTalk = false;
			hasTalked[5] = true;
			lastMess[5] = "Just go away... such an arsehole...";
			subtitle.text = "Just go away... such an arsehole...";
			StartCoroutine ("Subtitle");
			break;
		case 10:
			messageSystem(12, "Oh, that poor boy's still struggling down there is he? I sympathise.");
			break;
		case 11:
			endConvo();
			noTalk = false;
			hasTalked[7] = true;
			lastMess[7] = "Indeed, please leave me to think.";
			subtitle.text = "Indeed, please leave me to think.";
			StartCoroutine ("Subtitle");
			break;
		case 12:
			karma -= 2;
			endConvo();
			hasTalked[7] = true;
			noTalk = false;
			lastMess[7] = "How callous of you.";
			subtitle.text = "How callous of you.";
			StartCoroutine ("Subtitle");
			break;
		case 13:
			karma--;
			endConvo();
			hasTalked[7] = true;
			noTalk = false;
			lastMess[7] = "Indeed, good luck on your Climb.";
			subtitle.text = "Indeed, good luck on your Climb.";
			StartCoroutine ("Subtitle");
			break;
		case 14:
			endConvo();
			hasTalked[7] = true;
			noTalk = false;
			lastMess[7] = "Indeed, please leave me to think.";
			subtitle.text = "Indeed, please leave me to think.";
			StartCoroutine ("Subtitle");
			break;
		case 15:
			endConvo();
			hasTalked[7] = true;
			noTalk = false;
			lastMess[7] = "Humph, fine. I'll leave you to your endeavours.";
			subtitle.text = "Humph, fine. I'll leave you to your endeavours.";
			StartCoroutine ("Subtitle");
			break;
		}
	}

	/// <summary>
	/// Loads a node into the talk panel. lastMessNo is recorded even for unhandled ids, which leave
	/// the panel unchanged. Children named "LastMessage", "Positive" and "Negative" receive the
	/// speaker's line and the two reply texts.
	/// </summary>
	public void messageSystem(int messNo, string mess) {
		lastMessNo = messNo;
		switch (messNo) {
		case 1:
			for(int i = 0; i < gameUI.TalkPanel.transform.childCount; i++) {
				if(gameUI.TalkPanel.transform.GetChild(i).transform.name == "LastMessage") {
					gameUI.TalkPanel.transform.GetChild(i).transform.GetComponent<Text>().text = mess;
					// The three-component Color constructor sets alpha to 1, so the speaker line
					// becomes fully opaque immediately while the option texts fade back in through
					// Update.
					gameUI.TalkPanel.transform.GetChild(i).transform.GetComponent<Text>().color = new Color(0.490f, 0.670f, 0.740f);
				}
				if(gameUI.TalkPanel.transform.GetChild(i).transform.name == "Positive") {
					gameUI.TalkPanel.transform.GetChild(i).transform.GetComponent<Text>().text = "Hello. Are... you ok? It looks like that would have been painful.";
				}
				if(gameUI.TalkPanel.transform.GetChild(i).transform.name == "Negative") {
					gameUI.TalkPanel.transform.GetChild(i).transform.GetComponent<Text>().text = "Hi, you have a nice trip there?";
				}			
			}
			break;
		case 2:
			for(int i = 0; i < gameUI.TalkPanel.transform.childCount; i++) {
				if(gameUI.TalkPanel.transform.GetChild(i).transform.name == "LastMessage") {
					gameUI.TalkPanel.transform.GetChild(i).transform.GetComponent<Text>().text = mess;
					gameUI.TalkPanel.transform.GetChild(i).transform.GetComponent<Text>().color = new Color(0.490f, 0.670f, 0.740f);
				}
				if(gameUI.TalkPanel.transform.GetChild(i).transform.name == "Positive") {
					gameUI.TalkPanel.transform.GetChild(i).transform.GetComponent<Text>().text = "Well, be careful on the rest of your climb.";
				}
				if(gameUI.TalkPanel.transform.GetChild(i).transform.name == "Negative") {
					gameUI.TalkPanel.transform.GetChild(i).transform.GetComponent<Text>().text = "It does? Haha, how embarrassing.";
				}	
			}
			break;
		case 3:
			for(int i = 0; i < gameUI.TalkPanel.transform.childCount; i++) {
				if(gameUI.TalkPanel.transform.GetChild(i).transform.name == "LastMessage") {
					gameUI.TalkPanel.transform.GetChild(i).transform.GetComponent<Text>().text = mess;
					gameUI.TalkPanel.transform.GetChild(i).transform.GetComponent<Text>().color = new Color(0.490f, 0.670f, 0.740f);
				}
				if(gameUI.TalkPanel.transform.GetChild(i).transform.name == "Positive") {
					gameUI.TalkPanel.transform.GetChild(i).transform.GetComponent<Text>().text = "Quite right. You have to admit it was kinda funny though.";
				}
				if(gameUI.TalkPanel.transform.GetChild(i).transform.name == "Negative") {
					gameUI.TalkPanel.transform.GetChild(i).transform.GetComponent<Text>().text = "Yeah but some people are better than others.";
				}	
			}
			break;
		// Nodes 10 to 15 use a different speaker tint from nodes 1 to 3, matching the separate
		// conversation they belong to.
		case 10:
			for(int i = 0; i < gameUI.TalkPanel.transform.childCount; i++) {
				if(gameUI.TalkPanel.transform.GetChild(i).transform.name == "LastMessage") {
					gameUI.TalkPanel.transform.GetChild(i).transform.GetComponent<Text>().text = mess;
					gameUI.TalkPanel.transform.GetChild(i).transform.GetComponent<Text>().color = new Color(0.737f, 0.486f, 0.350f);
				}
				if(gameUI.TalkPanel.transform.GetChild(i).transform.name == "Positive") {
					gameUI.TalkPanel.transform.GetChild(i).transform.GetComponent<Text>().text = "Hello, it's still early days but going ok so far.\n" +
					                                                                               "Why are you just standing here?";
				}
				if(gameUI.TalkPanel.transform.GetChild(i).transform.name == "Negative") {
					gameUI.TalkPanel.transform.GetChild(i).transform.GetComponent<Text>().text = "Fine so far, saw a guy fall down a flight of stairs, " +
					                                                                               "that was pretty fun.";
				}	
			}
			break;
		case 11:
			for(int i = 0; i < gameUI.TalkPanel.transform.childCount; i++) {
				if(gameUI.TalkPanel.transform.GetChild(i).transform.name == "LastMessage") {
					gameUI.TalkPanel.transform.GetChild(i).transform.GetComponent<Text>().text = mess;
					gameUI.TalkPanel.transform.GetChild(i).transform.GetComponent<Text>().color = new Color(0.737f, 0.486f, 0.350f);
				}
				if(gameUI.TalkPanel.transform.GetChild(i).transform.name == "Positive") {
					gameUI.TalkPanel.transform.GetChild(i).transform.GetComponent<Text>().text = "What's changed since you started? Something that would shake your resolve.";
				}
				if(gameUI.TalkPanel.transform.GetChild(i).transform.name == "Negative") {
					gameUI.TalkPanel.transform.GetChild(i).transform.GetComponent<Text>().text = "You're having doubts so early? That's a bad sign.";
				}	
			}
			break;
		case 12:
			for(int i = 0; i < gameUI.TalkPanel.transform.childCount; i++) {
				if(gameUI.TalkPanel.transform.GetChild(i).transform.name == "LastMessage") {
					gameUI.TalkPanel.transform.GetChild(i).transform.GetComponent<Text>().text = mess;
					gameUI.TalkPanel.transform.GetChild(i).transform.GetComponent<Text>().color = new Color(0.737f, 0.486f, 0.350f);
				}
				if(gameUI.TalkPanel.transform.GetChild(i).transform.name == "Positive") {
					gameUI.TalkPanel.transform.GetChild(i).transform.GetComponent<Text>().text = "He should learn when to call it a day.";
				}
				if(gameUI.TalkPanel.transform.GetChild(i).transform.name == "Negative") {
					gameUI.TalkPanel.transform.GetChild(i).transform.GetComponent<Text>().text = "Don't, he knew what he was getting into, if he can't hack it then he should quit.";
				}	
			}
			break;
		case 13:
			for(int i = 0; i < gameUI.TalkPanel.transform.childCount; i++) {
				if(gameUI.TalkPanel.transform.GetChild(i).transform.name == "LastMessage") {
					gameUI.TalkPanel.transform.GetChild(i).transform.GetComponent<Text>().text = mess;
					gameUI.TalkPanel.transform.GetChild(i).transform.GetComponent<Text>().color = new Color(0.737f, 0.486f, 0.350f);
				}
				if(gameUI.TalkPanel.transform.GetChild(i).transform.name == "Positive") {
					gameUI.TalkPanel.transform.GetChild(i).transform.GetComponent<Text>().text = "Oh? Are you struggling too?";
				}
				if(gameUI.TalkPanel.transform.GetChild(i).transform.name == "Negative") {
					gameUI.TalkPanel.transform.GetChild(i).transform.GetComponent<Text>().text = "Amen to that.";
				}	
			}
			break;
		case 14:
			for(int i = 0; i < gameUI.TalkPanel.transform.childCount; i++) {
				if(gameUI.TalkPanel.transform.GetChild(i).transform.name == "LastMessage") {
					gameUI.TalkPanel.transform.GetChild(i).transform.GetComponent<Text>().text = mess;
					gameUI.TalkPanel.transform.GetChild(i).transform.GetComponent<Text>().color = new Color(0.737f, 0.486f, 0.350f);
				}
				if(gameUI.TalkPanel.transform.GetChild(i).transform.name == "Positive") {
					gameUI.TalkPanel.transform.GetChild(i).transform.GetComponent<Text>().text = "Well... if it's not working, maybe it's better to cut your losses for now. " +
					                                                                               "Don't let your pride get in the way of making the right decision.";
				}
				if(gameUI.TalkPanel.transform.GetChild(i).transform.name == "Negative") {
					gameUI.TalkPanel.transform.GetChild(i).transform.GetComponent<Text>().text = "Wow... that's pretty heavy stuff.";
				}	
			}
			break;
		case 15:
			for(int i = 0; i < gameUI.TalkPanel.transform.childCount; i++) {
				if(gameUI.TalkPanel.transform.GetChild(i).transform.name == "LastMessage") {
					gameUI.TalkPanel.transform.GetChild(i).transform.GetComponent<Text>().text = mess;
					gameUI.TalkPanel.transform.GetChild(i).transform.GetComponent<Text>().color = new Color(0.737f, 0.486f, 0.350f);
				}
				if(gameUI.TalkPanel.transform.GetChild(i).transform.name == "Positive") {
					gameUI.TalkPanel.transform.GetChild(i).transform.GetComponent<Text>().text = "We wouldn't get anywhere with me trying to tread carefully around the issue and " +
					                                                                               "hell, there's no reason you can't try again later. You can learn from this " +
					                                                                               "and prepare better in the future.";
				}
				if(gameUI.TalkPanel.transform.GetChild(i).transform.name == "Negative") {
					gameUI.TalkPanel.transform.GetChild(i).transform.GetComponent<Text>().text = "You don't have to like it, just accept your lot and stop tyring " +
					                                                                               "to hobble up the Climb.";
				}	
			}
			break;
		}
	}

	/// <summary>
	/// Hides the talk panel and restores look and movement; Update keeps control unlocked on later
	/// frames because the panel is now inactive.
	/// </summary>
	public void endConvo() {
		gameObject.GetComponent<MouseLook> ().enabled = true;
		gameObject.GetComponent<CharacterMotor>().canControl = true;
		gameUI.TalkPanel.SetActive (false);
	}
}
