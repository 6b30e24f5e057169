/*
 * Plays the example game through Program's commands and checks StartDraw's state, the saved prefs
 * and the plug-ins' console output. The tests run one at a time because they share Program.game,
 * the host's static lists, the Input flags and PlayerPrefs.txt in the working folder. SinkTo sets
 * the camera's depth directly instead of waiting for it, and FallFrom ends a game at a chosen
 * depth.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads the example's scene afresh, with nothing saved, and plays it by typed commands.
public class GameTests
{
	/// <summary>
	/// Read through Program.game each time, so after a "launch" it is the new scene's StartDraw.
	/// </summary>
	static StartDraw game { get { return Program.game; } }

	public GameTests()
	{
		File.Delete("PlayerPrefs.txt");
		Play("launch");
	}

	static string Play(params string[] commands)
	{
		// "launch" rebuilds the scene. The returned text holds plug-in and Debug.Log output, since
		// Run prints no status line.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		foreach (string command in commands)
			if (command == "launch")
				Program.BuildScene();
			else
				Program.Run(command);
		Console.SetOut(console);
		return log.ToString();
	}

	static float CameraY { get { return Camera.main.transform.position.y; } }

	static void SinkTo(float y) { Camera.main.transform.position = new Vector3(0, y, -10); }

	static string FallFrom(float y)
	{
		SinkTo(y);
		// The short wait lets the score catch up with the new depth before the fall: -12.5 m
		// becomes a score of 12.
		return Play("wait 0.1", "fall");
	}

	static float Gravity { get { return game.PrefabBall.GetComponent<Rigidbody2D>().gravityScale; } }

	[Fact]
	public void LaunchIsAudibleWithNothingSavedAndStartsAnalyticsAndTheAd()
	{
		AudioListener.pause = true;
		string log = Play("launch");
		Assert.False(AudioListener.pause);
		Assert.Contains("[analytics] session started", log);
		Assert.Contains("[ad] banner loaded", Play("start"));
	}

	[Fact]
	public void SoundToggleIsSavedAndReadAtTheNextLaunch()
	{
		Play("sound");
		Assert.True(AudioListener.pause);
		Assert.Equal(1, PlayerPrefs.GetInt("SoundEnabled"));
		AudioListener.pause = false;
		Play("launch");
		Assert.True(AudioListener.pause);
		Play("sound");
		Assert.False(AudioListener.pause);
		Assert.Equal(0, PlayerPrefs.GetInt("SoundEnabled"));
	}

	[Fact]
	public void StartPlaysAndShowsOnlyTheModesBest()
	{
		Play("start");
		Assert.Equal(Mode.Play, game.Mode);
		Assert.True(game.PrefabBall.activeSelf && game.PrefabPointText.gameObject.activeSelf);
		Assert.False(game.StartGame.activeSelf || game.hardModeBtn.activeSelf || game.PrefabPointTextHS.gameObject.activeSelf);
		PlayerPrefs.SetInt("BestScore", 7);
		PlayerPrefs.SetInt("BestScoreHM", 9);
		Play("launch");
		Play("hard", "start");
		// With bests 7 and 9, hard mode shows 9. At 8.5 m the score 8 beats 7 but not 9, and at
		// 10.5 m, 10 beats 9.
		Assert.Equal("9", game.PrefabPointTextHS.text);
		// The record marker follows the hard-mode best, not the lower normal one.
		SinkTo(-8.5f);
		Play("wait 0.1");
		Assert.Equal("9", game.PrefabPointTextHS.text);
		SinkTo(-10.5f);
		Play("wait 0.1");
		Assert.Equal("^.^", game.PrefabPointTextHS.text);
	}

	[Fact]
	public void PressDrawsACloneStrokeThatFollowsTheDragUntilReleaseAndGoesAfter15s()
	{
		// Two points come from the press and the drag; after the release, the drag to (0, 0) adds
		// none.
		Play("start", "press 300 500", "drag 360 600", "release", "drag 0 0");
		Drawer stroke = game.DrawingObject.GetComponent<Drawer>();
		Assert.Equal("Clone", game.DrawingObject.tag);
		Assert.Equal(2, stroke.pointsList.Count);
		Assert.Equal(stroke.pointsList, stroke.line.positions);
		// 360 of 600 pixels is 0.6 of the viewport, and (0.6 − 0.5) × 6 m of view width gives x =
		// 0.6.
		Assert.Equal(0.6f, stroke.GetComponent<EdgeCollider2D>().points[1].x, 3);
		Play("wait 15");
		Assert.Empty(GameObject.FindGameObjectsWithTag("Clone"));
	}

	[Fact]
	public void CameraSinksEverFasterAndTheScoreIsTheMetresSunk()
	{
		PlayerPrefs.SetInt("BestScore", 3);
		Play("start", "wait 10");
		// 0.7 × (1 + 0.02 t) a second sinks 7.7 m in 10 s.
		Assert.Equal(-7.7f, CameraY, 1);
		// Difficulty 1.2 is 1 + 0.02 × 10 s; the score 7 is the 7.7 m sunk, cut to whole metres,
		// which is above the saved best 3.
		Assert.Equal(1.2f, game.difficulty, 2);
		Assert.Equal(0.31f, Gravity, 3);
		Assert.Equal("7", game.PrefabPointText.text);
		Assert.Equal("^.^", game.PrefabPointTextHS.text);
	}

	[Fact]
	public void HardModeTogglesItsMessageAndSinksSlowerWithFasterGravity()
	{
		Play("hard");
		Assert.True(game.hardModeMsg.activeSelf);
		Play("hard");
		Assert.False(game.hardModeMsg.activeSelf);
		Play("hard", "start", "wait 10");
		// Hard mode sinks at 2/15 of the normal speed: 7.7 × 2/15 ≈ 1.03 m in 10 s.
		Assert.Equal(-7.7f * 2 / 15, CameraY, 2);
		Assert.Equal(0.32f, Gravity, 3);
	}

	[Fact]
	public void EachMultipleOf25TurnsOneEffectOnFor3Seconds()
	{
		Behaviour[] effects = { Camera.main.GetComponent<Vortex>(), Camera.main.GetComponent<NoiseAndScratches>(), Camera.main.GetComponent<MotionBlur>() };
		Play("start");
		// 25.5 m gives a score of 25. After 1 s one effect runs, and 2.5 s later, 3.5 s in, it has
		// ended.
		SinkTo(-25.5f);
		// The score stays 25 for some 40 frames; a running effect is not started again.
		Play("wait 1");
		Assert.NotEqual(Effect.None, game.effect);
		Assert.Equal(1, effects.Count(e => e.enabled));
		Play("wait 2.5");
		Assert.Equal(Effect.None, game.effect);
		Assert.Equal(0, effects.Count(e => e.enabled));
	}

	[Fact]
	public void EscapeOrMenuPausesEverythingAndEscapeOrResumeGoesOn()
	{
		Play("start", "escape");
		Assert.True(game.pause && game.Pause.activeSelf);
		// A time scale of 0 makes each frame's game time 0, so the camera holds still; the test
		// also expects a press to draw nothing while paused.
		Assert.Equal(0f, Time.timeScale);
		float y = CameraY;
		Play("wait 2", "press 300 500");
		Assert.Equal(y, CameraY);
		Assert.Null(game.DrawingObject);
		Play("escape");
		Assert.False(game.pause || game.Pause.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Play("menu");
		Assert.True(game.pause);
		Play("resume");
		Assert.False(game.pause);
	}

	[Fact]
	public void ExitAndEscapeOutsidePlayStopAnalyticsAndQuit()
	{
		Assert.Contains("[analytics] session stopped", Play("escape"));
		Assert.True(Application.hasQuit);
		Play("launch");
		Assert.Contains("[analytics] session stopped", Play("exit"));
		Assert.True(Application.hasQuit);
	}

	[Fact]
	public void GameOverInNormalModeSavesOnlyABeatenBestInBlue()
	{
		Play("start");
		// A first game with nothing saved logs "First record". Then 20 beats 12 and is saved,
		// while 5 leaves it, and the hard-mode key is never written.
		string log = FallFrom(-12.5f);
		Assert.Equal("Held for 12 meters", game.GOPoints.text);
		Assert.Contains("First record", log);
		Assert.Contains("[ad] banner shown", log);
		Assert.Equal(new Color(0.34F, 0.57F, 1.0F, 1.0F), game.GOPoints.color);
		Assert.True(game.GORepeat.activeSelf && game.PrefabBall.GetComponent<Rigidbody2D>().isKinematic);
		Play("restart");
		FallFrom(-20.5f);
		Assert.Equal("New record with 20 meters!", game.GOPoints.text);
		Play("restart");
		FallFrom(-5.5f);
		Assert.Equal("Held for 5 meters", game.GOPoints.text);
		Assert.Equal(20, PlayerPrefs.GetInt("BestScore"));
		Assert.False(PlayerPrefs.HasKey("BestScoreHM"));
	}

	[Fact]
	public void GameOverInHardModeKeepsItsOwnBestInRed()
	{
		PlayerPrefs.SetInt("BestScore", 30);
		Play("hard", "start");
		// The normal best of 30 does not count here: the hard best starts empty, and 9 then beats
		// 8.
		Assert.Contains("First hard mode record", FallFrom(-8.5f));
		Assert.Equal("Held for 8 meters", game.GOPoints.text);
		Assert.Equal(new Color(1.0F, 0.0F, 0.0F, 1.0F), game.GOPoints.color);
		Play("restart");
		FallFrom(-9.5f);
		Assert.Equal("New record with 9 meters!", game.GOPoints.text);
		Assert.Equal(9, PlayerPrefs.GetInt("BestScoreHM"));
		Assert.Equal(30, PlayerPrefs.GetInt("BestScore"));
	}

	[Fact]
	public void RestartPutsCameraBallAndGravityBackAndClearsTheStrokes()
	{
		// Only 5 s pass, short of a stroke's 15 s life, so its removal here is not the timed one.
		Play("start", "press 300 500", "release", "wait 5", "fall", "restart");
		Assert.Equal(Mode.Play, game.Mode);
		Assert.Equal(0f, CameraY, 1);
		Assert.Equal(4f, game.PrefabBall.transform.position.y);
		Assert.Equal(0.3f, Gravity, 3);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Clone"));
	}

	[Fact]
	public void LabelFontFollowsTheViewportHeightAndTheLabelItsViewportPoint()
	{
		TextMesh text = Program.label.GetComponent<TextMesh>();
		Assert.Equal(0.05f, text.characterSize, 4);
		// Font size follows pixel height: 2560 at 1000 px, 1280 at 500 px.
		Assert.Equal(2560, text.fontSize);
		Camera.main.pixelHeight = 500;
		SinkTo(-7f);
		Play("wait 0.1");
		Assert.Equal(1280, text.fontSize);
		Assert.Equal(new Vector3(0, -7f, -9f), Program.label.transform.position);
	}
}
