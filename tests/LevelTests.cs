/*
 * Checks the level in a running game: how checkpoints add and recycle sections and number their
 * flags, how bonus letters come and are collected over several runs, and how bumpers, lifts, the
 * ice ramp, the camera and the scenery move. Checkpoints and pickups are reached by trigger and
 * collide commands sent through Host.Do, and results are read from LevelSectionManager's section
 * list, other managers' fields and the objects found by path. Tests that pass the same data folder
 * to a second Running call check what carried over between runs.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// The level and what moves in it: jobs 5, 7, 20, 21 and 22.
/// </summary>
public class LevelTests
{
	[Fact]
	public void CheckpointsAddSectionsRecycleTheOldestFromTheThirdPassAndNumberFlagsOnwards ()
	{
		Host h = Running();
		// Kept as a reference to the live list, so its Count after later commands shows what they
		// added or removed.
		var inGame = LevelSectionManager.Instance.sectionsInGame;
		LevelSection first = inGame[0];

		// Two triggers on the same checkpoint take the list from the three sections of a fresh
		// start to four.
		h.Do("trigger Egg section0/Checkpoint", "trigger Egg section0/Checkpoint");
		Assert.Equal(4, inGame.Count);
		// The newest section starts exactly where the one before it ends.
		Assert.Equal(inGame[2].sectionEndPoint.position.x, inGame[3].transform.position.x);

		h.Do("trigger Egg section1/Checkpoint", "trigger Egg section2/Checkpoint");
		// Two more checkpoints leave five sections and the first one gone, so from here the oldest
		// is taken out as a new one comes.
		Assert.Equal(5, inGame.Count);
		Assert.DoesNotContain(first, inGame);
		for (int i = 0; i < inGame.Count; i++)
		{
			// Flag numbers step by two per section: if the first section's flag is 3, the five
			// sections hold 3, 5, 7, 9 and 11, and each label shows the same number as text.
			Assert.Equal(inGame[0].triggerScores[0].scoreNumber + 2 * i, inGame[i].triggerScores[0].scoreNumber);
			Assert.Equal((inGame[0].triggerScores[0].scoreNumber + 2 * i).ToString(), inGame[i].triggerScores[0].labelCheckpointNumber.text);
		}
		Assert.Contains(" sections 0@-10 ", h.Screen());
	}

	[Fact]
	public void TheThreeSectionsOfAFreshStartHoldThreeDifferentIds ()
	{
		Menu();
		Assert.Equal(3, LevelSectionManager.Instance.sectionsInGame.Select(s => s.sectionID).Distinct().Count());
	}

	/// <summary>
	/// Passes checkpoints until the next letter is in play, then the car takes it.
	/// </summary>
	static void TakeNextLetter (Host h)
	{
		// The letter to take is the one at index collectedLettersCount, the next uncollected one
		// in order.
		BonusLetter letter = WordBonusManager.Instance.bonusLetters[WordBonusManager.Instance.collectedLettersCount];
		// At most 20 passes, so a letter that never comes into play ends the loop instead of
		// hanging; the car's trigger is then sent anyway.
		for (int pass = 0; !letter.isInGame && pass < 20; pass++)
		{
			h.Do("trigger Egg section" + (LevelSectionManager.Instance.sectionsInGame.Count - 1) + "/Checkpoint");
		}
		h.Do("trigger Car BonusLetter" + letter.letterID);
	}

	[Fact]
	public void TheBonusWordIsCollectedInOrderOverRunsAndItsFifthLetterPaysFortyCoins ()
	{
		string data = NewData();
		Host h = Running(data);
		// On fresh data the letter comes every third section; after the word is completed this
		// becomes 4.
		Assert.Equal(3, LevelSectionManager.Instance.spawnBonusScoreModulo);
		h.Do("trigger Car BonusLetter1");
		TakeNextLetter(h);
		h.Do("trigger Car BonusLetter0");
		TakeNextLetter(h);
		// Four letter triggers have been sent, yet only two letter sounds were played.
		Assert.Equal(2, Count("sound BonusLetter"));
		h.Crash();
		string screen = h.Screen();
		// After the crash the game-over screen shows the second letter lit, the third still off
		// and no bonus coins.
		Assert.Contains("LetterOn1 \"O\"", screen);
		Assert.Contains("LetterOff2", screen);
		Assert.Contains("BonusCoinsOff", screen);

		// Same data folder, so the two letters already taken carry over; the loop takes the
		// remaining three, indexes 2 to 4.
		h = Running(data);
		for (int i = 2; i < 5; i++)
		{
			TakeNextLetter(h);
		}
		h.Crash();
		Assert.Contains("LetterOn4 \"S\"", h.Screen());
		// The fifth letter pays 40 coins, which on fresh data is the whole total, and the count
		// starts again at 0.
		Assert.Equal("+40", Text("BonusCoins"));
		Assert.Equal("40", Text("CoinTotal"));
		Assert.Equal(0, WordBonusManager.Instance.collectedLettersCount);

		h.Do("click GameOverRetry", "wait 1");
		Assert.Equal(4, LevelSectionManager.Instance.spawnBonusScoreModulo);
	}

	[Fact]
	public void ALetterMissedComesAgainAtTheNextNthSectionAndCountsThere ()
	{
		Host h = Running();
		var inGame = LevelSectionManager.Instance.sectionsInGame;
		h.Do("trigger Egg section0/Checkpoint", "trigger Egg section1/Checkpoint");
		// The letter's position while it sits in the third section, before the next checkpoint.
		Vector3 third = h.Find("BonusLetter0").transform.position;
		h.Do("trigger Egg section2/Checkpoint");
		Assert.NotEqual(third, inGame[inGame.Count - 1].bonusLetterSpawnPoint.position);
		// After the third checkpoint the missed letter is moved to the newest section's spawn
		// point, and taking it there still counts.
		Assert.Equal(inGame[inGame.Count - 1].bonusLetterSpawnPoint.position, h.Find("BonusLetter0").transform.position);
		h.Do("trigger Car BonusLetter0");
		Assert.Equal(1, WordBonusManager.Instance.collectedLettersCount);
		Assert.Equal(1, Count("sound BonusLetter"));
	}

	[Fact]
	public void BumpersPushInTurnsAndStopOutOfPlay ()
	{
		Host h = Running();
		Bumper bumper = h.Find(h.SectionWith(1) + "/Bumper").GetComponent<Bumper>();
		// WaitFor reports whether the condition became true within the given time; here the push
		// goes on, off and on again.
		Assert.True(h.WaitFor(() => bumper.bumperConstantForce.force.y == 30f, 1f));
		Assert.True(h.WaitFor(() => bumper.bumperConstantForce.force.y == 0f, 2f));
		Assert.True(h.WaitFor(() => bumper.bumperConstantForce.force.y == 30f, 1f));

		bumper.GetComponentInParent<LevelSection>().RemoveFromGame();
		// Once its section is out of play the bumper pushes no more, not even once in three
		// seconds.
		Assert.False(h.WaitFor(() => bumper.bumperConstantForce.force.y != 0f, 3f));

		GameElementDynamicBumper1 dynamicBumper = h.Find(h.SectionWith(3) + "/DynamicBumper").GetComponent<GameElementDynamicBumper1>();
		Assert.True(h.WaitFor(() => dynamicBumper.bumperConstantForce.force.y == 30f, 1.5f));
		Assert.True(h.WaitFor(() => dynamicBumper.bumperConstantForce.force.y == 0f, 1.5f));
	}

	[Fact]
	public void LiftsGoUpAndDownBetweenTheirLimits ()
	{
		Host h = Running();
		Lift lift = h.Find(h.SectionWith(1) + "/Lift").GetComponent<Lift>();
		// Both limits start at 0, so the range always includes the starting height.
		float min = 0f, max = 0f;
		for (int i = 0; i < 200; i++)
		{
			h.Do("frames 1");
			min = System.Math.Min(min, lift.liftTopTR.localPosition.y);
			max = System.Math.Max(max, lift.liftTopTR.localPosition.y);
		}
		// Over 200 frames the top reaches about 4 and comes back to about 0, each within 0.15.
		Assert.InRange(max, 4f, 4.15f);
		Assert.InRange(min, -0.15f, 0f);
	}

	[Fact]
	public void TheIceRampBreaksAfterTheCarHitsItIsGoneLaterAndItAndTheBalanceResetWithTheirSection ()
	{
		Host h = Running();
		string section = h.SectionWith(2);
		RampIce ramp = h.Find(section + "/RampIce").GetComponent<RampIce>();
		// Timeline after the hit: whole at 0.5 s, broken at 0.7 s, broken mesh gone at 1.3 s, and
		// the collider is then a trigger so nothing rests on it.
		h.Do("collide Car " + section + "/RampIce 2", "wait 0.5");
		Assert.True(ramp.mesh.activeSelf);

		h.Do("wait 0.2");
		Assert.False(ramp.mesh.activeSelf);
		Assert.True(ramp.meshBroken.activeSelf);

		h.Do("wait 0.6");
		Assert.False(ramp.meshBroken.activeSelf);
		Assert.True(ramp.GetComponent<BoxCollider2D>().isTrigger);

		h.Do("move " + section + "/Plank 3 5");
		// OnGameStart puts the moved plank back at (0, 1, 0) and makes the ramp whole and solid
		// again.
		ramp.GetComponentInParent<LevelSection>().OnGameStart();
		Assert.Equal(new Vector3(0f, 1f, 0f), h.Find(section + "/Plank").transform.localPosition);
		Assert.True(ramp.mesh.activeSelf);
		Assert.False(ramp.GetComponent<BoxCollider2D>().isTrigger);
	}

	[Fact]
	public void TheCameraEasesToTheGameOffsetFollowsTheCarZoomsWithItsHeightAndStopsAtGameOver ()
	{
		Host h = Menu();
		Assert.Equal(4f, GameCamera.Instance.tr.position.x, 1);

		h.Do("tap", "wait 1");
		// The camera eases from x 4 on the menu to x 8 once the game runs, and then stays 8 ahead
		// of the car: car at 50 gives 58, checked to one decimal place.
		Assert.Equal(8f, GameCamera.Instance.tr.position.x, 1);

		h.Do("move Car 50 6", "wait 1");
		Assert.Equal(58f, GameCamera.Instance.tr.position.x, 1);
		Assert.True(GameCamera.Instance.gameCamera.transform.localPosition.z < -50f);

		h.Do("click GameEnd", "wait 1", "move Car 100 0", "wait 1");
		// After GameEnd the car moves on to 100 but the camera stays at 58.
		Assert.Equal(58f, GameCamera.Instance.tr.position.x, 1);
	}

	[Fact]
	public void SceneryIsRecycledAheadOfTheCarAndFollowsTheTheme ()
	{
		Host h = Running();
		h.Do("move Car 150 0", "frames 1");
		Assert.Equal(-20f, GameObject.Find("Foreground0").transform.position.x);

		h.Do("move Car 200 0", "frames 1");
		// With the car at 200 the piece at -20 has jumped 480 ahead to 460, and the clouds moved
		// with it.
		Assert.Equal(460f, GameObject.Find("Foreground0").transform.position.x);
		Assert.Equal(460f, GameObject.Find("Clouds0").transform.position.x);

		// Runs up to 40 games, ending and retrying each, until the theme changes from 0.
		for (int run = 0; run < 40 && ThemeManager.Instance.themeId == 0; run++)
		{
			h.Do("click GameEnd", "wait 1", "click GameOverRetry", "wait 1", "tap", "frames 2");
		}
		Assert.Equal(1, ThemeManager.Instance.themeId);
		Assert.True(h.Shown("SkySand"));
		Assert.True(h.Shown("Sand"));
		Assert.False(h.Shown("SkyIce"));
		// The new theme's run starts its scenery again at -20.
		Assert.Equal(-20f, GameObject.Find("Clouds0").transform.position.x);
	}
}
