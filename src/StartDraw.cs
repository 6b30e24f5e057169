/*
 * Runs the game loop for a ball the camera scrolls down past, where the score is the distance
 * scrolled. Update spawns a drawing object per click, moves the camera and raises ball gravity
 * each frame in Play mode, and starts a three-second camera image effect at each multiple of 25
 * points. The public methods switch Mode between Play and Over, show and hide menus and ads, and
 * save best scores in PlayerPrefs under separate keys for normal and hard mode. Pausing sets
 * Time.timeScale to 0 and resuming sets it back to 1.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;

public class StartDraw : MonoBehaviour 
{
	public GameObject DrawingObjectPrefab;
	public GameObject DrawingObject;
	
	Drawer Draw;
	public Mode Mode;
	public GameObject PrefabBall;
	public Text PrefabPointText;
	public Text PrefabPointTextHS;
	/// <summary>
	/// Whole meters scrolled, recomputed every frame in Update and read by GameOver to decide on a
	/// new record.
	/// </summary>
	private int points;
	public Text GOPoints;
	public GameObject GORepeat;
	public GameObject GORepeat2;
	
	public GameObject StartGame;
	public GameObject Pause;
    public GameObject AdMob;

	
	public float CameraSpeed = 0.7F;
	        private AdMobPlugin plugin;
		private string lastError;
	
	/// <summary>
	/// Multiplies camera speed; startGame and restartGame reset it to 1, and Update raises it by
	/// 0.02 per second of play, so after 50 seconds the camera moves twice as fast.
	/// </summary>
	public float difficulty = 1.0F;
	
	public Effect effect;
	public GameObject camera;

	
	/// <summary>
	/// Set by PauseGame and cleared by ResumeGame; while it is true, clicks start no new drawing.
	/// </summary>
	public bool pause;

	public GoogleAnalyticsV3 googleAnalytics;

	/* HARD MODE */
	public bool hardMode;

	public GameObject hardModeBtn;
	
	public GameObject hardModeMsg;
	public float hardModeMult = 2f;
	
	/// <summary>
	/// Extra multiplier used only in hard mode: 1 normally, and hardModeMult (2 by default) after
	/// toggleHardMode.
	/// </summary>
	public float harder = 1f;

	
	void Awake()    //even earlier than Start
	{	
        if(PrefabBall == null)
        {
            Debug.Log("Ball prefab is not set");
            Debug.Break();
        }
		
		// A stored 0, which GetInt also returns when the key is absent, means sound on;
		// toggleSound writes 1 for off.
		if (PlayerPrefs.GetInt("SoundEnabled") == 0) { //if enabled
			AudioListener.pause = false;
		} else {
			AudioListener.pause = true;
		}
	}
		
	void Start()
	{
		plugin = AdMob.GetComponent<AdMobPlugin>();

        googleAnalytics.StartSession ();
		googleAnalytics.LogScreen ("Main Menu");

		
	}
	
	void Update() 
	{
		if (Mode == Mode.Play) {

			if (Input.GetMouseButtonDown (0) && !pause) {
				// Each click gets a fresh drawing object. Its "Clone" tag lets restartGame find
				// and destroy it, and it is destroyed after 15 seconds anyway.
				DrawingObject = Instantiate (DrawingObjectPrefab);
				DrawingObject.tag = "Clone";
				Destroy (DrawingObject, 15f);
				Draw = DrawingObject.GetComponent<Drawer> ();
				Draw.isMousePressed = true;
				// Clears any line state the new instance carries, so drawing starts from an empty
				// line.
				Draw.line.SetVertexCount (0);
				Draw.pointsList.RemoveRange (0, Draw.pointsList.Count);
			}
			
			if (hardMode) {
				// With harder at 2, the factor harder/15 is about 0.133. At difficulty 1 the
				// camera then descends about 0.093 units per second, against 0.7 in normal mode.
				float y = UnityEngine.Camera.main.transform.position.y - CameraSpeed * difficulty * (harder/15) * Time.smoothDeltaTime;
				UnityEngine.Camera.main.transform.position = new Vector3 (0, y, -10);
				difficulty += 0.02f * Time.smoothDeltaTime;
				
				// Ball gravity grows by harder × 0.001 per second, so the ball falls faster the
				// longer a run lasts.
				PrefabBall.gameObject.GetComponent<Rigidbody2D> ().gravityScale += Time.smoothDeltaTime * (harder * 0.001f);
			} else {
				float y = UnityEngine.Camera.main.transform.position.y - CameraSpeed * difficulty * Time.smoothDeltaTime;
				UnityEngine.Camera.main.transform.position = new Vector3 (0, y, -10);
				difficulty += 0.02f * Time.smoothDeltaTime;
				
				PrefabBall.gameObject.GetComponent<Rigidbody2D> ().gravityScale += Time.smoothDeltaTime * 0.001f;

			}
		}

		
		// The camera moves down from y 0, so the truncated absolute y is the score; for example, y
		// = -25.7 gives 25.
		points = (int)System.Math.Abs(UnityEngine.Camera.main.transform.position.y);
		
		PrefabPointText.text = string.Empty + points;
		
		// This compares against the best of the mode being played.
		if (PlayerPrefs.GetInt(hardMode ? "BestScoreHM" : "BestScore") < points) {
			// Once the run beats the stored best for the current mode, the best-score label shows
			// this marker instead of the number.
			PrefabPointTextHS.text = "^.^";    
		}
		
		// GetEffect sets effect as soon as it starts, so later frames at the same score start no
		// second effect. Random.Range with ints excludes its upper bound, so effect_id is 1, 2 or
		// 3.
		if (Mode == Mode.Play && points != 0 && points % 25 == 0 && effect == Effect.None) 
		{
			StartCoroutine (GetEffect (UnityEngine.Random.Range (1, 4)));
		}

		// Escape pauses or resumes during play; outside Play mode PauseGame calls ExitGame, so
		// Escape on other screens quits.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if( !pause )
			{
				PauseGame();
			}
			else if( pause )
			{
				ResumeGame();
			}
			
		}
	}
	
	/* Player pressed HARD MODE button */
	public void toggleHardMode()
	{
		// Flips hard mode and sets harder to match, and hardModeMsg visibility follows the mode.
		if(!hardMode)
		{
			hardMode = true;

			harder = hardModeMult;
			
			hardModeMsg.SetActive(true);
		}
		else
		{
			hardMode = false;

			harder = 1.0f;
			
			hardModeMsg.SetActive(false);
		}
	}
	
    /* Player pressed START */
	public void startGame ()
	{
		Mode = Mode.Play;
		
		Time.timeScale = 1f;
		
		difficulty = 1.0F;
		
        PrefabPointText.gameObject.SetActive(true);

        PrefabBall.gameObject.SetActive(true);
		
        PrefabBall.GetComponent<Rigidbody2D>().isKinematic = false;

        StartGame.SetActive(false);

        GORepeat2.SetActive(true);

		hardModeMsg.SetActive(false);
		
		hardModeBtn.SetActive(false);
		// The ad is loaded and then hidden during play; GameOver shows it.
		plugin.Load();
		plugin.Hide();

		
		// The best-score label is shown only when the current mode has a stored best above 0.
		if (PlayerPrefs.GetInt("BestScore") > 0 && !hardMode) {
			PrefabPointTextHS.gameObject.SetActive(true);
			PrefabPointTextHS.text = string.Empty + PlayerPrefs.GetInt ("BestScore");
		}

		if (PlayerPrefs.GetInt("BestScoreHM") > 0 && hardMode) {
			PrefabPointTextHS.gameObject.SetActive(true);
			PrefabPointTextHS.text = string.Empty + PlayerPrefs.GetInt ("BestScoreHM");
		}
		
		googleAnalytics.LogScreen ("Playing Game");

		
	}
	
	
    // Coroutine to get random effect
    IEnumerator GetEffect (int effect_id)
	{
        // Enables one image effect on the main camera for three seconds, then disables it. Setting
        // effect back to None lets Update trigger the next one. WaitForSeconds uses scaled time,
        // so a pause keeps the effect on.
        if (effect_id == 1)
        {
			effect = Effect.Vortex;
			UnityEngine.Camera.main.gameObject.GetComponent<UnityStandardAssets.ImageEffects.Vortex>().enabled = true;
            yield return new WaitForSeconds(3.0f);
			UnityEngine.Camera.main.gameObject.GetComponent<UnityStandardAssets.ImageEffects.Vortex>().enabled = false;
        }
		else if(effect_id == 2)
		{
			effect = Effect.Noise;
			UnityEngine.Camera.main.gameObject.GetComponent<UnityStandardAssets.ImageEffects.NoiseAndScratches>().enabled = true;
			yield return new WaitForSeconds(3.0f);
			UnityEngine.Camera.main.gameObject.GetComponent<UnityStandardAssets.ImageEffects.NoiseAndScratches>().enabled = false;
		}
		else
		{
			effect = Effect.Blur;
			UnityEngine.Camera.main.gameObject.GetComponent<UnityStandardAssets.ImageEffects.MotionBlur>().enabled = true;
			yield return new WaitForSeconds(3.0f);
			UnityEngine.Camera.main.gameObject.GetComponent<UnityStandardAssets.ImageEffects.MotionBlur>().enabled = false;
		}
		effect = Effect.None;
    }
	
	
	/* Player pressed RESTART (from game over screen) */
	public void restartGame ()
	{
		Debug.Log("Restart Game");

		difficulty = 1.0F;

		Time.timeScale = 1f;

		// Unlike startGame, this puts ball, camera and gravity back to their starting values; the
		// camera at y 0 brings the score back to 0.
		PrefabBall.gameObject.GetComponent<Rigidbody2D>().gravityScale = 0.3f;

		UnityEngine.Camera.main.transform.position = new Vector3 (0, 0, -10);

		PrefabBall.transform.position = new Vector3 (0, 4, 0);

		Mode = Mode.Play;

        PrefabBall.gameObject.SetActive(true);
		
        PrefabPointText.gameObject.SetActive(true);

		hardModeMsg.SetActive(false);
		
		hardModeBtn.SetActive(false);

        PrefabBall.GetComponent<Rigidbody2D>().isKinematic = false;

        GORepeat.SetActive(false);

        GORepeat2.SetActive(true);

		// Destroy every clone with "Clone" tag (check PrefabBall, PrefabStorage prefabs and it's clone)
		GameObject[] gameObjects = GameObject.FindGameObjectsWithTag ("Clone");
		
		// Removes the drawing objects and any other objects tagged "Clone" left over from the
		// previous run.
		for (var i = 0; i < gameObjects.Length; i ++)
			Destroy (gameObjects[i]);

		plugin.Load();
		plugin.Hide();
		
		// Resets effect so the 25-point trigger can fire in the new run.
		effect = Effect.None;

		if (PlayerPrefs.GetInt("BestScore") > 0 && !hardMode) {
			PrefabPointTextHS.gameObject.SetActive(true);
			PrefabPointTextHS.text = string.Empty + PlayerPrefs.GetInt ("BestScore");
		}
		
		if (PlayerPrefs.GetInt("BestScoreHM") > 0 && hardMode) {
			PrefabPointTextHS.gameObject.SetActive(true);
			PrefabPointTextHS.text = string.Empty + PlayerPrefs.GetInt ("BestScoreHM");
		}

		googleAnalytics.LogScreen ("Playing Game, after restart");

	}

    /* On gameover */
    public void GameOver()
    {
		plugin.Show();

        Mode = Mode.Over;	
		
        PrefabBall.gameObject.SetActive(false);
	
        PrefabPointTextHS.gameObject.SetActive(false);
		
        PrefabPointText.gameObject.SetActive(false);

        GORepeat.SetActive(true);

        GORepeat2.SetActive(false);

		if (hardMode) {
			hardModeMsg.SetActive(true);
		}

		hardModeBtn.SetActive(true);
		
        // Making the ball kinematic stops physics from moving it while the game-over screen is up.
        PrefabBall.GetComponent<Rigidbody2D>().isKinematic = true;

		if (hardMode) {
			// GetInt returns 0 when the key is absent, so with no stored best any positive score
			// gets here. HasKey then tells a first record, shown as "Held for", apart from beating
			// an earlier one. A score of 0 with no key saves nothing.
			if (PlayerPrefs.GetInt ("BestScoreHM") < points) {
				
				if (PlayerPrefs.HasKey ("BestScoreHM")) {
					GOPoints.text = "New record with " + points + " meters!";
					googleAnalytics.LogEvent ("Record", "Hightscore", "New hard mode record", points);
				} else {
					GOPoints.text = "Held for " + points + " meters";
					googleAnalytics.LogEvent ("Record", "Hightscore", "First hard mode record", points);
				}
				
				PlayerPrefs.SetInt ("BestScoreHM", points);
				
			} else {
				GOPoints.text = "Held for " + points + " meters";
			}
			
			GOPoints.color = new Color (1.0F, 0.0F, 0.0F, 1.0F); // red
		} else {
			if (PlayerPrefs.GetInt ("BestScore") < points) {
				if (PlayerPrefs.HasKey ("BestScore")) {
					GOPoints.text = "New record with " + points + " meters!";
					googleAnalytics.LogEvent ("Record", "Hightscore", "New record", points);
				} else {
					GOPoints.text = "Held for " + points + " meters";
					googleAnalytics.LogEvent ("Record", "Hightscore", "First record", points);
				}

				PlayerPrefs.SetInt("BestScore", points);

			} else {
				GOPoints.text = "Held for " + points + " meters"; 
			}
			
			GOPoints.color = new Color (0.34F, 0.57F, 1.0F, 1.0F); // blue

		}

		googleAnalytics.LogScreen ("Game Over Screen");
    }
	
	public void toggleSound()
	{
		// Writes the inverted flag that Awake reads: 0 for sound on, 1 for off.
		if (AudioListener.pause) {
			// Turn 'ON' the sound
			AudioListener.pause = false;
			PlayerPrefs.SetInt("SoundEnabled",0);
		} else {
			// Turn 'OFF' the sound
			AudioListener.pause = true;
			PlayerPrefs.SetInt("SoundEnabled",1);
		}
	}

	public void ExitGame ()
	{
		Debug.Log("Exit");
		
		// Ends the analytics session begun in Start before quitting.
		googleAnalytics.StopSession ();
		
		Application.Quit ();
	}

    // Pause
    public void PauseGame()
    {
		// Pausing applies only in Play mode; on any other screen the same call quits the game.
		if (Mode == Mode.Play) 
		{
			pause = true;
			Pause.gameObject.SetActive(true);
			GORepeat2.SetActive(false); // MENU
			hardModeMsg.SetActive(true);
			
			Debug.Log("Pause");
			// A timeScale of 0 freezes physics and scaled-time waits; ResumeGame restores it to 1.
			Time.timeScale = 0;
			googleAnalytics.LogScreen ("Game Paused");
		}
		else
		{
            ExitGame();
		}
	}

	// Continue Game
	public void ResumeGame ()
	{
		pause = false;
		googleAnalytics.LogScreen ("Playing Game after pause");
		Pause.gameObject.SetActive(false);
		GORepeat2.SetActive(true);
		hardModeMsg.SetActive(false);

		Time.timeScale = 1;
	}
}
