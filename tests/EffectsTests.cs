/*
 * Drives the game through the shared Play helpers, mostly by text commands to a Host, and checks
 * the landing particles, the screen fade, the frame counter, the title gradient and button presses
 * against the screen text and the managers' fields. The two ShuffleBag tests use the bag directly,
 * with no host.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>
/// Effects, the small UI parts and the shuffle bag: jobs 23 to 27.
/// </summary>
public class EffectsTests
{
	[Fact]
	public void FrontWheelLandingsBurstParticlesEveryThirdBiggerWithWheelAndCollisionSounds ()
	{
		Host h = Running();
		ParticleSystem burst = FXCarLanding.Instance.ps;
		h.Do("collide WheelFront Ground 5");
		// The particle count builds up over the landings: 12 after the first, then 22 more (34),
		// then 12 more (46).
		Assert.Equal(12, burst.particleCount);
		Assert.True(Logged("sound WheelHitGround"));

		// The wheel leaves the ground before each new contact, so each collide is a fresh landing.
		h.Do("leave WheelFront Ground", "collide WheelFront Ground 5");
		Assert.Equal(34, burst.particleCount);
		h.Do("leave WheelFront Ground", "collide WheelFront Ground 5");
		Assert.Equal(46, burst.particleCount);

		h.Do("collide WheelBack Ground 5", "collide Car Ground 5");
		// Back-wheel and body contacts add no particles; the body contact gives the collision
		// sound instead.
		Assert.Equal(46, burst.particleCount);
		Assert.True(Logged("sound CarCollision"));
	}

	[Fact]
	public void TheScreenFadesAtEachMenu ()
	{
		Host h = Running();
		h.Crash();
		h.Do("click GameOverRetry");
		Assert.True(h.WaitFor(() => h.Shown("FadeImage"), 1f));
		Assert.Equal(1f, ScreenFadeInOut.Instance.image.alpha);
		Assert.Equal(ThemeManager.Instance.themes[ThemeManager.Instance.themeId].gameCameraBackgroundColor, ScreenFadeInOut.Instance.image.color);

		h.Do("wait 0.3");
		// About 0.3 s after the image shows, the fade is over: the image is hidden and fully
		// transparent.
		Assert.False(h.Shown("FadeImage"));
		Assert.Equal(0f, ScreenFadeInOut.Instance.image.alpha);
	}

	[Fact]
	public void TheFpsCounterShowsTheFrameRate ()
	{
		Menu().Do("wait 0.5");
		Assert.Equal("60", Text("FPS"));
	}

	[Fact]
	public void TheTitleGradientGoesFromTheEndColourAtTheBottomToTheStartColourAtTheTop ()
	{
		Host h = Menu();
		Assert.Contains("Title colours #000000FF #FFFFFFFF #FFFFFFFF #000000FF", h.Screen());
	}

	[Fact]
	public void APressedButtonGrowsOnlyWhenInteractable ()
	{
		Host h = Menu();
		h.PointerDown("MenuShop");
		Assert.Contains("MenuShop scale 1.1", h.Screen());

		GameObject.Find("MenuLeaderboard").GetComponent<Button>().interactable = false;
		h.PointerDown("MenuLeaderboard");
		// A newline straight after the name means the entry carries no scale, so the disabled
		// button kept its size.
		Assert.Contains("MenuLeaderboard\n", h.Screen());
	}

	[Fact]
	public void ShuffleBagRemoveDrawsEachItemOnceThenReportsEmpty ()
	{
		ShuffleBag bag = new ShuffleBag();
		bag.Add(1);
		bag.Add(2);
		bag.Add(3);
		int[] drawn = { bag.Remove(), bag.Remove(), bag.Remove() };

		Assert.Equal(new[] { 1, 2, 3 }, drawn.OrderBy(i => i));
		// After all three items are drawn, Remove and Next both give -1.
		Assert.Equal(-1, bag.Remove());
		Assert.True(bag.IsEmpty());
		Assert.Equal(-1, bag.Next());

		bag.Add(7, 2);
		// With only 7 in the bag, two calls to Next in a row both give it.
		Assert.Equal(7, bag.Next());
		Assert.Equal(7, bag.Next());
	}

	[Fact]
	public void ShuffleBagNextDrawsEachItemOnceARound ()
	{
		ShuffleBag bag = new ShuffleBag();
		for (int i = 1; i <= 4; i++)
		{
			bag.Add(i);
		}
		for (int round = 0; round < 5; round++)
		{
			// Each round of four draws, once sorted, is exactly 1 to 4, so no item repeats within
			// a round in any of the five rounds.
			Assert.Equal(new[] { 1, 2, 3, 4 }, new[] { bag.Next(), bag.Next(), bag.Next(), bag.Next() }.OrderBy(i => i));
		}
	}
}
