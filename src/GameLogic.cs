/*
 * Central state machine for a run: it sets frame rate and time scale, moves state from Menu to
 * GameRunning to GameOver, and fans each transition out to the singleton managers in a fixed
 * order. Start loads saved data and opens the menu, GameInit resets every subsystem, and GameStart
 * raises the time scale and starts them. GameOver slows time and, after a short delay and an
 * optional interstitial ad, calls DoGameOver to notify them all.
 */
using UnityEngine;
using System.Collections;

public class GameLogic : MonoBehaviour {

	public static GameLogic Instance;

	public bool isLandscape;
    public bool forceLanguage;
    public SystemLanguage systemLanguage;
    public STATE state;
    public bool doCarMoveForward;
    public Transform spawnPointPlayer;
    public Light gameLight;


    public float currentTimeScale = 1f;
    public float menuTimeScale = 1f;
    public float gameTimeScale = 1.4f;
    public float gameOverTimeScale = 0.5f;
    private bool pressedAndroidBack = false;


	void Awake () 
	{
		Instance = this;

        if (!forceLanguage)
        {
            systemLanguage = Application.systemLanguage;
        }

        // Time
        currentTimeScale = menuTimeScale;
        Time.timeScale = currentTimeScale;

        // Performances
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Application.targetFrameRate = 60;
        QualitySettings.antiAliasing = 2;
        gameLight.shadows = LightShadows.None;
	}


	private void Start ()
	{
		ScoreManager.Instance.LoadData();
		MenuStart();
	}


	void Update () 
	{
		// Reset every frame so the car only accelerates on frames where the game is running and a
		// touch is held.
		doCarMoveForward = false;

		if (state == STATE.GameRunning && InputHandler.Instance.touchDown)
		{
			doCarMoveForward = true;
			MessageHowTo.Instance.OnCarAccelerate();
		}

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if(pressedAndroidBack == false)
            {
                // Escape arms a two-second window in which a second press quits; WaitForSeconds
                // follows Time.timeScale, so at gameTimeScale 1.4 the window is about 1.43 real
                // seconds.
                StartCoroutine(PressedAndroidBackButton());
                AndroidToast.ShowToastNotification("Press Again to Quit Game");
            }
            else
            {
                Application.Quit();
            }
        }
   }

    IEnumerator PressedAndroidBackButton()
    {
        pressedAndroidBack = true;
        yield return new WaitForSeconds(2f);
        pressedAndroidBack = false;
    }

	private void MenuStart () 
	{
		ScoreManager.Instance.CoinUpdate();
		MenuLogic.Instance.ShowPanelMenu(true);
		state = STATE.Menu;
	}


	public void GameInit () 
	{
        // Time
        currentTimeScale = menuTimeScale;
        Time.timeScale = currentTimeScale;

        // Sub
		ScreenshotManager.Instance.OnGameInit();
		WordBonusManager.Instance.OnGameInit();
		AdsManager.Instance.OnGameInit();
		FXExplosion.Instance.OnGameInit();
		ForegroundCycle.Instance.OnGameInit();
		BackgroundCycle.Instance.OnGameInit();
		MessageHowTo.Instance.OnGameInit();
        HudNewHighScore.Instance.OnGameInit();
        EggExplode.Instance.OnGameInit();
        LevelSectionManager.Instance.OnGameInit();
        // Car is initialised before GameCamera, whose OnGameInit reads the car's transform and
        // rigidbody to place itself.
        Car.Instance.OnGameInit(spawnPointPlayer.position);
        GameCamera.Instance.OnGameInit();
	}

	public void GameStart ()
	{
        // Time
        currentTimeScale = gameTimeScale;
        Time.timeScale = currentTimeScale;

		WordBonusManager.Instance.OnGameStart();
		SoundManager.Instance.PlayGameStart();
		ScoreManager.Instance.OnGameStart();
		AdsManager.Instance.OnGameStart();
		ForegroundCycle.Instance.OnGameStart();
		BackgroundCycle.Instance.OnGameStart();
        LevelSectionManager.Instance.OnGameStart();
        Car.Instance.OnGameStart();
        GameCamera.Instance.OnGameStart();
		MenuLogic.Instance.OnGameStart();
		MenuLogic.Instance.UpdateGame();
		state = STATE.GameRunning;
	}


	public void GameOver () 
	{
		// Only a running game can end, so repeated calls during the delay or after the run are
		// ignored.
		if (state == STATE.GameRunning)
		{
            // Time
            currentTimeScale = gameOverTimeScale;
            Time.timeScale = currentTimeScale;

			state = STATE.GameOver;

			if (AdsManager.Instance.WillShowInterstialAd())
			{
				CancelInvoke("ShowInterstitialAd");
				// Invoke uses scaled time, so at gameOverTimeScale 0.5 the 0.4-second delay lasts
				// 0.8 real seconds; cancelling first keeps a single pending call.
				Invoke("ShowInterstitialAd", 0.4f);
			}
			else
			{
				CancelInvoke("DoGameOver");
				Invoke("DoGameOver", 0.4f);
			}
		}
	}


	void ShowInterstitialAd ()
	{
		AdsManager.Instance.ShowInterstitalAd();
		DoGameOver();
	}

	private void DoGameOver ()
	{
		AdsManager.Instance.OnGameOver ();
		WordBonusManager.Instance.OnGameOver();
		ScoreManager.Instance.OnGameOver();
		Car.Instance.OnGameOver ();
        Car.Instance.eggAttached.OnGameOver();
		ForegroundCycle.Instance.OnGameOver ();
		BackgroundCycle.Instance.OnGameOver ();
		MessageHowTo.Instance.OnGameOver();
		ScreenshotManager.Instance.CaptureWithDelay();
        SoundManager.Instance.PlayGameOver();
        GameCamera.Instance.OnGameOver();
		MenuLogic.Instance.OnGameOver();	
	}
    
    /// <summary>
    /// While in HeroSelection, InputHandler skips its input handling entirely.
    /// </summary>
    public enum STATE { None, Menu, GameRunning, GameOver, HeroSelection}
}
