/*
 * Plays short sound effects through three audio sources and stores a sound on or off setting. Each
 * Play method sets a clip on one source and restarts it, so a new sound on the same source cuts
 * off whatever that source was playing; coins use their own source with a pitch chosen by the
 * caller. UpdateSound mutes or unmutes these sources and the car's three together, then saves the
 * setting.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour 
{
	public static SoundManager Instance;
	public AudioSource menuAudioSource;
	public AudioSource gameAudioSource;
	public AudioSource coinAudioSource;
	
	public AudioClip audioButton;
	public AudioClip audioCoin;
	public AudioClip audioEggExplode;
	public AudioClip audioError;
	public AudioClip audioGameOver;
	public AudioClip audioGameStart;
	public AudioClip audioNewHighScore;
	public AudioClip audioShopUnlock;
	public AudioClip audioBonusLetter;
	public AudioClip audioScore;
	public AudioClip audioCoinVideoReward;
	
	/// <summary>
	/// 1 means sound on; Toggle flips it between 1 and -1, and any value other than 1 mutes.
	/// </summary>
	public int isSoundOn;
	
	void Awake () 
	{
		Instance = this;
	}
	
	
	void Start () 
	{
		// Defaults to 1, on, when nothing is saved. UpdateSound reaches into Car.Instance, which
		// must exist by then.
		isSoundOn = CryptoPlayerPrefs.GetInt("SOUND_ON", 1);
		
		UpdateSound();
	}
	
	
	public void Toggle()
	{
		isSoundOn *= -1;
		UpdateSound();
	}
	
	void UpdateSound()
	{
		if(isSoundOn==1)
		{
			menuAudioSource.mute = false;
			gameAudioSource.mute = false;
			coinAudioSource.mute = false;
			
			Car.Instance.carEngineAudioSource.mute = false;
			Car.Instance.carJumpAudioSource.mute = false;
			Car.Instance.carSFXAudioSource.mute = false;
		}
		else
		{
			menuAudioSource.mute = true;
			gameAudioSource.mute = true;
			coinAudioSource.mute = true;
			
			Car.Instance.carEngineAudioSource.mute = true;
			Car.Instance.carJumpAudioSource.mute = true;
			Car.Instance.carSFXAudioSource.mute = true;
		}
		
		CryptoPlayerPrefs.SetInt("SOUND_ON", isSoundOn);
		CryptoPlayerPrefs.Save();
	}
	
	
	
	public void PlayButton()
	{
		menuAudioSource.clip = audioButton;
		menuAudioSource.Play ();
	}
	
	public void PlayGameStart()
	{
		menuAudioSource.clip = audioGameStart;
		menuAudioSource.Play ();
	}
	
	public void PlayGameOver()
	{
		menuAudioSource.clip = audioGameOver;
		menuAudioSource.Play ();
	}
	
	public void PlayError()
	{
		menuAudioSource.clip = audioError;
		menuAudioSource.Play ();
	}
	
	public void PlayUnlock()
	{
		menuAudioSource.clip = audioShopUnlock;
		menuAudioSource.Play ();
	}
	
	public void PlayCoin(int __n)
	{
		coinAudioSource.clip = audioCoin;
		// Pitch rises 0.1 per step: __n 0 plays at 0.9, __n 2 at 1.1.
		coinAudioSource.pitch = 0.9f + (__n*0.1f);
		coinAudioSource.Play ();
	}
	
	public void PlayEggExplosion()
	{
		gameAudioSource.clip = audioEggExplode;
		gameAudioSource.Play ();
	}	
	
	public void PlayBonusLetter()
	{
		menuAudioSource.clip = audioBonusLetter;
		menuAudioSource.Play ();
	}
	
	public void PlayScore()
	{
		gameAudioSource.clip = audioScore;
		gameAudioSource.Play ();
	}
	
	public void PlayCoinVideoReward()
	{
		gameAudioSource.clip = audioCoinVideoReward;
		gameAudioSource.Play ();
	}
	
	
}
