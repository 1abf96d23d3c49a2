// Stand-in for the Heyzap ad network: Fetch makes an ad available, Show logs it and uses it up, and
// a rewarded video tells its listener that it was watched to the end.
using UnityEngine;

namespace Heyzap
{
	public static class HZInterstitialAd
	{
		static bool available;

		internal static void Reset () => available = false;

		public static void Fetch () => available = true;

		public static bool IsAvailable () => available;

		public static void Show ()
		{
			if (available)
			{
				available = false;
				Debug.Log("ad: interstitial shown");
			}
		}
	}

	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener (string state, string tag);

		static bool available;
		static AdDisplayListener listener;

		internal static void Reset ()
		{
			available = false;
			listener = null;
		}

		public static void Fetch () => available = true;

		public static bool IsAvailable () => available;

		public static void SetDisplayListener (AdDisplayListener displayListener) => listener = displayListener;

		public static void Show ()
		{
			if (available)
			{
				available = false;
				Debug.Log("ad: rewarded video shown");
				listener?.Invoke("incentivized_result_complete", "default");
			}
		}
	}
}
