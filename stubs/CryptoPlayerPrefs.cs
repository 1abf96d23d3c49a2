// Stand-in for the CryptoPlayerPrefs plug-in (encrypted saved values): keeps the values through
// the engine's PlayerPrefs, so they survive a restart.
using UnityEngine;

public static class CryptoPlayerPrefs
{
	public static int GetInt (string key, int defaultValue) => PlayerPrefs.GetInt(key, defaultValue);

	public static void SetInt (string key, int value) => PlayerPrefs.SetInt(key, value);

	public static void Save () => PlayerPrefs.Save();
}
