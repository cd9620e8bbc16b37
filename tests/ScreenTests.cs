/*
 * Checks the XmlParser, the loading, menu and instruction levels, the HUD texts and the calls sent
 * to the page. Level streaming is faked through Application.streamProgress, indexed by level.
 * Loading is faked through the actions in Application.levels, so a test decides when a level is
 * ready and can see what was built. Most texts are expected to come from the texts file that
 * GameTest reads before each test.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The texts file, the loading and menu levels, the HUD and the page's calls.
public class ScreenTests : GameTest
{
	[Fact]
	public void LoaderReadsTheTextsFileThenLoadsTheNextLevelOnceItStreams()
	{
		// This is cleared so the loader has to read the texts file itself, from beside the page's
		// URL.
		XmlLoader.data = null;
		bool built = false;
		Application.levels.AddRange(new Action[] { Levels.Loading, () => built = true });
		Application.absoluteURL = "file://" + AppContext.BaseDirectory + "game.unity3d";
		// Level 1 is half streamed, so the loader must wait, and its action does not run until the
		// progress reaches 1.
		Application.streamProgress[1] = 0.5f;
		Application.LoadLevel(0);
		Steps(5);
		Assert.Equal("%s LOADED", XmlLoader.data.Find("load_text").value);
		Assert.False(built);
		Application.streamProgress[1] = 1;
		Steps(3);
		Assert.True(built);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void ParserFindsNestedNodesAndPrintsThem()
	{
		// Whitespace between tags is not kept, so ToString prints the tree without it.
		XmlParser parser = new XmlParser(" <a> <b>one</b>\n <c><d>two</d></c> </a> ");
		Assert.Equal("two", parser.Find("d").value);
		Assert.Equal("a", parser.Find("d").parent.parent.name);
		Assert.Null(parser.Find("e"));
		Assert.Equal("<a><b>one</b><c><d>two</d></c></a>", parser.ToString());
	}

	[Theory]
	[InlineData("<a><b>x</b>", "UNBALANCED")]
	[InlineData("<a>x", "UNSUPPORTED")]
	[InlineData("x</a>", "UNSUPPORTED")]
	public void ParserThrowsOnUnbalancedOrUnsupportedText(string text, string message)
	{
		// Assert.Throws needs the exact type Exception, not a subclass.
		Assert.Contains(message, Assert.Throws<Exception>(() => new XmlParser(text)).Message);
	}

	[Fact]
	public void AsciiPreloaderShowsThePercentageFromLoadTextThenTheInitOrSkipText()
	{
		Application.levels.AddRange(new Action[] { () => { }, () => { } });
		// 0.427 shows as 42%, so the fraction is cut rather than rounded. The same text comes out
		// whether the texts file is cleared or read.
		Application.streamProgress[1] = 0.427f;
		XmlParser texts = XmlLoader.data;
		XmlLoader.data = null;
		GUIText builtIn = Levels.Text(null, "BuiltIn", typeof(AsciiPreloaderBar));
		Engine.Step(0.1f);
		Assert.Equal("42% LOADED", builtIn.text);
		XmlLoader.data = texts;
		GUIText text = Levels.Text(null, "Preloader", typeof(AsciiPreloaderBar));
		Engine.Step(0.1f);
		Assert.Equal("42% LOADED", text.text);
		Application.streamProgress[1] = 1;
		Engine.Step(0.1f);
		Assert.Equal("INITIALIZING", text.text);
		((AsciiPreloaderBar)text.GetComponent(typeof(AsciiPreloaderBar))).canSkip = true;
		Engine.Step(0.1f);
		Assert.Equal("PRESS FIRE TO SKIP", text.text);
	}

	[Fact]
	public void PreloaderBarPicksTheTextureByTheProgress()
	{
		Application.levels.AddRange(new Action[] { () => { }, () => { } });
		Application.streamProgress[1] = 0.6f;
		PreloaderBar bar = Levels.Add<PreloaderBar>(Levels.Make(null, "Bar", typeof(GUITexture)));
		bar.pbar = new[] { new Texture2D(), new Texture2D(), new Texture2D(), new Texture2D(), new Texture2D() };
		Engine.Step(0.1f);
		Assert.Same(bar.pbar[2], bar.guiTexture.texture);
	}

	[Fact]
	public void AutoloadWaitsUntilTheLevelStreamsThenLoadsAtOnceOnFire1OrAfterTheDelay()
	{
		Application.levels.AddRange(new Action[] { Levels.Ready, Levels.Ready, () => { } });
		Application.streamProgress[1] = 0.5f;
		Input.buttons.Add("Fire1");
		Application.LoadLevel(0);
		// Fire1 is held, but 4 s pass at level 0 while level 1 is only half streamed.
		Steps(40);
		Assert.Equal(0, Application.loadedLevel);
		Application.streamProgress[1] = 1;
		// Once level 1 is streamed, the held Fire1 loads it in the next step.
		Engine.Step(0.1f);
		Assert.Equal(1, Application.loadedLevel);
		Input.buttons.Clear();
		// Without Fire1, level 2 is still not loaded after 2.8 s but is loaded by 3.1 s, so the
		// delay ends within those last three steps.
		Steps(28);
		Assert.Equal(1, Application.loadedLevel);
		Steps(3);
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void InstructionScreensShowOneAtATimeAndWrap()
	{
		Application.levels.Add(Levels.Instructions);
		Application.LoadLevel(0);
		Steps(2);
		GameObject[] screens = Get<InstructionRotation>("Instructions").screens;
		Assert.Equal("CONTROLS", ((GUIText)screens[1].transform.Find("Title").GetComponent(typeof(GUIText))).text);
		Assert.Equal("Space attacks.", ((GUIText)screens[1].transform.Find("Subtitle2").GetComponent(typeof(GUIText))).text);
		// Each screen stays for 2 s, or 20 steps, and after the third the first one shows again.
		foreach (int shown in new[] { 0, 1, 2, 0 })
		{
			Assert.Equal(new[] { shown == 0, shown == 1, shown == 2 }, Array.ConvertAll(screens, s => s.active));
			Steps(20);
		}
	}

	[Fact]
	public void ReadyScreenTextsComeFromTheXml()
	{
		Application.levels.Add(Levels.Ready);
		Application.LoadLevel(0);
		Steps(2);
		Assert.Equal("GET READY", Get<GUIText>("ReadyScreen/Title").text);
		Assert.Equal("The clock starts now.", Get<GUIText>("ReadyScreen/Subtitle1").text);
	}

	[Fact]
	public void GameScreenLabelsComeFromTheXml()
	{
		Application.levels.Add(Levels.Game);
		Application.LoadLevel(0);
		Engine.Step(0.1f);
		Assert.Equal("SCORE", Get<GUIText>("UiScoreBar/GameScoreLabel").text);
		Assert.Equal("DAMAGE TOLL", Get<GUIText>("UiScoreBar/GameTollLabel").text);
		Assert.Equal("HURRY UP!", Get<GUIText>("UiHurry/FxHurryMessage").text);
		Assert.Equal("WAYPOINT CLEARED", Get<GUIText>("UiWaypoint/FxWaypointMessage").text);
	}

	[Fact]
	public void ScoreShowsThousandsSeparatorsWithNoneInFront()
	{
		XCharacterController.score_points = 1234567;
		GUIText score = Levels.Text(null, "GameScore", typeof(GameScore));
		Engine.Step(0.1f);
		Assert.Equal("1,234,567", score.text);
		// 123456 has six digits, so no comma goes in front.
		XCharacterController.score_points = 123456;
		Engine.Step(0.1f);
		Assert.Equal("123,456", score.text);
	}

	[Fact]
	public void TollShowsDollars()
	{
		XCharacterController.score_toll = 45000;
		GUIText toll = Levels.Text(null, "GameToll", typeof(GameToll));
		Engine.Step(0.1f);
		Assert.Equal("$45,000", toll.text);
	}

	[Fact]
	public void TimeLeftShowsMinutesAndSecondsNeverBelowZero()
	{
		GUIText time = Levels.Text(null, "GameTime", typeof(GameTime));
		// 180 − 54.3 leaves 125.7 s, which shows as 2:05 with the seconds cut. Another 200 s would
		// go below zero, and the text stays at 0:00.
		Engine.Step(54.3f);
		Assert.Equal("2:05", time.text);
		Engine.Step(200);
		Assert.Equal("0:00", time.text);
	}

	[Fact]
	public void ShellReportsTheScoresToThePage()
	{
		XCharacterController.score_points = 1000;
		XCharacterController.score_toll = 2000;
		XCharacterController.score_lives = 3;
		XCharacterController.score_level = 4;
		Application.levels.Add(Levels.End);
		Application.LoadLevel(0);
		Steps(2);
		// The End level sends gameEnds and then an updateScore whose time field is empty, which
		// gives the double space.
		Assert.Equal(new[] { "sendTo ScoreBar gameEnds 1000 2000", "sendTo ScoreBar updateScore 1000 2000  3 4" }, Application.externalCalls);
		Levels.Make(null, "Hud", typeof(ShellUpdate));
		Engine.Step(0.5f);
		// After 0.5 s with ShellUpdate the time field reads 179. UpdateScore then sends points of
		// 3000, the earlier 1000 plus the toll of 2000.
		Assert.Equal("sendTo ScoreBar updateScore 1000 2000 179 3 4", Application.externalCalls.Last());
		XCharacterController.UpdateScore();
		Assert.Equal("sendTo ScoreBar updateScore 3000 2000 179 3 4", Application.externalCalls.Last());
	}
}
