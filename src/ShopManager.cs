/*
 * Runs the shop where the player buys and picks an egg look and a car look. LoadPrefs overlays
 * saved unlock flags and current ids on the inspector-set theme arrays; ShowEggs or ShowCars
 * builds one tile per theme in array order, so a tile's index equals its theme id. SelectEgg and
 * SelectCar spend coins, save unlocks and push the chosen colours into ThemeManager's shared
 * materials. While the shop is open a coroutine polls for a rewarded video ad, and isShowingEggs
 * records which list exists so the two Press buttons rebuild only on a change.
 */
using UnityEngine;
using System.Collections;
using Heyzap;



public class ShopManager : MonoBehaviour 
{
	public static ShopManager Instance;
	
	public bool isShopOpened = false;
	
	public Animation animationEgg;
	public Animation animationCar;
	
	/// <summary>
	/// The Press methods compare against this before destroying and rebuilding tiles.
	/// </summary>
	public bool isShowingEggs = false; // vs cars
	
	/// <summary>
	/// Indexes eggThemes, and also shopItems while the egg list is on screen.
	/// </summary>
	public int currentEggId;
	public int currentCarId;
	
	[System.Serializable]
	public class EggTheme
	{
		public EGGTYPE type;
		public bool isSelected = false;
		public bool isLocked = true;
		public int price = 200;
		
		public Color eggColor = new Color(161/255.0f,138/255.0f,17/255.0f,1);
		public Color eggColor2 = new Color(161/255.0f,138/255.0f,17/255.0f,1); // for big egg second color 
		public Color eggShopColor = new Color(161/255.0f,138/255.0f,17/255.0f,1);
	}
	
	public enum EGGTYPE {EggA, EggB};

	public EggTheme[] eggThemes;
	
	
	[System.Serializable]
	public class CarTheme
	{
		public bool isSelected = false;
		public bool hasDecal = false;
		public bool isLocked = true;
		public int price = 200;
		
		public Color carBodyColor = new Color(0,149/255.0f,1,1);
		public Color carBottomBorderColor = new Color(123/255.0f,204/255.0f,239/255.0f,1);
		public Color carLightColor = new Color(1,223/255.0f,50/255.0f,1);
		public Color carWheelOuterColor = new Color(57/255.0f,57/255.0f,57/255.0f,1);
		public Color carDecalColor = new Color(0,149/255.0f,1,1);
	}
	
	public CarTheme[] carThemes;
	
	/// <summary>
	/// Rebuilt on each list switch after the earlier tiles are destroyed.
	/// </summary>
	public ShopItem[] shopItems;
	
	/// <summary>
	/// Scratch value for the latest tile's position, overwritten for every tile.
	/// </summary>
	public Vector3 spawnPosition;
	public Transform listContent;
	public GameObject shopItemPrefab;
	
	
	public GameObject containerShop;
	
	public GameObject envIce;
	public GameObject envSand;
	
	public Camera shopCamera;
	
	public GameObject buttonVideoAd;
	
	public GameObject carDecal;
	
	
	public GameObject eggA;
	public GameObject eggB;

	Coroutine checkShopVideoAdsRoutine;

	
	void Awake ()
	{
		Instance = this;
		
		// Hide runs first so the shop starts closed.
		Hide();
		
		LoadPrefs();
	}
	

	/// <summary>
	/// Theme 0 of each kind is always unlocked; other ids are unlocked only when their saved flag
	/// is 1. The saved current id picks which theme is marked selected.
	/// </summary>
	void LoadPrefs()
	{
		currentEggId = CryptoPlayerPrefs.GetInt("CURRENT_EGG_ID", 0);
		
		for (int i=1;i<eggThemes.Length;i++)
		{
			eggThemes[i].isSelected = false;
			
			if(CryptoPlayerPrefs.GetInt("EGG_IS_UNLOCKED_" + i, 0) == 1)
			{
				eggThemes[i].isLocked = false;
			}
			else
			{
				eggThemes[i].isLocked = true;
			}
		}
		
		// first egg is unlocked always...
		eggThemes[0].isLocked = false;
		
		// The saved id is used as an index as is, so it has to be within the array.
		eggThemes[currentEggId].isSelected = true;
		
		
		currentCarId = CryptoPlayerPrefs.GetInt("CURRENT_CAR_ID", 0);
		
		for (int i=1;i<carThemes.Length;i++)
		{
			carThemes[i].isSelected = false;
			
			if(CryptoPlayerPrefs.GetInt("CAR_IS_UNLOCKED_" + i, 0) == 1)
			{
				carThemes[i].isLocked = false;
			}
			else
			{
				carThemes[i].isLocked = true;
			}
		}
		
		// first car is unlocked always...
		carThemes[0].isLocked = false;
		
		carThemes[currentCarId].isSelected = true;
		
	}
	
	
	
