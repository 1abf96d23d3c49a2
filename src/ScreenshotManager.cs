/*
 * Builds a shareable image of the end of a run. Capture, or CaptureWithDelay 0.3 seconds later,
 * sets the themed scenery and score labels, moves this object to the car's crash x and renders a
 * dedicated camera once into renderTexture. MakePostImage then reads that render texture back and
 * writes it as a PNG, so it should run after a capture has finished rendering. Between runs
 * OnGameInit parks the object far below the level.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.IO;


public class ScreenshotManager : MonoBehaviour 
{
	public static ScreenshotManager Instance;
	public Text labelScore;
	public Text labelBestScore;
	
	public Camera screenShotCamera;
	
	Transform tr;
	
	public Texture2D imageTexture;
	public RenderTexture renderTexture;
	
	public GameObject titleEnvIce;
	public GameObject titleEnvSand;
	
	void Awake () 
	{
		Instance = this;
		tr = GetComponent<Transform>();
	}
	
	void Start()
	{
		screenShotCamera.orthographicSize = GameCamera.Instance.cameraSizeInGame * Screen.height/Screen.width * 0.5633803f;
		
		// Kept disabled so the camera draws only when _CaptureNow turns it on and calls Render.
		screenShotCamera.enabled = false;
	}
	
	
	public void OnGameInit()
	{
		tr.position = new Vector3(0,-2000,0); 
	}
	
	
	public void CaptureWithDelay()
	{
		StartCoroutine(_CaptureWithDelay());
	}
	
	
	public void Capture()
	{
		StartCoroutine(_CaptureNow());
	}
	
	
	
	IEnumerator _CaptureWithDelay()
	{	
		yield return new WaitForSeconds(0.3f);
		StartCoroutine(_CaptureNow());
	}
	
	
	IEnumerator _CaptureNow()
	{
		if(ThemeManager.Instance.themeId==0)
		{
			titleEnvIce.SetActive(true);
			titleEnvSand.SetActive(false);
		}
		else
		{
			titleEnvIce.SetActive(false);
			titleEnvSand.SetActive(true);
		}

		screenShotCamera.backgroundColor = ThemeManager.Instance.themes[ThemeManager.Instance.themeId].gameCameraBackgroundColor;

		labelScore.color = ThemeManager.Instance.themes[ThemeManager.Instance.themeId].scoreTextColor;
		labelScore.text = "SCORE " + ScoreManager.Instance.playerScore.ToString();
		
		labelBestScore.color = ThemeManager.Instance.themes[ThemeManager.Instance.themeId].scoreTextColor;
		// French uses the word RECORD; every other language gets BEST.
		if(GameLogic.Instance.systemLanguage == SystemLanguage.French)
			labelBestScore.text = "RECORD " + ScoreManager.Instance.playerBestScore.ToString();
		else
			labelBestScore.text = "BEST " + ScoreManager.Instance.playerBestScore.ToString();
		
		// Only x follows the crash point; y and z are reset so the framing height stays the same
		// wherever the car crashed.
		Vector3 __pos = tr.position;
		__pos.x = Car.Instance.crashPosition.x;
		__pos.y = 0;
		__pos.z = 0;
		tr.position = __pos;
		
		// enable the camera...
		screenShotCamera.enabled = true;
		
		screenShotCamera.targetTexture = renderTexture;
		
		// Rendering waits for the end of the frame so the label and scenery changes above are in
		// place first; the second wait comes before the camera is disabled again.
		yield return new WaitForEndOfFrame();
	    
		screenShotCamera.Render();
		yield return new WaitForEndOfFrame();
		
		// disable the camera...
		screenShotCamera.enabled = false;
	}
	
	
	
	public void MakePostImage()
	{
		if(imageTexture!=null)
		{
			Destroy(imageTexture);
			imageTexture = null;
		}
		
		// A fresh 512x512 texture, matching the area read below; it is destroyed once the PNG is
		// written, so imageTexture is null between calls.
		imageTexture = new Texture2D(512,512, TextureFormat.ARGB32, false);
		
		// read the pixels from the active render targe to the texture...
	    RenderTexture.active = renderTexture;
	    // ReadPixels copies from whichever render texture is active, which is why renderTexture is
	    // made active first and active is reset to null afterwards.
	    imageTexture.ReadPixels(new Rect(0, 0, 512,512), 0, 0);
	    imageTexture.Apply();
	    byte[] bytes = imageTexture.EncodeToPNG();
        // Same file name on every call, so each image overwrites the last.
        File.WriteAllBytes(Application.persistentDataPath+"/screenshot.png", bytes);
		
		RenderTexture.active = null;
		
		Destroy(imageTexture);
		imageTexture = null;
	}
	
	
	
}
