/*
 * Banner for a new high score, parked off-screen at anchored y 1000 while hidden and slid in by an
 * animation.
 */
using UnityEngine;

public class HudNewHighScore : MonoBehaviour
{
	public static HudNewHighScore Instance;
    public RectTransform rt;
    public Animation anim;

	
	void Awake () 
	{
		Instance = this;

        rt = GetComponent<RectTransform>();
        anim = GetComponent<Animation>();
        Hide();
	}
	
	public void OnGameInit()
	{
		Hide();
	}


	public void Show ()
	{
		if (anim.isPlaying == false)
		{
			// A y of 900 or more counts as hidden, so Show plays the slide-in only once until Hide
			// parks it again.
			if (rt.anchoredPosition.y >= 900f)
			{
				Vector2 vec = rt.anchoredPosition;
				vec.y = 1000f;
				rt.anchoredPosition = vec;
				anim.Play("UINewHighScoreShow");
			}
		}
	}

	public void Hide ()
	{
		if (anim.isPlaying)
		{
			anim.Stop();
		}
        Vector2 vec = rt.anchoredPosition;
        vec.y = 1000f;
        rt.anchoredPosition = vec;
	}
}
