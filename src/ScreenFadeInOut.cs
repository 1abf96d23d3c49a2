using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class ScreenFadeInOut : MonoBehaviour 
{
	public static ScreenFadeInOut Instance;
	
	public bool isFading = false;
	
    public Image image;
    public GameObject imageGO;
    
    
    
	// Use this for initialization
	void Awake () 
	{
		Instance = this;
		
		imageGO.SetActive(false);
	}
    
    
    
	public void DoTransition()
	{
		// The overlay starts in the current theme's background colour, so the fade reads as the
		// scene colour clearing away rather than a flash of another colour.
		image.color = ThemeManager.Instance.themes[ThemeManager.Instance.themeId].gameCameraBackgroundColor;
		
		imageGO.SetActive(true);
		isFading = true;
		// The last fade left the overlay clear, so it is made opaque at once before it fades again.
		image.CrossFadeAlpha(1.0f, 0.0f, true);
		image.CrossFadeAlpha(0.0f, 0.25f, false);
		
		// Cancelling first means a second call inside the 0.25 s window restarts the hide timer
		// instead of letting an earlier timer cut the new fade short.
		CancelInvoke("Disable");
		Invoke("Disable", 0.25f);
	}
	
	
	void Disable()
	{
		imageGO.SetActive(false);
		isFading = false;
	}
	
	
	
}
