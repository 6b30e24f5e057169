// The example stands in for the Unity host: it builds the game's scene in code, as the scene
// would hold it, runs its frames at 60 a second and turns typed commands into a player's input.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class Program
{
	/// <summary>
	/// Created by BuildScene and read by Run, Show and the tests, so it always refers to the latest
	/// scene.
	/// </summary>
	public static StartDraw game;
	public static GameObject label;

	/// <summary>
	/// Each input line runs as one command and prints a status line; the loop ends at end of input
	/// or once Application.hasQuit is set.
	/// </summary>
	public static void Main()
	{
		BuildScene();
		string command;
		while (!Application.hasQuit && (command = Console.ReadLine()) != null)
		{
			Run(command);
			Console.WriteLine(Show());
		}
	}

	/// <summary>
	/// A panel created hidden keeps its components' Awake waiting: AddComponent wakes components
	/// only on active objects.
	/// </summary>
	static GameObject Panel(string name, bool shown)
	{
		GameObject panel = new GameObject(name);
		panel.SetActive(shown);
		return panel;
	}

	public static StartDraw BuildScene()
	{
		// Clearing first lets BuildScene run again as a fresh launch, dropping old objects, timers
		// and coroutines and resetting time, time scale and the quit flag.
		Host.Clear();
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -10);
		cam.AddComponent<Camera>();
		cam.AddComponent<Vortex>().enabled = false;
		cam.AddComponent<NoiseAndScratches>().enabled = false;
		cam.AddComponent<MotionBlur>().enabled = false;

		GameObject ball = Panel("ball", false);
		ball.transform.position = new Vector3(0, 4, 0);
		Rigidbody2D body = ball.AddComponent<Rigidbody2D>();
		body.gravityScale = 0.3f;
		body.isKinematic = true;

		// The stroke prefab is an asset, not a live part of the scene.
		GameObject stroke = Panel("stroke", false);
		stroke.AddComponent<LineRenderer>();
		stroke.AddComponent<EdgeCollider2D>();
		stroke.AddComponent<Drawer>();

		label = new GameObject("label");
		label.AddComponent<TextMesh>();
		label.AddComponent<TextMeshSharpener>();
		label.AddComponent<ToScreen>();

		// Hidden until every field below is set, so StartDraw wakes, at SetActive(true), with all
		// of them in place; the frame after that runs Start and one Update.
		GameObject host = Panel("StartDraw", false);
		game = host.AddComponent<StartDraw>();
		game.DrawingObjectPrefab = stroke;
		game.PrefabBall = ball;
		game.PrefabPointText = Panel("score", false).AddComponent<Text>();
		game.PrefabPointTextHS = Panel("best", false).AddComponent<Text>();
		game.GOPoints = Panel("message", true).AddComponent<Text>();
		game.GORepeat = Panel("GORepeat", false);
		game.GORepeat2 = Panel("GORepeat2", false);
		game.StartGame = Panel("StartGame", true);
		game.Pause = Panel("Pause", false);
		game.AdMob = new GameObject("AdMob");
		game.AdMob.AddComponent<AdMobPlugin>();
		game.googleAnalytics = new GameObject("analytics").AddComponent<GoogleAnalyticsV3>();
		game.camera = cam;
		game.hardModeBtn = Panel("hardModeBtn", true);
		game.hardModeMsg = Panel("hardModeMsg", false);
		host.SetActive(true);
		Host.Frame(1 / 60f);
		return game;
	}

	// One typed command is one frame of input; wait runs S seconds of frames.
	public static void Run(string command)
	{
		// With a position, the pointer moves in screen pixels before the verb acts; an unknown
		// verb such as "drag 360 600" only moves it.
		string[] words = command.Split(' ');
		if (words.Length == 3)
			Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
		switch (words[0])
		{
			case "press": Input.buttonDown = true; break;
			case "release": Input.buttonUp = true; break;
			case "escape": Input.escapeDown = true; break;
			case "wait":
				// Starting at 1 leaves the last frame to the end of Run: "wait 2" runs 119 frames
				// here plus 1, which makes 120 frames of 1/60 s.
				for (int i = 1; i < float.Parse(words[1]) * 60; i++)
					Host.Frame(1 / 60f);
				break;
			case "fall":
				// The scene's trigger below the view calls GameOver when the ball drops into it.
				if (game.PrefabBall.activeSelf)
				{
					game.PrefabBall.transform.position = new Vector3(0, Camera.main.transform.position.y - 6, 0);
					game.GameOver();
				}
				break;
			// Click skips hidden buttons, so these commands do nothing unless their button is
			// shown.
			case "start": Click(game.StartGame, game.startGame); break;
			case "hard": Click(game.hardModeBtn, game.toggleHardMode); break;
			case "menu": Click(game.GORepeat2, game.PauseGame); break;
			case "resume": Click(game.Pause, game.ResumeGame); break;
			case "restart": Click(game.GORepeat, game.restartGame); break;
			case "sound": game.toggleSound(); break;
			case "exit": game.ExitGame(); break;
		}
		// This frame also clears the one-frame press, release and escape flags.
		Host.Frame(1 / 60f);
	}

	static void Click(GameObject button, Action click)
	{
		if (button.activeSelf)
			click();
	}

	public static string Show()
	{
		GameObject[] parts = { game.StartGame, game.hardModeBtn, game.hardModeMsg, game.PrefabBall, game.PrefabPointText.gameObject,
			game.PrefabPointTextHS.gameObject, game.GORepeat, game.GORepeat2, game.Pause };
		// "over" shows the message text and colour only while GORepeat is active; "stroke" lists
		// the current stroke's points or "none".
		return string.Format("{0}{1} | score {2} best {3} | over {4} | shown: {5} | effect {6} | paused {7} | muted {8} | stroke {9} | label {10} font {11}",
			game.Mode, game.hardMode ? " hard" : "", game.PrefabPointText.text, game.PrefabPointTextHS.text, game.GORepeat.activeSelf ? game.GOPoints.text + " " + game.GOPoints.color : "-",
			string.Join(" ", parts.Where(p => p.activeSelf).Select(p => p.name)), game.effect, game.pause, AudioListener.pause,
			game.DrawingObject ? string.Join(" ", game.DrawingObject.GetComponent<Drawer>().pointsList) : "none",
			label.transform.position, label.GetComponent<TextMesh>().fontSize);
	}
}
