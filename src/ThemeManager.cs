/*
 * Holds the colour themes and picks the active one, then pushes its colours to the ground
 * material, the car smoke, the shop materials and other managers. themeId indexes themes and is
 * read directly by the shop, screenshot and fade code.
 */
using UnityEngine;
using System;

public class ThemeManager : MonoBehaviour 
{
	public static ThemeManager Instance;
	public bool isFirstStart;
	public bool isDebug;

	public int themeId;
		
	[System.Serializable]
	public class Theme
	{
		public string themeName;
		
		public Color gameCameraBackgroundColor;
		public Color scoreTextColor;
		public Color groundGradientTopColor = new Color (1,147/255.0f,10/255.0f,1);
		public Color groundGradientBottomColor = new Color (245/255.0f,1,60/255.0f,1);
		public Color buttonColor = new Color (11/255.0f,175/255.0f,1,1);
		public Color carSmokeColor = new Color (245/255.0f,1,60/255.0f,1);
	}
	
	public Theme[] themes;
	
	
	public Material groundGradientMat;
	
	public Material eggMat;
	public Material eggB1Mat;
	public Material eggB2Mat;
	
	public Material carBodyMat;
	public Material carBottomBorderMat;
	public Material carLightMat;
	public Material carWheelOuterMat;
	public Material carDecalMat;
	
	public ParticleSystem carFXSmoke;
	
	
	void Awake () 
	{
		Instance = this;
		
		isFirstStart = true;
		
		// Outside debug the theme starts as 1; in debug the inspector value stays.
		if(!isDebug)
			themeId = 1;
	}
	
	
	
	/// <summary>
	/// Outside debug each call picks 0 or 1 with even odds, except the first call after Awake,
	/// which always picks 0. Every call then refreshes the dependants.
	/// </summary>
	public void ChangeTheme()
	{	
		if(!isDebug)
		{
			if(UnityEngine.Random.Range(0.0f,1.0f)>0.5f)
				themeId = 0;
			else
				themeId = 1;
			
			if(isFirstStart)
			{
				isFirstStart = false;
				themeId = 0;
			}
		}
		
		carFXSmoke.startColor = themes[themeId].carSmokeColor;
		
		MenuLogic.Instance.OnThemeChange();
		GameCamera.Instance.OnThemeChange();
		
		ForegroundCycle.Instance.OnThemeChange();
		BackgroundCycle.Instance.OnThemeChange(); // sky and clouds..
		
		ForegroundCycle.Instance.OnThemeChange();
		
		// The ground shader reads its gradient through these two named properties.
		groundGradientMat.SetColor ("_GradientTopColor", themes[themeId].groundGradientTopColor);
		groundGradientMat.SetColor ("_GradientBottomColor", themes[themeId].groundGradientBottomColor);
		
		ShopManager.Instance.UpdateEggColor();
		ShopManager.Instance.UpdateCarColors();
 	}

	
}