	void SavePrefs()
	{
		CryptoPlayerPrefs.SetInt("CURRENT_EGG_ID", currentEggId);
		CryptoPlayerPrefs.SetInt("CURRENT_CAR_ID", currentCarId);
	}
	
	
	
	public void Show()
	{
		isShopOpened = true;
		
		// Reloading on every open makes the flags match what is saved.
		LoadPrefs();
		
		containerShop.SetActive(true);
		
		
		if(ThemeManager.Instance.themeId == 0)
		{
			envIce.SetActive(true);
			envSand.SetActive(false);
		}
		else
		{
			envIce.SetActive(false);
			envSand.SetActive(true);
		}
		
		shopCamera.backgroundColor = ThemeManager.Instance.themes[ThemeManager.Instance.themeId].gameCameraBackgroundColor;
				
		UpdateCarDesign();
		UpdateEggDesign();
		
		// Switches to the car list; if cars are already shown, nothing is rebuilt.
		PressShopButtonShowCars();
		
		
		// Stopping any earlier loop keeps one poller running even if Show is called twice.
		if(checkShopVideoAdsRoutine != null)
			StopCoroutine(checkShopVideoAdsRoutine);
		checkShopVideoAdsRoutine = StartCoroutine(CheckShopVideoAds());
	}
	
	
	public void Hide()
	{
		isShopOpened = false;
		
		if(checkShopVideoAdsRoutine != null)
		{
			StopCoroutine(checkShopVideoAdsRoutine);
			checkShopVideoAdsRoutine = null;
		}
		
		containerShop.SetActive(false);
	}
	
	
	
	
	/// <summary>
	/// Every 3 seconds shows the video ad button when an incentivized ad is ready, otherwise hides
	/// it and asks for one to be fetched. It runs until Hide stops it.
	/// </summary>
	IEnumerator CheckShopVideoAds()
	{
		while(true)
		{
			if(HZIncentivizedAd.IsAvailable())
			{
				buttonVideoAd.SetActive(true);
			}
			else
			{
				buttonVideoAd.SetActive(false);
				HZIncentivizedAd.Fetch();
			}
				
			yield return new WaitForSeconds(3.0f);
		}
	}
	
	
	
	public void PressShopButtonWatchVideoAd()
	{
		// Hidden at once so the ad can't be started twice; the poller shows it again when another
		// ad is ready.
		buttonVideoAd.SetActive(false);
		
		AdsManager.Instance.ShowVideoAdForCoinsFromShop();
	}
	
	
	
	public void PressShopButtonShowEggs()
	{
		if(!isShowingEggs)
		{
			for (int i=0;i<shopItems.Length;i++)
			{
				Destroy(shopItems[i].gameObject);
			}
			
			ShowEggs();
		}
	}
	
	
	
	void ShowEggs()
	{
		isShowingEggs = true;
		
		int __items = eggThemes.Length;
		
		// Two tiles per row, 120 units apart, so the height is items*60+80: 6 eggs give 3 rows and
		// 440.
		Vector2 vsizeDelta = new Vector2(600,__items*60+80);
		listContent.GetComponent<RectTransform>().sizeDelta = vsizeDelta;
		
		shopItems = new ShopItem[__items];
		
		int __currentAddYPos = 0;
		for (int i=0;i<__items;i++)
		{
			Transform instance = Instantiate(shopItemPrefab).transform;
			instance.SetParent(listContent.transform);
			
			// Even indices go in the left column at x 128, odd ones at x 380 and then move to the
			// next row: i=0 lands at (128,-80), i=1 at (380,-80), i=2 at (128,-200).
			if(i%2==0)
			{
				spawnPosition = new Vector3(128,__currentAddYPos*-120-80,0);
			}
			else
			{	
				spawnPosition = new Vector3(380,__currentAddYPos*-120-80,0);
				
				__currentAddYPos ++;
			}
				
			instance.localPosition = spawnPosition;
			instance.localEulerAngles = new Vector3(0,0,0);
			instance.localScale = Vector3.one;
			
			// shopItems[i] matches eggThemes[i], which SelectEgg relies on when it looks up tiles
			// by theme id.
			shopItems[i] = instance.gameObject.GetComponent<ShopItem>();
			
			
			if(eggThemes[i].type==EGGTYPE.EggA)
			{	
				shopItems[i].Init(ShopItem.TYPE.Egg, i, eggThemes[i].eggShopColor, eggThemes[i].eggShopColor, eggThemes[i].isLocked, eggThemes[i].price, eggThemes[i].isSelected);
			}
			else
			{			
				shopItems[i].Init(ShopItem.TYPE.EggB, i, eggThemes[i].eggShopColor, eggThemes[i].eggColor2, eggThemes[i].isLocked, eggThemes[i].price, eggThemes[i].isSelected);
			}
		}
	}
	
	
	
