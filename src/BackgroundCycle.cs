using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The sky and clouds layer, the background twin of ForegroundCycle: its pieces are recycled ahead
/// of the car in the same way, and its ice or sand sky objects follow the theme.
/// </summary>
public class BackgroundCycle : ForegroundCycle
{
	public static new BackgroundCycle Instance;

	/// <summary>
	/// Hides ForegroundCycle's Awake, so that ForegroundCycle.Instance stays the foreground.
	/// </summary>
	void Awake ()
	{
		Instance = this;
		trs = new List<Transform>();

		for (int i=0; i<cycledObjects.Count; i++)
		{
			cycledObjects[i].pos = cycledObjects[i].tr.position;
		}
	}
}
