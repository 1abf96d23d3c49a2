/*
 * Turns single-pointer mouse or touch input into game state. Outside a run, a tap on empty menu
 * space starts play. During a run, it exposes whether a touch is held, plus its world positions,
 * times and duration, for other scripts to read. The top tenth of the screen is excluded from
 * both, and taps on UI are kept from counting as game input.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InputHandler : MonoBehaviour 
{

	public static InputHandler Instance;
    
	public bool touchDown;
	public float touchDuration;
	public Vector3 touchStart;
    public Vector3 touchEnd;
    public Vector3 touchPos;
    public float touchStartTime;
    public float touchEndTime;
   	GameObject currentUIGO;
    int fingerId = -1;
    
	void Awake () 
	{
		Instance = this;

        Input.multiTouchEnabled = false;
        fingerId = -1;

		// Mouse queries use pointer id -1, while on iPhone and Android the single allowed touch is
		// id 0.
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            fingerId = 0;
        }
	}


    void Update () 
    {
        if (GameLogic.Instance.state == GameLogic.STATE.HeroSelection)
        {
            currentUIGO = null;
            return;
        }
        
        if (GameLogic.Instance.state != GameLogic.STATE.GameRunning)
        {
            touchDown = false;
            
            if (!ScreenFadeInOut.Instance.isFading)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    // Example: on a 1920-pixel-high screen only presses below y=1728 count.
                    if (Input.mousePosition.y < Screen.height*0.9f && EventSystem.current.IsPointerOverGameObject(fingerId))
                    {
                        // Remembering the pressed UI object lets the release below tell a button
                        // tap from a tap on empty space.
                        currentUIGO = EventSystem.current.currentSelectedGameObject;
                    }
                }
                
                if (Input.GetMouseButtonUp(0))
                {
                    if (Input.mousePosition.y < Screen.height*0.9f && !EventSystem.current.IsPointerOverGameObject(fingerId))
                    {
                        // Play starts only when no UI object was recorded, the release is off UI
                        // and the state is still Menu; any other release clears the remembered
                        // object.
                        if (currentUIGO == null && GameLogic.Instance.state == GameLogic.STATE.Menu)
                        {
                            MenuLogic.Instance.PressMenuButtonPlay();
                        }
                        else
                        {
                            currentUIGO = null;
                        }
                    }
                    else
                    {
                        currentUIGO = null;
                    }
                }
            }
        }
        else if (GameLogic.Instance.state == GameLogic.STATE.GameRunning)
        {
            if (touchDown)
            {
                // Accumulates scaled time, so at gameTimeScale 1.4 it grows 1.4 times faster than
                // real time.
                touchDuration += Time.deltaTime;
            }

            if (Input.GetMouseButtonDown(0))
            {
                if (Input.mousePosition.y < Screen.height*0.9f)
                {
                    if (EventSystem.current.IsPointerOverGameObject(fingerId))
                    {
                        currentUIGO = EventSystem.current.currentSelectedGameObject;
                    }
                    else
                    {
                        touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                        // A touch counts only when it starts below the cutoff and off UI; start,
                        // end and current positions all begin at the same world point.
                        touchDown = true;
                        touchStart = touchPos;
                        touchEnd = touchPos;
                        touchDuration = 0f;
                        touchStartTime = Time.timeSinceLevelLoad;
                    }
                }
            }
            
            if (Input.GetMouseButton(0))
            {
                touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            }

            if (Input.GetMouseButtonUp(0))
            {
                touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // Release ends the touch wherever it happens, including over UI or the top strip.
                touchDown = false;
                touchEnd = touchPos;
                touchEndTime = Time.timeSinceLevelLoad;
            }
            
        }
        else
        {
            touchDown = false;
        }
    }
}
