/*
 * Drives the game scripts with xUnit through the host's commands and the engine's frame loop,
 * checking what they print, draw and save. Each test class derives from Play, whose Begin resets
 * the shared statics and settings, loads a scene and captures console output, so each sound shows
 * as a "sound: NAME" line. Time moves only through Host.Wait and Until, both in frames of 1/60 s,
 * and contacts come from Host.Hit or Engine.Contact. Results are read back from static flags,
 * drawn GUI records, panel texts, popup clones and PlayerPrefs.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds a fresh scene with the host's builder and drives it through the frame loop.
public abstract class Play {
	/// <summary>
	/// Collects every console line written after Begin, including the sounds that PlayerPrefs-muted
	/// or unmuted sources print.
	/// </summary>
	StringWriter output = new StringWriter();

	/// <summary>
	/// HowBouncy's static flags are not reset here; its own Start resets them in the first frame,
	/// so a test that needs them clean must run a frame first.
	/// </summary>
	protected void Begin (string scene, string mode = "") {
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		Application.platform = RuntimePlatform.LinuxPlayer;
		Engine.quit = false;
		GameController.isreplay = false;
		Constants.CURRENT_MODE = mode;
		Engine.builder = Host.Build;
		Engine.Load(scene);
		Console.SetOut(output);
	}
	/// <summary>
	/// Returns and then clears the captured text, so the next call sees only what was printed since
	/// this one.
	/// </summary>
	protected string Said () {
		var s = output.ToString();
		output.GetStringBuilder().Clear();
		return s;
	}
	/// <summary>
	/// Drawn holds only the last frame's repaint pass, so this tells what is on screen now.
	/// </summary>
	protected static bool Drawn (string start) { return Engine.drawn.Any(d => d.StartsWith(start)); }
	protected static int Clones (string popup) { return Engine.scene.Count(g => g.name == popup + "(Clone)"); }
	protected static string Text (string panel) { return GameObject.Find(panel).GetComponent<Text>().text; }
	protected static ModeController Mode { get { return GameObject.Find("ModeController").GetComponent<ModeController>(); } }
	/// <summary>
	/// Stops after ten seconds of frames even if done never holds; a result raised two seconds
	/// after a hit gives about 2.0, as 120 frames.
	/// </summary>
	protected static float Until (Func<bool> done) {
		float t = 0;
		for (; !done() && t < 10; t += 1 / 60f) Engine.Frame(1 / 60f);
		return t;
	}
}

public class HitSoundTests : Play {
	[Fact]
	public void BallContactPlaysOnceInTwoSecondsWhenSoundIsOn () {
		Begin("Game", "TargetMode");
		Host.Wait(0);
		Host.Hit("Cylinder001");
		Host.Hit("Cylinder001");
		Host.Wait(2.1f);
		Host.Hit("Cylinder001");
		// The second hit falls in the same frame as the first and stays silent; the third, 2.1 s
		// later, plays.
		Assert.Equal(2, Said().Split('\n').Count(l => l == "sound: post"));
		Host.Wait(2.1f);
		Engine.Contact(GameObject.Find("Keeper"), GameObject.Find("Cylinder001"), false);
		PlayerPrefs.SetString(Constants.SOUND, "OFF");
		Host.Hit("Cylinder001");
		// Neither the keeper touching the post nor the ball's hit after Sound is set OFF may print
		// the post clip.
		Assert.DoesNotContain("sound: post", Said());
	}

	[Fact]
	public void TriggerPlaysForAnyCollider () {
		Begin("Game", "TargetMode");
		Host.Wait(0);
		// A trigger from the keeper, not the ball, still plays the net clip.
		Engine.Contact(GameObject.Find("Keeper"), GameObject.Find("Goal"), true);
		Assert.Contains("sound: net", Said());
	}
}

public class HowBouncyTests : Play {
	[Fact]
	public void StartSetsBouncinessAndResetsTheSharedCounters () {
		Begin("Game", "TargetMode");
		// Set before the first frame so that the reset done by Start shows in the asserts.
		HowBouncy.tar_count = 3;
		HowBouncy.isgoal = true;
		Host.Wait(0);
		Assert.Equal(0, HowBouncy.tar_count);
		Assert.False(HowBouncy.isgoal);
		Assert.Equal(0.6f, GameObject.Find("Ball").GetComponent<Collider>().material.bounciness);
	}

	[Theory]
	[InlineData("Keeper")]
	[InlineData("Cylinder001")]
	public void KeeperOrPostCutsSpeedAndRaisesOneMissTwoSecondsLater (string name) {
		Begin("Game", "TargetMode");
		Host.Wait(0);
		var body = GameObject.Find("Ball").GetComponent<Rigidbody>();
		body.velocity = new Vector3(0, 6, 60);
		Host.Hit(name);
		// A z speed of 60 must fall to 10 on the first contact.
		Assert.Equal(10, body.velocity.z, 3);
		Host.Hit(name);
		// The second contact with the same body still leaves only one miss popup.
		Assert.Equal(1, Clones("misspopup"));
		Assert.InRange(Until(() => HowBouncy.miss), 1.95f, 2.05f);
	}

	[Theory]
	[InlineData("TargetSmall", "tenhundred_popup", true, false, false)]
	[InlineData("TargetMedium", "fhundred_popup", false, true, false)]
	[InlineData("TargetLarge", "hundred_popup", false, false, true)]
	public void EachTargetRaisesIstargetWithItsSize (string name, string popup, bool small, bool med, bool large) {
		Begin("Game", "TargetMode");
		Host.Wait(0);
		Host.Hit(name);
		Assert.Equal(1, Clones(popup));
		Assert.Equal((small, med, large), (HowBouncy.small, HowBouncy.med, HowBouncy.large));
		Assert.InRange(Until(() => HowBouncy.istarget), 1.95f, 2.05f);
	}

	[Fact]
	public void GoalOrClockCountedFirstBlocksATarget () {
		Begin("Game", "TimeAttackMode");
		Host.Wait(0);
		Host.Hit("Goal");
		Host.Hit("TargetSmall");
		Until(() => HowBouncy.isgoal);
		Assert.False(HowBouncy.isclok);
		// One frame lets GameController score the goal and reset HowBouncy before the next shot.
		Host.Wait(0);
		Host.Hit("TargetClock");
		Host.Hit("TargetMedium");
		Until(() => HowBouncy.isclok);
		// A clock hit also raises isgoal, the flag GameController's Update looks for.
		Assert.True(HowBouncy.isgoal);
		Assert.Equal(new[] { 1, 1, 0, 0 }, new[] { "golpopup", "tenpopup", "tenhundred_popup", "fhundred_popup" }.Select(Clones));
	}

	[Fact]
	public void ReplayMakesNoPopup () {
		Begin("Game", "TargetMode");
		Host.Wait(0);
		GameController.isreplay = true;
		Host.Hit("TargetSmall");
		Until(() => HowBouncy.istarget);
		// No object named with "(Clone)" means no popup was instantiated.
		Assert.DoesNotContain(Engine.scene, g => g.name.EndsWith("(Clone)"));
	}
}

public class MainMenuTests : Play {
	[Fact]
	public void StartTurnsUnsetSettingsOnAndMusicOffMutesBgSound () {
		Begin("Menu");
		Host.Wait(0);
		Assert.Equal("ON", PlayerPrefs.GetString(Constants.SOUND));
		Assert.Equal("ON", PlayerPrefs.GetString(Constants.MUSIC));
		Assert.False(GameObject.Find("BgSound").GetComponent<AudioSource>().mute);
		PlayerPrefs.SetString(Constants.MUSIC, "OFF");
		// Reloading reruns Start, which must now read Music OFF.
		Engine.Load("Menu");
		Host.Wait(0);
		Assert.True(GameObject.Find("BgSound").GetComponent<AudioSource>().mute);
	}

	[Theory]
	[InlineData(290, "TimeAttackMode")]
	[InlineData(410, "TargetMode")]
	[InlineData(530, "RandomMode")]
	public void ModeButtonStartsTheGameInThatMode (int y, string mode) {
		Begin("Menu");
		Host.Wait(0);
		Host.Click(600, y);
		Assert.Contains("sound: buttonClick", Said());
		Host.Wait(0);
		Assert.Equal(mode, Constants.CURRENT_MODE);
		Assert.Null(GameObject.Find("MainMenu"));
		// GameObject.Find sees only active objects, so these check which panels the mode left
		// active.
		Assert.Equal(mode == "TimeAttackMode", GameObject.Find("TimePanel") != null);
		Assert.Equal(mode == "RandomMode", GameObject.Find("Plus_ten") != null);
	}

	[Fact]
	public void SettingsSwitchSoundAndMusic () {
		Begin("Menu");
		Host.Wait(0);
		// The settings button at 1190,70 opens the panel; 1060,215 toggles sound and 1060,325
		// toggles music.
		Host.Click(1190, 70);
		Host.Click(1060, 215);
		Assert.Equal("OFF", PlayerPrefs.GetString(Constants.SOUND));
		Assert.True(Drawn("button soundOff"));
		Said();
		Host.Click(1060, 325);
		// With sound OFF, the music button's click prints no sound.
		Assert.DoesNotContain("sound:", Said());
		Assert.Equal("OFF", PlayerPrefs.GetString(Constants.MUSIC));
		Assert.True(GameObject.Find("BgSound").GetComponent<AudioSource>().mute);
		Host.Click(1060, 325);
		Assert.False(GameObject.Find("BgSound").GetComponent<AudioSource>().mute);
		Host.Click(1190, 70);
		Assert.False(Drawn("texture settingBg"));
	}

	[Fact]
	public void HelpButtonOpensAndClosesTheHelp () {
		Begin("Menu");
		Host.Wait(0);
		Host.Click(1070, 70);
		Assert.True(Drawn("texture helpTex at 60,180"));
		Host.Click(1070, 70);
		Assert.False(Drawn("texture helpTex"));
	}

	[Fact]
	public void BackOnAndroidOpensTheQuitDialog () {
		Begin("Menu");
		Host.Wait(0);
		Engine.Press(KeyCode.Escape);
		Host.Wait(0);
		Assert.False(Drawn("texture quit_bg"));
		Application.platform = RuntimePlatform.Android;
		Engine.Press(KeyCode.Escape);
		Host.Wait(0);
		Assert.True(Drawn("texture quit_bg"));
		Assert.Contains("sound: buttonClick", Said());
		Host.Click(780, 490);
		Assert.False(Drawn("texture quit_bg"));
		Assert.False(Engine.quit);
		Engine.Press(KeyCode.Escape);
		Host.Wait(0);
		Host.Click(500, 490);
		Assert.True(Engine.quit);
	}
}

public class ModeTests : Play {
	/// <summary>
	/// 2.1 s covers a result raised about 2 s after the hit plus the frame where GameController
	/// scores it.
	/// </summary>
	static void Shot (string name) {
		Host.Hit(name);
		Host.Wait(2.1f);
	}

	[Fact]
	public void ShotsScoreAndEndTheFirstPlayPicture () {
		Begin("Game", "TargetMode");
		Host.Wait(0.1f);
		Assert.True(Drawn("texture first"));
		Shot("TargetSmall");
		Assert.False(Drawn("texture first"));
		Shot("Goal");
		Shot("Keeper");
		// Small target 1000 plus goal 20 plus a keeper miss 0 gives 1020.
		Assert.Equal(1020, GameController.score);
		Assert.Equal("1020", Text("ScorePanel"));
	}

	[Fact]
	public void TimeAttackClockRunsTicksAndEnds () {
		Begin("Game", "TimeAttackMode");
		// A low stored high score, so the run's 10 points must replace it.
		PlayerPrefs.SetInt("time_high", 5);
		Host.Wait(4.9f);
		Assert.Equal("2 : 0", Text("TimePanel"));
		Host.Wait(1);
		var before = Mode.rem_time;
		Shot("TargetClock");
		Assert.InRange(Mode.rem_time - before, 7.8f, 8f);
		Host.Wait(Mode.rem_time + 0.5f);
		Assert.Equal(string.Join("", Enumerable.Range(1, 12).Reverse().Select(i => "sound: count" + i + "\n")),
			string.Join("", Said().Split('\n').Where(l => l.StartsWith("sound: count")).Select(l => l + "\n")));
		// The only points are the clock's 10 from GameController.
		Assert.Equal("YOUR SCORE IS 10 PTS", Text("GameOverPanel"));
		Assert.Equal(10, PlayerPrefs.GetInt("time_high"));
		Host.Wait(1);
		Assert.Equal(10, PlayerPrefs.GetInt("Gold"));
		Engine.Load("Game");
		Host.Wait(0);
		// A second run with three seconds left and no score must leave the high score at 10.
		Mode.rem_time = 3;
		Host.Wait(8);
		Assert.True(ModeController.isGameOver);
		Assert.Equal(10, PlayerPrefs.GetInt("time_high"));
	}

	[Fact]
	public void TargetModeBarLosesATenthAMissAndEnds () {
		Begin("Game", "TargetMode");
		Host.Wait(0.1f);
		Assert.Equal(640, ModeController.prog);
		Host.Hit("TargetSmall");
		// A small target hit shows this label while its result is pending.
		Until(() => Drawn("label 10% Increase"));
		Assert.True(Drawn("label 10% Increase"));
		Shot("Keeper");
		// A miss takes a tenth of the 1280 screen width: 640 - 128 = 512.
		Assert.Equal(512, ModeController.prog);
		// After replayy the next miss costs nothing, so the bar stays at 512.
		Mode.replayy();
		Shot("Keeper");
		Assert.Equal(512, ModeController.prog);
		Shot("Keeper");
		Shot("Keeper");
		Shot("Keeper");
		Assert.False(ModeController.isGameOver);
		// The three misses before gave 384, 256 and 128; this one reaches 0 and ends the game.
		Shot("Keeper");
		Assert.True(ModeController.isGameOver);
		Assert.Equal(0, ModeController.prog);
		Assert.Equal(1000, PlayerPrefs.GetInt("target_high"));
	}

	[Fact]
	public void RandomModeBarDrainsRefillsAndEnds () {
		Begin("Game", "RandomMode");
		Host.Wait(4.9f);
		Assert.Equal(1280, ModeController.prog);
		Host.Wait(2);
		// The bar drains about 10.67 a second, so two seconds take about 21.3.
		Assert.Equal(1280 - 2 * 10.67f, ModeController.prog, 2);
		Shot("Plus_ten");
		Assert.InRange(ModeController.prog, 1280 - 10.67f, 1280);
		// 1280 / 10.67 is about 120 s, so 125 s empties the bar.
		Host.Wait(125);
		Assert.True(ModeController.isGameOver);
		Assert.Equal(10, PlayerPrefs.GetInt("random_high"));
	}

	[Fact]
	public void PauseFreezesTheClockUntilResume () {
		Begin("Game", "TimeAttackMode");
		Host.Wait(6);
		// The pause button sits at 1200,60.
		Host.Click(1200, 60);
		var frozen = Mode.rem_time;
		Host.Wait(3);
		Assert.Equal(frozen, Mode.rem_time);
		Assert.Equal("YOUR SCORE IS 0 POINTS", Text("pausePanel"));
		GameObject.Find("ModeController").SendMessage("Resume");
		Host.Wait(1);
		Assert.False(Mode.pausePanel.activeSelf);
		// About one second runs after Resume, so the clock moves again.
		Assert.InRange(frozen - Mode.rem_time, 0.9f, 1.1f);
	}
}
