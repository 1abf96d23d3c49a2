// Stand-in for the game services plug-in (sign-in, leaderboards, achievements). A sign-in stand-in:
// Connect connects, it keeps the best score per leaderboard and the unlocked achievements for this
// run of the app, and the two Show calls log what it holds.
using System.Collections.Generic;
using UnityEngine;

public enum UM_ConnectionState { UNDEFINED, CONNECTING, CONNECTED, DISCONNECTED }

public enum GPConnectionState { STATE_UNCONFIGURED, STATE_DISCONNECTED, STATE_CONNECTING, STATE_CONNECTED }

public static class GooglePlayConnection
{
	public static GPConnectionState State = GPConnectionState.STATE_DISCONNECTED;
}

public class UM_GameServiceManager
{
	readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();
	readonly List<string> achievements = new List<string>();

	public static UM_GameServiceManager Instance { get; private set; } = new UM_GameServiceManager();

	public static UM_GameServiceManager instance => Instance;

	public UM_ConnectionState ConnectionSate { get; private set; } = UM_ConnectionState.DISCONNECTED;

	internal static void Reset ()
	{
		Instance = new UM_GameServiceManager();
		GooglePlayConnection.State = GPConnectionState.STATE_DISCONNECTED;
	}

	public void Connect ()
	{
		ConnectionSate = UM_ConnectionState.CONNECTED;
		GooglePlayConnection.State = GPConnectionState.STATE_CONNECTED;
		Debug.Log("game services connected");
	}

	public void SubmitScore (string leaderboardId, long score)
	{
		if (!bestScores.TryGetValue(leaderboardId, out long best) || score > best)
		{
			bestScores[leaderboardId] = score;
		}
	}

	public void UnlockAchievement (string achievementId)
	{
		if (!achievements.Contains(achievementId))
		{
			achievements.Add(achievementId);
		}
	}

	public void ShowLeaderBoardUI (string leaderboardId)
	{
		Debug.Log("leaderboard " + leaderboardId + ": " + (bestScores.TryGetValue(leaderboardId, out long best) ? best.ToString() : "no score"));
	}

	public void ShowAchievementsUI ()
	{
		Debug.Log("achievements: " + (achievements.Count > 0 ? string.Join(", ", achievements) : "none"));
	}
}
