using UnityEngine;

/// <summary>
/// The bonus word: its five letters are collected one at a time, in order, over several runs; the
/// progress and the words completed are kept in CryptoPlayerPrefs.
/// </summary>
public class WordBonusManager : MonoBehaviour
{
	public static WordBonusManager Instance;

	/// <summary>
	/// The word's letters, in order: letterID 0 to 4.
	/// </summary>
	public BonusLetter[] bonusLetters;

	public int collectedLettersCount;
	public int bonusAchievedCount;

	void Awake ()
	{
		Instance = this;

		collectedLettersCount = CryptoPlayerPrefs.GetInt("BONUS_LETTERS_COLLECTED", 0);
		bonusAchievedCount = CryptoPlayerPrefs.GetInt("BONUS_ACHIEVED_COUNT", 0);
	}

	/// <summary>
	/// Parks every letter off screen, out of play, before the new level is spawned.
	/// </summary>
	public void OnGameInit ()
	{
		for (int i = 0; i < bonusLetters.Length; i++)
		{
			bonusLetters[i].tr.position = new Vector3(-2300f, -1300f, 0f);
			bonusLetters[i].isInGame = false;
		}
	}

	/// <summary>
	/// The word's progress carries over between runs, so nothing is reset here.
	/// </summary>
	public void OnGameStart ()
	{
	}

	public void OnGameOver ()
	{
		SaveData();
	}

	/// <summary>
	/// Puts the next letter of the word at the point, in play, wherever it stood (a letter that was
	/// passed by comes again), unless the word is complete.
	/// </summary>
	public void SpawnBonusLetter (Transform __point)
	{
		if (collectedLettersCount < bonusLetters.Length)
		{
			BonusLetter letter = bonusLetters[collectedLettersCount];

			letter.tr.position = __point.position;
			letter.isInGame = true;
		}
	}

	/// <summary>
	/// Only the letter in play that comes next counts, once.
	/// </summary>
	public void OnCollectLetter (BonusLetter __letter)
	{
		if (__letter.isInGame && __letter.letterID == collectedLettersCount)
		{
			__letter.isInGame = false;
			collectedLettersCount++;

			__letter.DoCollectAnimation();

			SoundManager.Instance.PlayBonusLetter();
		}
	}

	/// <summary>
	/// The word is done: its coins are paid by MenuLogic, and a new word starts.
	/// </summary>
	public void ResetBonus ()
	{
		collectedLettersCount = 0;
		bonusAchievedCount++;

		SaveData();
	}

	void SaveData ()
	{
		CryptoPlayerPrefs.SetInt("BONUS_LETTERS_COLLECTED", collectedLettersCount);
		CryptoPlayerPrefs.SetInt("BONUS_ACHIEVED_COUNT", bonusAchievedCount);
		CryptoPlayerPrefs.Save();
	}
}
