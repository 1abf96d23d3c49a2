/*
 * Shows the average frame rate in a Text component, refreshed every 0.5 seconds of real time. Each
 * frame adds its instantaneous rate 1/diff to a running sum, and at the end of each interval the
 * sum is divided by the frame count.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugFPS : MonoBehaviour 
{
	private float fps = 15f;

	private float updateInterval = 0.5f;

	private int gotIntervals = 0;

	private float accum;
	private float frames;
	private float lastSample;
	private float timeleft;

	private Text textFPS;

	private void Start ()
	{
		textFPS = GetComponent<Text>();
	
		timeleft = updateInterval;
		lastSample = Time.realtimeSinceStartup;
	}

	private void Update ()
	{
		frames ++;

		float t = Time.realtimeSinceStartup;

		float diff = t - lastSample;
		
		lastSample = t;
		timeleft -= diff;
		
		// For example, frames of 0.02 s and 0.04 s add 50 and 25, giving 37.5. That is the mean of
		// per-frame rates, not frames over elapsed time, which would be 33.3.
		accum += 1 / diff;
		
		if( timeleft <= 0 )
		{
			//FPS
			fps = accum / frames;
			
			textFPS.text = fps.ToString("f0");
			
			timeleft = updateInterval;
			accum = 0f;
			frames = 0;
			gotIntervals++;
		}
	}

	private float GetFPS ()
	{
		return fps;
	}

	private bool HasFPS ()
	{
		// True only after three completed intervals.
		return gotIntervals > 2;
	}
}
