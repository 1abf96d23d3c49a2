/*
 * Plays whole runs through the shared Play helpers: what a fresh data folder shows on the menu,
 * what starts a game and what does not, driving, scoring, coins, the ways a run ends, retry, the
 * back key and French texts. The game is driven by text commands to a Host and checked through its
 * screen text, the log lines in Debug.lines and the managers' fields. Tests that pass the same
 * data folder to a later Menu or Running call check what was saved.
 */
using System.Globalization;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// A run from the menu to the game over and back: jobs 1 to 10, 18 and 19.
/// </summary>
public class RunTests
{
	[Fact]
	public void StartShowsTheMenuWithTheIceSceneryAndTheCarAtTheSpawnPoint ()
	{
		Host h = Menu();
		string screen = h.Screen();

		// The screen opens with a status line: state, score, best, coins, and the car and egg
		// positions, the car 2 up and the egg 3.2 up at the spawn point.
		Assert.StartsWith("state Menu | score 0 | best 0 | coins 0 | car (0.0, 2.0, 0.0) | egg (0.0, 3.2, 0.0)", screen);
		Assert.Contains("BestScore \"BEST SCORE : 0\"", screen);
		Assert.Contains("PlayCount \"GAMES PLAYED : 0\"", screen);
		Assert.Contains("CoinTotal \"0\"", screen);
		Assert.Contains("MenuEnvIce", screen);
		Assert.DoesNotContain("MenuEnvSand", screen);
		Assert.Contains("SoundOn", screen);
		Assert.Contains("SpriteNoAds\n", screen);
	}

	[Fact]
	public void TapStartsTheGameWithTheFirstTutorialMessage ()
	{
		Host h = Running();

		Assert.Equal(GameLogic.STATE.GameRunning, GameLogic.Instance.state);
		Assert.Equal("0", Text("Score"));
		Assert.Equal("BEST 0", Text("Best"));
		Assert.Equal("HOLD TO DRIVE", Text("HowTo1"));
		Assert.True(Logged("sound GameStart"));
	}

	[Fact]
	public void TapsDuringTheFadeOnTheTopTenthOrOnTheUIDoNotStart ()
	{
		Host h = new Host(NewData());
		// A new Host gets no wait, so this tap falls during the opening fade and the menu stays.
		h.Do("tap");
		Assert.Equal(GameLogic.STATE.Menu, GameLogic.Instance.state);

		// After the fade, a tap high on the screen and a click on a menu button both leave the
		// game on the menu.
		h.Do("wait 1", "tap 360 1200", "click MenuLeaderboard");
		Assert.Equal(GameLogic.STATE.Menu, GameLogic.Instance.state);
	}

	[Fact]
	public void TheFirstTapAfterComingBackFromTheShopStartsTheGame ()
	{
		Host h = Menu();
		h.Do("click MenuShop", "click ShopBack", "wait 1", "tap");
		Assert.Equal(GameLogic.STATE.GameRunning, GameLogic.Instance.state);
	}

	[Fact]
	public void HoldingDrivesTheGroundedWheelsAndRaisesTheEnginePitchThenTheTutorialMovesOn ()
	{
		Host h = Running();
		// Only the back wheel touches the ground before holding, so only it is checked for drive.
		h.Do("collide WheelBack Ground 1", "hold", "wait 0.5");

		Assert.Equal(Car.Instance.wheelSpeed, Car.Instance.wheelBack.rb.angularVelocity);
		float pitch = Car.Instance.carEngineAudioSource.pitch;
		// The pitch is passed as the failure message so a failed run shows its value.
		Assert.True(pitch > 1.5f, pitch.ToString());

		h.Do("release", "wait 0.2");
		Assert.True(Car.Instance.carEngineAudioSource.pitch < pitch);

		// The first tutorial line goes about 1.7 s after the hold began, and the second goes after
		// 2 s more.
		h.Do("wait 1");
		Assert.False(h.Shown("HowTo1"));
		Assert.Equal("KEEP THE EGG ON THE CAR", Text("HowTo2"));
		h.Do("wait 2");
		Assert.False(h.Shown("HowTo2"));
	}

