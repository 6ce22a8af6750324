/*
 * Plays on into the climb and checks its characters: the guide's stops, speakers answered with E,
 * the branching talk panel and the karma its replies give, the lantern and the ending. The
 * constructor plays the intro, calls NewGame and runs 110 frames, by which MenuTests finds scene 1
 * loaded, then keeps the Stair script; xUnit builds a new instance for each test, so every test
 * starts from there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StairTests : Play {
	private readonly Stair stair;

	public StairTests () {
		Run ("frames 210", "call NewGame", "frames 110");
		stair = (Stair)game.script;
	}

	string Subtitle { get { return Get<Text> ("Subtitle").text; } }

	[Fact]
	public void GuideSaysItsLineAndLeadsOnToEachStop () {
		CharGuide guide = Get<CharGuide> ("Guide");
		ParticleSystem particles = Get<ParticleSystem> ("GuideEffect");
		Animator animator = Get<Animator> ("GuideEffect");
		// The line shown is the message at the guide's current stop, then it moves on: meeting 3
		// shows messages[2] and ends at positions[3]; from meeting 5 it stays at positions[5].
		for (int meeting = 1; meeting <= 6; meeting++) {
			// Cleared so the check below sees only what this meeting played.
			animator.state = null;
			Run ("enter Guide", "frames 25");
			Assert.Equal (guide.messages[meeting - 1], Subtitle);
			Assert.Equal (1f, Alpha ("Subtitle"));
			Run ("frames 40");
			Assert.Equal (guide.positions[Math.Min (meeting, 5)], guide.transform.position);
			// Emitted particles grow by 1000 for each of the first four meetings only, and the
			// animation plays for those four alone.
			Assert.Equal (Math.Min (meeting, 4) * 1000, particles.emitted);
			Assert.Equal (meeting < 5 ? "GuideAnim" : null, animator.state);
			Run ("exit Guide", "frames 260");
			Assert.Equal (0f, Alpha ("Subtitle"));
		}
	}

	[Fact]
	public void SpeakerDetectsThePlayerAndSaysItsLineOnE () {
		SelectChars devil = Get<SelectChars> ("Devil");
		Run ("enter Devil", "frames 1");
		// One frame inside sets detect; E then shows the line in the subtitle, with no talk panel.
		Assert.True (devil.detect);
		Run ("key e", "frames 1");
		Assert.Equal (devil.charMessage.message, Subtitle);
		Assert.False (Active ("TalkPanel"));
		Run ("exit Devil", "frames 1");
		Assert.False (devil.detect);
	}

	[Fact]
	public void FoolTalksThroughThePanelThenRepeatsItsLastWords () {
		Run ("enter Fool", "key e", "frames 1");
		Assert.True (Active ("TalkPanel"));
		Assert.Equal (Get<SelectChars> ("Fool").charMessage.message, Get<Text> ("LastMessage").text);
		Assert.StartsWith ("Hello. Are... you ok?", Get<Text> ("Positive").text);
		// A chosen reply fades its button to about half in 20 frames, and the next line is in by
		// 45.
		Run ("call chatOption true", "frames 20");
		Assert.InRange (Alpha ("Positive"), 0.4f, 0.6f);
		Run ("frames 25");
		Assert.StartsWith ("Oh that.", Get<Text> ("LastMessage").text);
		Run ("call chatOption true", "frames 45");
		Assert.False (Active ("TalkPanel"));
		Assert.Equal ("Thanks! Good luck with your climb.", Subtitle);
		// Asked for while the greeting still showed, the last words wait their turn and then show in full.
		Run ("frames 300");
		Assert.Equal (1f, Alpha ("Subtitle"));
		Run ("frames 400");
		Assert.Equal (0f, Alpha ("Subtitle"));
		// E again repeats the last words straight to the subtitle, with no panel, fading in within
		// 5 frames.
		Run ("key e", "frames 5");
		Assert.False (Active ("TalkPanel"));
		Assert.Equal ("Thanks! Good luck with your climb.", Subtitle);
		Assert.True (Alpha ("Subtitle") > 0f);
	}

	// The Fool's steps 1 to 3 and the second talker's 10 to 15, by the replies chosen.
	[Theory]
	[InlineData ("Fool", "true true", 1, "Thanks! Good luck with your climb.")]
	[InlineData ("Fool", "true false", -1, "Yeah... I'll try to be more careful.")]
	[InlineData ("Fool", "false true", -1, "Well I'm glad you found it funny.")]
	[InlineData ("Fool", "false false", -2, "Just go away... such an arsehole...")]
	[InlineData ("Hermit", "true true true true", 2, "Thank you")]
	[InlineData ("Hermit", "true true true false", 0, "Humph, fine. I'll leave you to your endeavours.")]
	[InlineData ("Hermit", "true true false", 0, "Indeed, please leave me to think.")]
	[InlineData ("Hermit", "true false", 0, "Indeed, please leave me to think.")]
	[InlineData ("Hermit", "false false", -2, "How callous of you.")]
	[InlineData ("Hermit", "false true false", -1, "Indeed, good luck on your Climb.")]
	[InlineData ("Hermit", "false true true false", 0, "Indeed, please leave me to think.")]
	public void RepliesLeadThroughTheDialogueToItsKarma (string talker, string replies, int karma, string lastWords) {
		// Each reply is a true or false pick followed by 45 frames; the panel must still be open
		// before each, so the path's length is checked as well as its end.
		Run ("enter " + talker, "key e", "frames 1");
		foreach (string reply in replies.Split (' ')) {
			Assert.True (Active ("TalkPanel"));
			Run ("call chatOption " + reply, "frames 45");
		}
		Assert.False (Active ("TalkPanel"));
		Assert.Equal (karma, stair.karma);
		Assert.Equal (lastWords, Subtitle);
	}

	[Fact]
	public void TalkPanelStopsLookAndMoveUntilGoodbye () {
		// Talking turns off mouse look and movement control on the player; endConvo gives both
		// back.
		Run ("enter Hermit", "key e", "frames 1");
		Assert.False (Get<MouseLook> ("Player").enabled);
		Assert.False (Get<CharacterMotor> ("Player").canControl);
		Run ("call endConvo", "frames 1");
		Assert.False (Active ("TalkPanel"));
		Assert.True (Get<MouseLook> ("Player").enabled);
		Assert.True (Get<CharacterMotor> ("Player").canControl);
	}

	[Fact]
	public void BottomCharacterSaysItsLineOnE () {
		Run ("enter Bottom", "key e", "frames 1");
		Assert.Equal (Get<BottomChars> ("Bottom").message, Subtitle);
	}

	[Fact]
	public void LanternLightsAtATenthAndRisesToOneAndAHalf () {
		Light lantern = Get<Light> ("Player");
		Run ("call activateLight true");
		Assert.True (lantern.enabled);
		// The lantern starts at 0.1 and after 200 frames has reached about 1.5.
		Assert.Equal (0.1f, lantern.intensity);
		Run ("frames 200");
		Assert.InRange (lantern.intensity, 1.5f, 1.52f);
		Run ("call activateLight false");
		Assert.False (lantern.enabled);
	}

	[Fact]
	public void EndingHavingTalkedToNobodySaysTheClosingLines () {
		string[] lines = { "When you first arrived", "There's not much here", "Those other Climbers", "And you ignored them", "Your Top is barren" };
		List<string> said = new List<string> ();
		Run ("enter Ending");
		// 1800 frames is 30 seconds; said keeps each change of subtitle, the first frame's
		// included, so exactly five lines must show, in order, with nothing between them.
		for (int i = 0; i < 1800; i++) {
			Run ("frames 1");
			if (said.Count == 0 || said[said.Count - 1] != Subtitle) said.Add (Subtitle);
		}
		Assert.False (Get<MouseLook> ("Player").enabled);
		Assert.False (Get<CharacterMotor> ("Player").enabled);
		// Assert.Equal uses the stub's Equals, which defers to ==, so positions match within
		// 0.00001.
		Assert.Equal (new Vector3 (16.04f, 542.11f, 283.40f), game.player.transform.position);
		Assert.NotEqual (new Vector3 (0f, 0f, 0f), game.player.transform.eulerAngles);
		Assert.Equal (8f, Get<Light> ("Sun").intensity);
		Assert.Equal (lines.Length, said.Count);
		for (int i = 0; i < lines.Length; i++) Assert.StartsWith (lines[i], said[i]);
		Assert.Equal ("EndMove", Get<Animator> ("Camera").state);
		Assert.Equal ("EndDoorSwing", Get<Animator> ("Cube").state);
		Assert.Equal ("EndMoveAway", Get<Animator> ("World").state);
	}

	[Fact]
	public void EndingAfterTalkingBringsTheTalkerToTheTopAndRunsTheKarmaBranch () {
		// Two true replies to the Fool, the path that scores 1; after 600 frames of the ending the
		// Fool is at the top, the Hermit, never spoken to, at (4, 200, 150), with no subtitle and
		// no camera animation yet.
		Run ("enter Fool", "key e", "frames 1", "call chatOption true", "frames 45", "call chatOption true", "frames 45");
		Run ("exit Fool", "enter Ending", "frames 600");
		Assert.Equal (new Vector3 (-39.6f, 547.59f, 364.44f), game.Find ("Fool").transform.position);
		Assert.Equal (new Vector3 (4f, 200f, 150f), game.Find ("Hermit").transform.position);
		Assert.Equal ("", Subtitle);
		Assert.Null (Get<Animator> ("Camera").state);
	}
}
