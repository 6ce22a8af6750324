/*
 * Plays the title scene through Play's typed commands and checks the menu: fades are read as text
 * alpha after counted frames, panels as active state, and settings through the values the
 * UnityEngine stubs keep. Frames add up across the Run calls of one test, so each check's timing
 * counts every frame run before it, at 60 to a second.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play {

	[Fact]
	public void IntroFadesInTitleThenMenuAndOnlyThenTakesClicks () {
		// Options is called at frame 50; one second in, the title is about 0.6 opaque and the menu
		// text still hidden.
		Run ("frames 50", "call Options", "frames 10");
		Assert.InRange (Alpha ("TextTitle"), 0.59f, 0.61f);
		Assert.Equal (0f, Alpha ("StartText"));
		Assert.False (Active ("optionsCanvas"));
		Run ("frames 100");
		Assert.InRange (Alpha ("StartText"), 0.55f, 0.65f);
		Assert.False (Active ("optionsCanvas"));
		// By frame 211 the Options panel shows, though Options was called only once, at frame 50.
		Run ("frames 51");
		Assert.True (Active ("optionsCanvas"));
		Assert.False (Active ("titleCanvas"));
	}

	[Fact]
	public void NewGameFadesTheMenuThenTheTitlesThenLoadsTheClimb () {
		Run ("frames 210", "call NewGame", "frames 30");
		Assert.InRange (Alpha ("StartText"), 0.35f, 0.45f);
		Assert.Equal (1f, Alpha ("TextTitle2"));
		// Seventy frames after NewGame the second title is half faded and scene 0 remains; by 110
		// frames scene 1 has loaded with Stair as the game's script.
		Run ("frames 40");
		Assert.InRange (Alpha ("TextTitle2"), 0.5f, 0.7f);
		Assert.Equal (0, Engine.scene);
		Run ("frames 40");
		Assert.Equal (1, Engine.scene);
		Assert.IsType<Stair> (game.script);
	}

	[Theory]
	[InlineData ("Options", "exitOptions", "titleCanvas", "optionsCanvas")]
	[InlineData ("Gameplay", "exitGameplay", "gameplayButton", "gameOption3")]
	[InlineData ("Video", "exitVideo", "videoButton", "videoOption4")]
	[InlineData ("Audio", "exitAudio", "audioButton", "audioOption3")]
	[InlineData ("setCredits true", "setCredits false", "Title", "creditsText")]
	public void PanelOpensAndGoesBack (string open, string back, string hidden, string shown) {
		Run ("frames 210", "call " + open, "frames 1");
		Assert.False (Active (hidden));
		Assert.True (Active (shown));
		Run ("call " + back, "frames 1");
		Assert.True (Active (hidden));
		Assert.False (Active (shown));
	}

	[Fact]
	public void BrightnessSetsTheAmbientLightEachFrame () {
		Run ("frames 210", "slide brightnessSet 50", "frames 1");
		Assert.Equal (0.25f, RenderSettings.ambientLight.r, 3);
	}

	[Fact]
	public void FullscreenGoesOnAndOffAndResolutionKeepsIt () {
		Run ("call setFullscreen true");
		Assert.True (Screen.fullScreen);
		Run ("call setResolution 800600");
		Assert.True (Screen.fullScreen);
		Run ("call setFullscreen false");
		Assert.False (Screen.fullScreen);
		Assert.Equal (800, Screen.width);
	}

	[Theory]
	[InlineData ("800600", "800 x 600")]
	[InlineData ("1280720", "1280 x 720")]
	[InlineData ("19201080", "1920 x 1080")]
	[InlineData ("12345", "1024 x 768")]
	public void ResolutionReadsWidthAndHeightByLengthAndVideoShowsIt (string resolution, string shown) {
		Run ("frames 210", "call setResolution " + resolution, "call Video", "frames 1");
		Assert.Equal (shown, Get<Text> ("resolution").text);
	}

	[Fact]
	public void LinksOpenTheirAddresses () {
		// Five calls give four addresses in call order, so one index opens none.
		Run ("call openSite 1", "call openSite 2", "call openSite 3", "call openSite 4", "call openSite 5");
		Assert.Equal (new[] { "https://social.example/studio", "https://video.example/studio",
			"https://www.reddit.com/subreddits/create", "https://blog.example/studio" }, Engine.urls);
	}

	[Fact]
	public void ExitQuitsAndEndsTheStart () {
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter ();
		Console.SetIn (new StringReader ("call Exit\nshow\n"));
		Console.SetOut (output);
		Game.Main ();
		Console.SetOut (console);
		// Nothing follows quit, so the show command after Exit prints nothing; carriage returns
		// are dropped so either line ending passes.
		Assert.Equal ("scene 0 loaded\nquit\n", output.ToString ().Replace ("\r", ""));
	}
}