	[Fact]
	public void WheelsInTheAirAreNotDriven ()
	{
		Host h = Running();
		// No wheel has touched the ground here, so ten frames of holding leave the front wheel
		// still.
		h.Do("hold", "frames 10");

		Assert.Equal(0f, Car.Instance.wheelFront.rb.angularVelocity);
	}

	[Fact]
	public void AFlagScoresItsNumberWithTheNewHighScoreBanner ()
	{
		Host h = Running();
		h.Do("trigger Egg section0/Flag2");

		// The flag pays its own number, 2, with the score sound.
		Assert.Equal("2", Text("Score"));
		Assert.True(Logged("sound Score"));
		Assert.Contains("NewHighScore (UINewHighScoreShow)", h.Screen());
	}

	[Fact]
	public void ASecondPassOrADeadEggScoresNothing ()
	{
		Host h = Running();
		h.Do("trigger Egg section0/Flag1", "trigger Egg section0/Flag1");
		// The second trigger on the same flag gives no second score sound.
		Assert.Equal(1, Count("sound Score"));

		// After the egg enters the dead zone a flag scores nothing, so the score stays at 1.
		h.Do("trigger Egg DeadZone", "trigger Egg section0/Flag2");
		Assert.Equal(1, ScoreManager.Instance.playerScore);
		Assert.Equal(1, Count("sound Score"));
	}

	[Fact]
	public void CoinsCountWithARisingPopupAreKeptAtGameOverAndNotTakenAfter ()
	{
		string data = NewData();
		Host h = Running(data);
		h.Do("trigger Car section0/Coin1", "trigger Car section0/Coin2");

		Assert.Equal("2", Text("CoinTotal"));
		Assert.Equal("+2", Text("CoinPopupLabel"));
		Assert.True(Logged("sound Coin"));
		// Each coin plays the coin sound, and the second one plays it at pitch 1.1.
		Assert.True(Logged("sound Coin pitch 1.1"));

		h.Crash();
		// A coin touched after the crash is not counted.
		h.Do("trigger Car section0/Coin3");
		Assert.Equal("2", Text("CoinTotal"));

		// A new menu on the same data folder still shows the 2 coins, so they were saved.
		Menu(data);
		Assert.Equal("2", Text("CoinTotal"));
	}

	[Fact]
	public void TheEggBreakingOnTheGroundEndsTheRunAndSavesTheBest ()
	{
		string data = NewData();
		Host h = Running(data);
		h.Do("trigger Egg section0/Flag1", "collide Egg Ground 5");

		Assert.True(Logged("sound EggExplode"));
		// The egg's parts are no longer kinematic, so physics moves them.
		Assert.False(EggExplode.Instance.eggParts[0].isKinematic);
		h.Do("wait 1.5");
		Assert.Equal(GameLogic.STATE.GameOver, GameLogic.Instance.state);
		Assert.Equal("1", Text("GameOverScore"));
		Assert.Equal("1", Text("GameOverBest"));
		Assert.True(Logged("sound GameOver"));

		// The share picture is the theme's colour.
		Color32 pixel = ScreenshotManager.Instance.renderTexture.GetPixel(10, 10);
		// Both sides are turned into Color32 strings, so the theme colour is compared at byte
		// precision.
		Assert.Equal(((Color32)ThemeManager.Instance.themes[0].gameCameraBackgroundColor).ToString(), pixel.ToString());

		Menu(data);
		Assert.Equal("BEST SCORE : 1", Text("BestScore"));
		Assert.Equal("GAMES PLAYED : 1", Text("PlayCount"));
	}