	/// <summary>
	/// A locked egg is bought if coins allow: it is unlocked, paid for, saved at once and checked
	/// for the all-eggs achievement. Without enough coins the error sound plays, the coin display
	/// shakes and nothing else changes. An unlocked or just-bought egg then becomes current.
	/// </summary>
	public void SelectEgg(ShopItem __item)
	{
		if(eggThemes[__item.id].isLocked)
		{
			if(ScoreManager.Instance.coinAvailable >= eggThemes[__item.id].price)
			{
				SoundManager.Instance.PlayUnlock();
				
				eggThemes[__item.id].isLocked = false;
				
				ScoreManager.Instance.UseCoins(eggThemes[__item.id].price);
				
				CryptoPlayerPrefs.SetInt("EGG_IS_UNLOCKED_" + __item.id, 1);
				CryptoPlayerPrefs.Save();
				__item.UnlockNow(false);
				
				CheckEggAchievements();
			}
			else
			{
				SoundManager.Instance.PlayError();
				
				MenuLogic.Instance.ShakeCoins();

				return;
			}
		}
			
		
		// The old tile is found by currentEggId, so this expects the egg list to be the one on
		// screen.
		shopItems[currentEggId].Unselect();
		eggThemes[currentEggId].isSelected = false;

		currentEggId = __item.id;
		shopItems[currentEggId].Select();
		eggThemes[currentEggId].isSelected = true;
				
				
		UpdateEggDesign();
		UpdateEggColor();
		
		animationEgg.Play("ShopEggAnimation");
		
		// Only the current ids are written here; unlock flags were saved during the purchase.
		SavePrefs();
	}
	
	
	void UpdateEggDesign()
	{
		if(eggThemes[currentEggId].type==EGGTYPE.EggB)
		{
			eggA.SetActive(false);
			eggB.SetActive(true);
		}
		else
		{
			eggA.SetActive(true);
			eggB.SetActive(false);
		}
	}
	
	
	
	public void UpdateEggColor()
	{
		// These materials are shared, so every object using them changes. EggB's two parts take
		// eggColor and eggColor2.
		ThemeManager.Instance.eggMat.color = eggThemes[currentEggId].eggColor;
		ThemeManager.Instance.eggB1Mat.color = eggThemes[currentEggId].eggColor;
		ThemeManager.Instance.eggB2Mat.color = eggThemes[currentEggId].eggColor2;
	}
	
	
	
	
	
	
	public void PressShopButtonShowCars()
	{
		if(isShowingEggs)
		{
			for (int i=0;i<shopItems.Length;i++)
			{
				Destroy(shopItems[i].gameObject);
			}
			
			ShowCars();
		}
	}
	
	
	
