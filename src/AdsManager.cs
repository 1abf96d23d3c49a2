using UnityEngine;
using Heyzap;

/// <summary>
/// Interstitials at game over, rewarded videos for coins, and the no-ads purchase; isPro is kept in
/// CryptoPlayerPrefs.
/// </summary>
public class AdsManager : MonoBehaviour
{
	public static AdsManager Instance;

	public bool isPro;

	public string productIdNoAds = "noads";

	[Header("INTERSTITIAL")]
	public int interstitialInterval = 3;
	public int gamesSinceInterstitial;

	bool isVideoFromGameOver;

	void Awake ()
	{
		Instance = this;

		isPro = CryptoPlayerPrefs.GetInt("IS_PRO", 0) == 1;

		HZIncentivizedAd.SetDisplayListener(OnVideoAdDisplay);

		HZInterstitialAd.Fetch();
		HZIncentivizedAd.Fetch();
	}

	public void OnGameInit ()
	{
		if (!HZInterstitialAd.IsAvailable())
		{
			HZInterstitialAd.Fetch();
		}

		if (!HZIncentivizedAd.IsAvailable())
		{
			HZIncentivizedAd.Fetch();
		}
	}

	public void OnGameStart ()
	{
		gamesSinceInterstitial++;
	}

	public void OnGameOver ()
	{
		if (HZIncentivizedAd.IsAvailable())
		{
			MenuLogic.Instance.ShowButtonWatchVideoAd();
		}
	}

	public bool WillShowInterstialAd ()
	{
		return !isPro && HZInterstitialAd.IsAvailable() && gamesSinceInterstitial >= interstitialInterval;
	}

	public void ShowInterstitalAd ()
	{
		HZInterstitialAd.Show();

		gamesSinceInterstitial = 0;
	}

	public void ShowVideoAdForCoinsFromGameOver ()
	{
		isVideoFromGameOver = true;
		HZIncentivizedAd.Show();
	}

	public void ShowVideoAdForCoinsFromShop ()
	{
		isVideoFromGameOver = false;
		HZIncentivizedAd.Show();
	}

	/// <summary>
	/// Only a video watched to the end pays.
	/// </summary>
	void OnVideoAdDisplay (string __state, string __tag)
	{
		if (__state == "incentivized_result_complete")
		{
			ScoreManager.Instance.AddVideoCoins();

			if (isVideoFromGameOver)
			{
				MenuLogic.Instance.HideButtonWatchVideoAd();
				MenuLogic.Instance.ShowVideoReward();
			}
		}
	}

	public void PurchaseIAPNoAds ()
	{
		Billing.Purchase(productIdNoAds, OnNoAdsOwned);
	}

	/// <summary>
	/// When nothing is restored, the menu is refreshed all the same so the restore button comes
	/// back.
	/// </summary>
	public void RestoreIAP ()
	{
		Billing.Restore(productIdNoAds, __owned =>
		{
			if (__owned)
			{
				OnNoAdsOwned(true);
			}
			else
			{
				MenuLogic.Instance.UpdatePanelMenuIAP();
			}
		});
	}

	void OnNoAdsOwned (bool __owned)
	{
		if (__owned)
		{
			isPro = true;

			CryptoPlayerPrefs.SetInt("IS_PRO", 1);
			CryptoPlayerPrefs.Save();

			MenuLogic.Instance.UpdatePanelMenuIAP();
		}
	}
}