	[Fact]
	public void WaterMakesTheCarHeavierAndEndsTheRun ()
	{
		Host h = Running();
		h.Do("trigger Egg Water", "trigger Car Water", "wait 1");

		// Checked to three decimal places.
		Assert.Equal(2.4f, Car.Instance.carRB.mass, 3);
		Assert.True(Logged("sound CarWater"));
		Assert.Equal(GameLogic.STATE.GameOver, GameLogic.Instance.state);
		// Water ends the run without the egg exploding.
		Assert.False(Logged("sound EggExplode"));
	}

	[Fact]
	public void ABombExplodesAndEndsTheRun ()
	{
		Host h = Running();
		string section = h.SectionWith(3);
		h.Do("collide Car " + section + "/Bomb 3");

		Assert.True(Logged("sound CarExplosion"));
		Assert.True(Logged("sound EggExplode"));
		Assert.False(h.Shown(section + "/MeshBomb"));
		h.Do("wait 1");
		Assert.Equal(GameLogic.STATE.GameOver, GameLogic.Instance.state);
	}

	[Fact]
	public void EndGameButtonEndsTheRunWhereTheCarIs ()
	{
		Host h = Running();
		h.Do("move Car 30 1", "click GameEnd", "wait 1");

		Assert.Equal(GameLogic.STATE.GameOver, GameLogic.Instance.state);
		// The crash is recorded where the car was moved to, x 30.
		Assert.Equal(30f, Car.Instance.crashPosition.x);
	}

	[Fact]
	public void RetryGoesBackToTheMenuAfterAFifthOfASecondOfGameTime ()
	{
		Host h = Running();
		h.Crash();
		// The car is moved after the crash so the retry can be seen to put it back at 0; at sixty
		// frames a second, 10 frames are about 0.17 s, short of 0.2 s, and 30 in all are 0.5 s.
		h.Do("move Car 50 2", "click GameOverRetry", "frames 10");
		Assert.Equal(GameLogic.STATE.GameOver, GameLogic.Instance.state);

		h.Do("frames 20");
		Assert.Equal(GameLogic.STATE.Menu, GameLogic.Instance.state);
		Assert.Equal("GAMES PLAYED : 1", Text("PlayCount"));
		Assert.Equal(0f, Car.Instance.tr.position.x);
		// The retry rebuilds three sections with no broken or exploded meshes left.
		Assert.Equal(3, LevelSectionManager.Instance.sectionsInGame.Count);
		for (int i = 0; i < 3; i++)
		{
			Assert.False(h.Shown("section" + i + "/MeshBroken"));
			Assert.False(h.Shown("section" + i + "/MeshBombExploded"));
		}
	}

	[Fact]
	public void TheBackKeyShowsAToastAndASecondPressWithinTwoSecondsQuits ()
	{
		Host h = Menu();
		// The second press comes 2.5 s after the first, beyond two seconds, so it only shows the
		// toast again.
		h.Do("key escape", "wait 2.5", "key escape");
		Assert.Equal(2, Count("toast: Press Again to Quit Game"));
		Assert.False(h.quit);

		h.Do("wait 1", "key escape");
		// This press comes 1 s after the last one, so the game quits.
		Assert.True(h.quit);
	}

	[Fact]
	public void AFrenchPhoneGetsTheFrenchTexts ()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// The culture is process-wide, so it is put back in the finally block even when an
		// assertion fails.
		CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
		try
		{
			Host h = Menu();
			Assert.Equal("MEILLEUR SCORE : 0", Text("BestScore"));
			Assert.Equal("PARTIES JOUEES : 0", Text("PlayCount"));
			Assert.Equal("TOUCHE POUR JOUER", Text("MenuHint"));

			h.Do("tap", "frames 2");
			Assert.Equal("RECORD 0", Text("Best"));
			h.Crash();
			h.Do("click GameOverShare");
			Assert.Contains(Debug.lines, l => l.Contains("Je viens de faire 0 points"));
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}
}