	/// <summary>
	/// Same two-column layout and sizing as ShowEggs, filled from carThemes.
	/// </summary>
	void ShowCars()
	{
		isShowingEggs = false;
		
		int __items = carThemes.Length;
		
		Vector2 vsizeDelta = new Vector2(600,__items*60+80);
		listContent.GetComponent<RectTransform>().sizeDelta = vsizeDelta;
		
		shopItems = new ShopItem[__items];
		
		int __currentAddYPos = 0;
		for (int i=0;i<__items;i++)
		{
			Transform instance = Instantiate(shopItemPrefab).transform;
			instance.SetParent(listContent.transform);
			
			if(i%2==0)
			{
				spawnPosition = new Vector3(128,__currentAddYPos*-120-80,0);
			}
			else
			{	
				spawnPosition = new Vector3(380,__currentAddYPos*-120-80,0);
				
				__currentAddYPos ++;
			}
				
			instance.localPosition = spawnPosition;
			instance.localEulerAngles = new Vector3(0,0,0);
			instance.localScale = Vector3.one;
			
			shopItems[i] = instance.gameObject.GetComponent<ShopItem>();

			// Decal cars pass carDecalColor as the second colour so the tile tints its decal
			// image.
			if(!carThemes[i].hasDecal)
			{
				shopItems[i].Init(ShopItem.TYPE.Car, i, carThemes[i].carBodyColor, carThemes[i].carBodyColor, carThemes[i].isLocked, carThemes[i].price, carThemes[i].isSelected);
			}
			else
			{
				shopItems[i].Init(ShopItem.TYPE.CarWithDecal, i, carThemes[i].carBodyColor, carThemes[i].carDecalColor, carThemes[i].isLocked, carThemes[i].price, carThemes[i].isSelected);
			}
		}
	}
	
	
	
	/// <summary>
	/// Same purchase and selection flow as SelectEgg, with car prices, the CAR_IS_UNLOCKED_ flags
	/// and the all-cars achievement.
	/// </summary>
	public void SelectCar(ShopItem __item)
	{
		if(carThemes[__item.id].isLocked)
		{
			if(ScoreManager.Instance.coinAvailable >= carThemes[__item.id].price)
			{
				SoundManager.Instance.PlayUnlock();
				
				carThemes[__item.id].isLocked = false;
				
				ScoreManager.Instance.UseCoins(carThemes[__item.id].price);
				
				CryptoPlayerPrefs.SetInt("CAR_IS_UNLOCKED_" + __item.id, 1);
				CryptoPlayerPrefs.Save();
				__item.UnlockNow(false);
				
				CheckCarAchievements();
			}
			else
			{
				SoundManager.Instance.PlayError();
				
				MenuLogic.Instance.ShakeCoins();

				return;
			}
		}
			
		
		shopItems[currentCarId].Unselect();
		carThemes[currentCarId].isSelected = false;

		currentCarId = __item.id;
		shopItems[currentCarId].Select();
		carThemes[currentCarId].isSelected = true;
				
				
		UpdateCarDesign();
		UpdateCarColors();
		
		animationCar.Play("ShopCarAnimation");
		
		SavePrefs();
	}
	
	
	
	void UpdateCarDesign()
	{
		// Only the decal object toggles here; all colours come from UpdateCarColors.
		if(carThemes[currentCarId].hasDecal)
		{
			carDecal.SetActive(true);
		}
		else
		{
			carDecal.SetActive(false);
		}
	}
	
	
	

	
	public void UpdateCarColors()
	{
		ThemeManager.Instance.carBodyMat.color = carThemes[currentCarId].carBodyColor;
		ThemeManager.Instance.carBottomBorderMat.color = carThemes[currentCarId].carBottomBorderColor;
		ThemeManager.Instance.carLightMat.color = carThemes[currentCarId].carLightColor; 
		ThemeManager.Instance.carWheelOuterMat.color = carThemes[currentCarId].carWheelOuterColor;
		ThemeManager.Instance.carDecalMat.color = carThemes[currentCarId].carDecalColor;
	}
	
	
	
	void  CheckEggAchievements()
	{
		bool allUnlocked = true;
		
		// Starts at 1 because theme 0 is always unlocked; the first locked one ends the check.
		// With a single theme the loop is skipped and the achievement is reported.
		for (int i=1;i<eggThemes.Length;i++)
		{
			if(eggThemes[i].isLocked)
			{
				allUnlocked = false;
				break;
			}
		}
		
		if(allUnlocked)
		{
			ScoreManager.Instance.AchievementUnlockAllEggs();
		}
	}
	
	
	
	void  CheckCarAchievements()
	{
		bool allUnlocked = true;
		
		for (int i=1;i<carThemes.Length;i++)
		{
			if(carThemes[i].isLocked)
			{
				allUnlocked = false;
				break;
			}
		}
		
		if(allUnlocked)
		{
			ScoreManager.Instance.AchievementUnlockAllCars();
		}
	}
	
	
	
	
}
