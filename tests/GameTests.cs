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
	static StartDraw game { get { return Program.game; } }

	public GameTests()
	{
		File.Delete("PlayerPrefs.txt");
		Play("launch");
	}

	static string Play(params string[] commands)
	{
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
		return Play("wait 0.1", "fall");
	}

	static float Gravity { get { return game.PrefabBall.GetComponent<Rigidbody2D>().gravityScale; } }

	[Fact]
	public void LabelFontFollowsTheViewportHeightAndTheLabelItsViewportPoint()
	{
		TextMesh text = Program.label.GetComponent<TextMesh>();
		Assert.Equal(0.05f, text.characterSize, 4);
		Assert.Equal(2560, text.fontSize);
		Camera.main.pixelHeight = 500;
		SinkTo(-7f);
		Play("wait 0.1");
		Assert.Equal(1280, text.fontSize);
		Assert.Equal(new Vector3(0, -7f, -9f), Program.label.transform.position);
	}
}
