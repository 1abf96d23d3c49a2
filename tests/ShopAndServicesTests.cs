/*
 * Checks the shop, the sound setting, ads, billing and the phone's services by clicking through
 * the menus and reading the log lines, the screen text and the managers' fields. DataWithCoins
 * gives a test its starting coins by seeding a fresh data folder, and a later Menu call on the
 * same folder checks what was saved. Ownership that a test grants through Billing is taken back in
 * a finally block so it does not carry into other tests.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// The shop, sound, ads, billing and the phone's services: jobs 11 to 17.
/// </summary>
public class ShopAndServicesTests
{
	static string DataWithCoins (int coins)
	{
		string data = NewData();
		// Overwrites the prefs file with a single coin line, so the game starts with exactly that
		// many coins.
		File.WriteAllText(Path.Combine(data, "PlayerPrefs.txt"), "COIN_AVAILABLE=" + coins + "\n");
		return data;
	}

	/// <summary>
	/// An item counts as selected when its selected image is active.
	/// </summary>
	static bool Selected (int item) => ShopManager.Instance.shopItems[item].imageSelectedGO.activeSelf;

	[Fact]
	public void BuyingASkinSpendsCoinsSelectsItAndIsUsedInTheNextRunAndAfterARestart ()
	{
		string data = DataWithCoins(450);
		Host h = Menu(data);
		h.Do("click MenuShop");
		Assert.Equal(GameLogic.STATE.HeroSelection, GameLogic.Instance.state);
		Assert.Equal("200", ShopManager.Instance.shopItems[2].price.text);

		h.Do("click item2");
		// Car 2 costs 200: 450 - 200 = 250.
		Assert.Equal("250", Text("CoinTotal"));
		Assert.True(Logged("sound ShopUnlock"));
		Assert.True(Selected(2));
		Assert.False(Selected(0));
		Assert.Equal(ShopManager.Instance.carThemes[2].carDecalColor, ThemeManager.Instance.carDecalMat.color);

		// ShopEggs switches the shop to eggs, so item2 is now egg 2, also 200: 250 - 200 = 50.
		h.Do("click ShopEggs", "click item2", "click ShopBack");
		Assert.Equal("50", Text("CoinTotal"));
		Assert.Equal(GameLogic.STATE.Menu, GameLogic.Instance.state);
		Assert.True(Car.Instance.carDecal.activeSelf);
		Assert.True(Car.Instance.eggAttached.eggBMesh.activeSelf);

		// Stops this host before a new one starts on the same folder, which must then load both
		// choices.
		h.Stop();
		Menu(data);
		Assert.Equal(2, ShopManager.Instance.currentCarId);
		Assert.Equal(2, ShopManager.Instance.currentEggId);
		Assert.True(Car.Instance.carDecal.activeSelf);
		Assert.True(Car.Instance.eggAttached.eggBMesh.activeSelf);
	}

	[Fact]
	public void TooFewCoinsGiveTheErrorSoundAndTheCoinShakeAndAnUnlockedSkinIsSelectedFree ()
	{
		Host h = Menu(DataWithCoins(150));
		h.Do("click MenuShop", "click item1", "click item2");

		Assert.True(Logged("sound Error"));
		// Car 1 took 150 down to 50, too few for car 2 at 200, so the coin total shakes.
		Assert.Contains("CoinTotal \"50\" (UICoinShake)", h.Screen());
		Assert.True(Selected(1));
		Assert.False(Selected(2));

		// Car 0 is already owned, so choosing it costs nothing and the total stays 50.
		h.Do("click item0");
		Assert.True(Selected(0));
		Assert.Equal("50", Text("CoinTotal"));
	}

	[Fact]
	public void UnlockingEveryCarUnlocksItsAchievement ()
	{
		Host h = Menu(DataWithCoins(600));
		// 600 coins pay for cars 1 and 2 (100 + 200), which is not yet every car, so no
		// achievement is listed.
		h.Do("click MenuShop", "click item1", "click item2", "click ShopBack", "click MenuAchievements");
		Assert.True(Logged("achievements: none"));

		h.Do("click MenuShop", "click item3", "click ShopBack", "click MenuAchievements");
		// Buying car 3 with the 300 left completes the cars and its achievement appears.
		Assert.Contains(Debug.lines, l => l.StartsWith("achievements: ") && l.EndsWith("_achievement_30"));
	}

	[Fact]
	public void SoundOffMutesEverySourceAndIsKeptAfterARestart ()
	{
		string data = NewData();
		Host h = Menu(data);
		h.Do("click MenuSound");

		Assert.True(h.Shown("SoundOff"));
		Assert.False(h.Shown("SoundOn"));
		Assert.True(Car.Instance.carEngineAudioSource.mute);
		h.Do("tap", "frames 2");
		Assert.False(Logged("sound GameStart"));

		h = Menu(data);
		Assert.True(h.Shown("SoundOff"));
		Assert.True(SoundManager.Instance.menuAudioSource.mute);
	}

	[Fact]
	public void NoAdsStaysUnpaidUntilATestMarksItOwnedThenTheGameTurnsPro ()
	{
		Host h = Menu();
		// Without test ownership the purchase fails and the restore finds nothing.
		h.Do("click MenuNoAds", "click MenuShop", "click ShopRestore");
		Assert.True(Logged("billing: purchase noads failed"));
		Assert.True(Logged("billing: restore noads found nothing"));
		Assert.True(h.Shown("ShopRestore"));
		Assert.False(AdsManager.Instance.isPro);

		Billing.SetOwnedByTest("noads", true);
		try
		{
			h.Do("click ShopRestore");
			Assert.False(h.Shown("ShopRestore"));
			h.Do("click ShopBack");
			Assert.True(h.Shown("SpriteNoAdsPro"));
			Assert.False(h.Shown("SpriteNoAds"));
			for (int game = 0; game < 3; game++)
			{
				// Three full games, enough to reach the every-third-game interstitial, yet none
				// shows for a pro player.
				h.Do("wait 1", "tap", "frames 2", "click GameEnd", "wait 1.5", "click GameOverRetry");
			}
			Assert.False(Logged("ad: interstitial shown"));
		}
		finally
		{
			Billing.SetOwnedByTest("noads", false);
		}
	}

	[Fact]
	public void AWatchedVideoGivesTwentyCoinsFromGameOverWithTheRewardAndFromTheShop ()
	{
		Host h = Running();
		h.Crash();
		h.Do("click GameOverVideo");

		Assert.True(Logged("ad: rewarded video shown"));
		// The rewarded video pays 20 coins; the shop video later pays 20 more, making 40.
		Assert.Equal("20", Text("CoinTotal"));
		Assert.True(h.Shown("VideoReward"));
		Assert.False(h.Shown("GameOverVideo"));

		h.Do("click GameOverRetry", "wait 1", "click MenuShop", "click ShopVideo");
		Assert.Equal("40", Text("CoinTotal"));
		Assert.False(h.Shown("ShopVideo"));
		// The shop video button is hidden after use and shows again within 6.5 s.
		h.Do("wait 6.5");
		Assert.True(h.Shown("ShopVideo"));
	}

	[Fact]
	public void AnInterstitialComesEveryThirdGame ()
	{
		Host h = Menu();
		for (int game = 1; game <= 3; game++)
		{
			h.Do("tap", "frames 2", "click GameEnd", "wait 1.5");
			// The ad count is cumulative: 0 after games one and two, 1 after the third.
			Assert.Equal(game == 3 ? 1 : 0, Count("ad: interstitial shown"));
			Assert.Equal(GameLogic.STATE.GameOver, GameLogic.Instance.state);
			Assert.True(h.Shown("PanelGameOver"));
			h.Do("click GameOverRetry", "wait 1");
		}
	}

	[Fact]
	public void LeaderboardAndAchievementsConnectFirstThenShowWhatIsSent ()
	{
		Host h = new Host(NewData());
		// The first click only connects; nothing is listed until a later click.
		h.Do("click MenuAchievements");
		Assert.True(Logged("game services connected"));
		Assert.DoesNotContain(Debug.lines, l => l.StartsWith("leaderboard") || l.StartsWith("achievements"));

		h.Do("click MenuLeaderboard", "click MenuAchievements");
		Assert.Contains(Debug.lines, l => l.StartsWith("leaderboard ") && l.EndsWith(": no score"));
		Assert.True(Logged("achievements: none"));

		h.Do("wait 1", "tap", "frames 2", "trigger Egg section0/Flag2");
		h.Crash();
		h.Do("click GameOverLeaderboard");
		// The leaderboard line now ends with the run's score of 2.
		Assert.Contains(Debug.lines, l => l.StartsWith("leaderboard ") && l.EndsWith(": 2"));
	}

	[Fact]
	public void RateOpensTheStoreFacebookFallsBackToTheWebAndShareSendsThePicture ()
	{
		string data = NewData();
		Host h = Running(data);
		h.Do("trigger Egg section0/Flag1");
		h.Crash();
		h.Do("click GameOverRate");
		Assert.Contains(Debug.lines, l => l.StartsWith("open url market://details?id="));

		h.Do("click GameOverFacebook", "wait 2.5");
		// Facebook first tries the app link, then after 2.5 s opens the web page once.
		Assert.True(Logged("open url fb://profile/000000000000000"));
		Assert.Equal(1, Count("open url https://social.example/studio-games"));
		// When the game is paused after the click, the web page is not opened again, so the count
		// stays 1.
		h.Do("click GameOverFacebook", "pause", "wait 2.5");
		Assert.Equal(1, Count("open url https://social.example/studio-games"));

		h.Do("click GameOverShare");
		string picture = Path.Combine(data, "screenshot.png");
		byte[] png = File.ReadAllBytes(picture);
		// The saved picture starts with the first four bytes of a PNG file.
		Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4).ToArray());
		// The share line holds the score text and ends with the picture's path in brackets.
		Assert.Contains(Debug.lines, l => l.StartsWith("share") && l.Contains("I just scored 1 points") && l.EndsWith("[" + picture + "]"));
	}
}
