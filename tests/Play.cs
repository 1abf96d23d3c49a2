using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in and the game's Instances are static: one game at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's scene in a fresh data folder and drives it with the example's commands.
/// </summary>
static class Play
{
	public static string NewData () => Directory.CreateTempSubdirectory("game").FullName;

	/// <summary>
	/// The menu, once the start fade is over and the game services are connected.
	/// </summary>
	public static Host Menu (string data = null)
	{
		Host h = new Host(data ?? NewData());
		h.Do("wait 1");
		return h;
	}

	public static Host Running (string data = null)
	{
		Host h = Menu(data);
		h.Do("tap", "frames 2");
		return h;
	}

	public static void Do (this Host h, params string[] commands)
	{
		foreach (string c in commands)
		{
			Assert.True(h.Run(c), c);
		}
		Assert.DoesNotContain(Debug.lines, l => l.Contains("Exception in "));
	}

	/// <summary>
	/// Crashes the egg on the ground and waits out the game-over delay.
	/// </summary>
	public static void Crash (this Host h) => h.Do("collide Egg Ground 5", "wait 1.5");

	public static bool Logged (string line) => Debug.lines.Contains(line);

	public static int Count (string line) => Debug.lines.Count(l => l == line);

	public static string Text (string name) => GameObject.Find(name).GetComponent<Text>().text;

	public static bool Shown (this Host h, string name) => h.Find(name)?.activeInHierarchy == true;

	/// <summary>
	/// Runs frames until the condition holds, for at most that many seconds.
	/// </summary>
	public static bool WaitFor (this Host h, System.Func<bool> condition, float seconds)
	{
		for (float t = 0f; t < seconds; t += Host.FrameTime)
		{
			if (condition())
			{
				return true;
			}
			h.Do("frames 1");
		}
		return condition();
	}

	/// <summary>
	/// The name of a section in play with that ID, passing checkpoints until one comes.
	/// </summary>
	public static string SectionWith (this Host h, int id)
	{
		for (int pass = 0; pass < 40; pass++)
		{
			var inGame = LevelSectionManager.Instance.sectionsInGame;
			int i = inGame.FindIndex(s => s.sectionID == id);
			if (i >= 0)
			{
				return "section" + i;
			}
			h.Do("trigger Egg section" + (inGame.Count - 1) + "/Checkpoint");
		}
		throw new Xunit.Sdk.XunitException("no section " + id + " came into play");
	}
}
