/*
 * Drives the game's UI panels (menu, in-game HUD, game over and shop) as a scene singleton that
 * other managers reach through Instance. Each Show method switches panel GameObjects on or off,
 * restarts their animation clips and reads scores, coins and theme colours from the other
 * managers. GameLogic.state is written here, to Menu or HeroSelection, and UpdatePanelMenuIAP
 * reads it back to decide whether the shop's restore button also needs refreshing. The usual flow
 * is menu, then game, then game over, then back to the menu after a 0.2 s delay, with the shop
 * reachable from the menu and returning to it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MenuLogic : MonoBehaviour
{

    /// <summary>
    /// Set in Awake, so other scripts may only use it once this object has awoken; a second
    /// MenuLogic in the scene would overwrite it.
    /// </summary>
    public static MenuLogic Instance;


    [Header ("COMMON")]
    public GameObject panelCommon ;
    public Text panelCommonCoinTotal ;
    public Text panelCommonDebugThemeId;
    public Animation shakeCoinAnimation;
    /// <summary>
    /// Score labels that take the theme's score colour in OnThemeChange.
    /// </summary>
    public Text[] panelScoreText;

    [Header("MENU")]
    public GameObject panelMenu;
    public Text panelMenuBestScoreText;
    public Text panelMenuPlayCountText;
    public GameObject panelMenuSpriteNoAds;
    public GameObject panelMenuSpriteNoAdsPro;

    public Animation panelMenuTitleAnimation ;
    public Animation panelMenuScoresAnimation ;
    public Animation panelMenuButtonsAnimation;
    public Animation panelMenuButtonHeroAnimation;

    public GameObject panelMenuButtonImageSFXOn ;
    public GameObject panelMenuButtonImageSFXOff ;


    /// <summary>
    /// Ice decorations, shown only for theme 0; the sand set below is shown only for theme 1.
    /// </summary>
    public GameObject[] panelMenuEnvIceObjects;
    public GameObject[] panelMenuEnvSandObjects;

    public Image[] panelMenuButtonImages ;


    [Header("GAME")]

    public GameObject panelGame ;
    public Text panelGameScore;
    public Text panelGameBestScore;
    public Animation panelGameScoresAnimation;
    public Animation panelGameScorePop ;


    [Header("GAMEOVER")]
    public GameObject panelGameOver;
    public Text panelGameOverScore;
    public Text panelGameOverBestScore ;
    public GameObject panelGameOverVideoReward;
    public Animation panelGameOverScoresAnimation;
    public Animation panelGameOverButtonsAnimation;
    public Animation panelGameOverButtonShareImageAnimation;
    public RawImage panelGameOverButtonShareImageRawImage;
    public Animation panelGameOverButtonVideoAdAnimation ;
    public GameObject panelGameOverButtonVideoAd ;

    public GameObject panelGameOverBannerBonus ;
    public GameObject panelGameOverBannerBonusCoins ;
    public GameObject panelGameOverBannerBonusCoinsOff ;
    public GameObject[] panelGameOverBannerBonusLettersOn ;
    public GameObject[] panelGameOverBannerBonusLettersOff ;

    public Image[] panelGameOverButtonImages;




    [Header("SHOP")]
    public GameObject panelShop ;
    public GameObject panelShopButtonRestoreIAP;
    public Animation panelShopButtonsAnimation;
    public Animation panelShopButtonEggAnimation ;
    public Animation panelShopButtonCarAnimation;

    /// <summary>
    /// Set when Unity reports a pause, which is how OpenFacebookPage tells that the device switched
    /// to another app.
    /// </summary>
    bool leftApp ;


    void Awake()
    {
        Instance = this ; 
    }

    void OnApplicationPause ()
    {
        leftApp = true ;
    }




    public void ShakeCoins ()
    {
        // Stopping first makes Play restart the shake from its first frame, even if a shake is
        // already running.
        shakeCoinAnimation.Stop ();
        shakeCoinAnimation.Play("UICoinShake");
    }

    /// <summary>
    /// Applies ThemeManager's current theme to the menu decorations and the UI colours.
    /// </summary>
    public void OnThemeChange ()
    {
        // Theme 0 shows the ice set and theme 1 the sand set. Any other id leaves both sets as
        // they were but still recolours, which needs themes to have an entry for that id.
        if (ThemeManager.Instance.themeId == 0)
        {
            for (int i = 0; i < panelMenuEnvSandObjects.Length; i++)
            {
                panelMenuEnvSandObjects[i].SetActive(false);
            }

            for (int i = 0; i < panelMenuEnvIceObjects.Length; i++)
            {
                panelMenuEnvIceObjects[i].SetActive(true);
            }
        }

        else if (ThemeManager.Instance.themeId == 1)
        {
            for (int i = 0; i < panelMenuEnvSandObjects.Length; i++)
            {
                panelMenuEnvSandObjects[i].SetActive(true);
            }

            for (int i = 0; i < panelMenuEnvIceObjects.Length; i++)
            {
                panelMenuEnvIceObjects[i].SetActive(false);
            }            
        }

        for (int i = 0; i < panelMenuButtonImages.Length; i++)
        {
            panelMenuButtonImages[i].color = ThemeManager.Instance.themes[ThemeManager.Instance.themeId].buttonColor;
        }


        for (int i = 0; i < panelGameOverButtonImages.Length; i++)
        {
            panelGameOverButtonImages[i].color = ThemeManager.Instance.themes[ThemeManager.Instance.themeId].buttonColor;
        }

        for (int i = 0; i < panelScoreText.Length; i++)
        {
            panelScoreText[i].color = ThemeManager.Instance.themes[ThemeManager.Instance.themeId].scoreTextColor;
        }
    }

    /// <summary>
    /// Resets the game and returns to the menu; __changeTheme is true when coming from game over
    /// and false when coming back from the shop.
    /// </summary>
    public void ShowPanelMenu (bool __changeTheme)
    {
        if (__changeTheme)
        {
            // Runs before GameInit and the fade, so the new theme is already in place when the
            // menu appears.
            ThemeManager.Instance.ChangeTheme ();
        }

        GameLogic.Instance.GameInit ();
        ScreenFadeInOut.Instance.DoTransition ();

        panelMenu.SetActive (true);
        panelGame.SetActive (false);
        panelGameOver.SetActive (false);


        // Stop leaves the button at whatever angle the shake had reached, so the rotation is reset
        // by hand before deciding whether to shake again.
        panelMenuButtonHeroAnimation.Stop ();
        panelMenuButtonHeroAnimation.transform.localRotation = Quaternion.identity;
        // The hero button only shakes when 200 or more coins are available; with 199 it stays
        // still.
        if (ScoreManager.Instance.coinAvailable >= 200)
        {
            panelMenuButtonHeroAnimation.Play ("UIMenuButtonHeroShake");
        }

        UpdateButtonSFX();


        panelMenuTitleAnimation.Play ("UIMenuTitleShow");
        panelMenuScoresAnimation.Play ("UIMenuScoresShow");
        panelMenuButtonsAnimation.Play ("UIMenuButtonsShow");

        HideButtonWatchVideoAd ();

        // Runs while state still holds its old value, so coming back from the shop (HeroSelection)
        // also refreshes the shop's restore button before the shop is hidden.
        UpdatePanelMenuIAP ();
        HideButtonWatchVideoAd ();

        HidePanelShop();



        // French gets its own labels; every other system language uses the English ones.
        if (GameLogic.Instance.systemLanguage == SystemLanguage.French)
        {
            panelMenuBestScoreText.text = "MEILLEUR SCORE : " + ScoreManager.Instance.playerBestScore.ToString();
            panelMenuPlayCountText.text = "PARTIES JOUEES : " + ScoreManager.Instance.playCount.ToString();
        }
        else
        {
            panelMenuBestScoreText.text = "BEST SCORE : " + ScoreManager.Instance.playerBestScore.ToString();
            panelMenuPlayCountText.text = "GAMES PLAYED : " + ScoreManager.Instance.playCount.ToString();
        }


        // Set last so that the checks made above still saw the previous state.
        GameLogic.Instance.state = GameLogic.STATE.Menu;
    }


    /// <summary>
    /// __animate picks between the animated hide clips and the "Now" clips that hide at once.
    /// </summary>
    public void HidePanelMenu(bool __animate)
    {
        if (__animate)
        {
            panelMenuTitleAnimation.Play ("UIMenuTitleHide");
            panelMenuButtonsAnimation.Play ("UIMenuButtonsHide");
        }
        else
        {
            panelMenuTitleAnimation.Play ("UIMenuTitleHideNow");
            panelMenuButtonsAnimation.Play ("UIMenuButtonsHideNow");
        }

        panelMenuButtonHeroAnimation.Stop();
        // Puts the hero button back at its rest pose, (0, -360) with no rotation, since Stop
        // leaves it wherever the clip had moved it.
        panelMenuButtonHeroAnimation.transform.localPosition = new Vector3 (0f, -360f, 0f);
        panelMenuButtonHeroAnimation.transform.localRotation = Quaternion.identity;

        panelMenu.SetActive (false);
    }

    /// <summary>
    /// Shows the plain no-ads sprite for non-pro players and the pro sprite otherwise. It can be
    /// called again after a purchase or restore so that the menu, and the shop if it is open,
    /// reflect the new isPro.
    /// </summary>
    public void UpdatePanelMenuIAP ()
    {
        if (!AdsManager.Instance.isPro)
        {
            panelMenuSpriteNoAds.SetActive (true);
            panelMenuSpriteNoAdsPro.SetActive (false);
        }
        else
        {
            panelMenuSpriteNoAds.SetActive (false);
            panelMenuSpriteNoAdsPro.SetActive (true);
        }

        // Only while the shop is open (HeroSelection), so its restore button stays in step with
        // isPro.
        if (GameLogic.Instance.state == GameLogic.STATE.HeroSelection)
        {
            UpdatePanelShopIAP ();
        }

    }

    public void PressMenuButtonPlay ()
    {
        panelMenu.SetActive (false);
        GameLogic.Instance.GameStart ();
    }

    public void PressMenuButtonHero ()
    {
        SoundManager.Instance.PlayButton ();
        ShowPanelShop ();
    }

    public void PressMenuButtonIAPNoAds ()
    {
        if(!AdsManager.Instance.isPro)
        {
            SoundManager.Instance.PlayButton ();
            AdsManager.Instance.PurchaseIAPNoAds ();
        }
    }

    public void PressMenuButtonGameCenter ()
    {
        SoundManager.Instance.PlayButton ();
        ScoreManager.Instance.ShowLeaderboardUI ();
    }

    public void PressMenuButtonGameCenterAchievements ()
    {
        SoundManager.Instance.PlayButton ();
        ScoreManager.Instance.ShowAchievementUI ();
    }

    public void PressMenuButtonToggleSFX ()
    {
        // Toggle runs before PlayButton, so the click sound already follows the new on/off
        // setting.
        SoundManager.Instance.Toggle ();
        SoundManager.Instance.PlayButton ();
        UpdateButtonSFX();
    }


    /// <summary>
    /// Only isSoundOn == 1 counts as on; every other value shows the off icon.
    /// </summary>
    void UpdateButtonSFX ()
    {
        if (SoundManager.Instance.isSoundOn==1)
        {
            panelMenuButtonImageSFXOn.SetActive (true);
            panelMenuButtonImageSFXOff.SetActive (false);            
        }
        else
        {
            panelMenuButtonImageSFXOn.SetActive (false);
            panelMenuButtonImageSFXOff.SetActive (true);    
        }
    }


    /////////////// GAME ///////

    public void OnGameStart ()
    {
        HidePanelMenu (true);

        panelGame.SetActive (true);

        if (GameLogic.Instance.systemLanguage == SystemLanguage.French)
        {
            panelGameBestScore.text = "RECORD "+ ScoreManager.Instance.playerBestScore.ToString();
        }
        else
        {
            panelGameBestScore.text = "BEST "+ ScoreManager.Instance.playerBestScore.ToString();
        }




        panelGameScoresAnimation.Play ("UIGameScoresShow");
    }


    /// <summary>
    /// Hides the HUD before the game-over panel is built.
    /// </summary>
    public void OnGameOver ()
    {
        HidePanelGame();

        panelGameScoresAnimation.Play ("UIGameScoresHide");

        ShowPanelGameOver ();
    }


    /// <summary>
    /// Refreshes the score label without the pop animation or sound that OnTriggerScore adds.
    /// </summary>
    public void UpdateGame ()
    {
        panelGameScore.text = ScoreManager.Instance.playerScore.ToString();
       
    }


    public void OnTriggerScore ()
    {
        panelGameScore.text = ScoreManager.Instance.playerScore.ToString();
        panelGameScorePop.Play ("UIGameLabelScorePop");

        SoundManager.Instance.PlayScore();
    }

    void HidePanelGame ()
    {
        panelGame.SetActive (false);
    }

    public void PressGameEndGame ()
    {
        SoundManager.Instance.PlayButton();

        // Records the car's current position as its crash position before GameOver runs, so
        // quitting by button ends the run as if it had crashed there.
        Car.Instance.crashPosition = Car.Instance.tr.position;

        GameLogic.Instance.GameOver ();
    }



    /////////// GAME OVER //////


    void ShowPanelGameOver ()
    {
        panelGameOver.SetActive (true);



        if(WordBonusManager.Instance.collectedLettersCount>0)
        {
            panelGameOverBannerBonus.SetActive (true);

            // Always walks five slots, so both letter arrays need at least five entries. With 3
            // letters collected, slots 0 to 2 show as on and slots 3 and 4 as off.
            for (int i = 0; i < 5; i++)
            {
                if (i < WordBonusManager.Instance.collectedLettersCount)
                {
                    panelGameOverBannerBonusLettersOn[i].SetActive (true);
                    panelGameOverBannerBonusLettersOff[i].SetActive (false);
                }
                else
                {
                    panelGameOverBannerBonusLettersOn[i].SetActive (false);
                    panelGameOverBannerBonusLettersOff[i].SetActive (true);
                }
            }


            // Five or more letters completes the word: the coin reward is paid and the bonus is
            // reset after the letters have been drawn, so this banner still shows the full word
            // while the next run starts empty.
            if (WordBonusManager.Instance.collectedLettersCount>4)
            {
                panelGameOverBannerBonusCoins.SetActive (true);
                panelGameOverBannerBonusCoinsOff.SetActive (false); 

                ScoreManager.Instance.OnCollectAllBonusLetters();
                WordBonusManager.Instance.ResetBonus ();
            }
            else
            {
                panelGameOverBannerBonusCoins.SetActive (false);
                panelGameOverBannerBonusCoinsOff.SetActive (true); 
            }

        }
        else
        {
            panelGameOverBannerBonus.SetActive (false);
        }


        panelGameOverButtonsAnimation.Play ("UIGameOverButtonsShow");
        panelGameOverScoresAnimation.Play ("UIGameOverScoresShow");

        panelGameOverVideoReward.SetActive (false);



        // Places the share preview at x = 1600 before its show clip plays.
        panelGameOverButtonShareImageAnimation.transform.localPosition = new Vector3(1600, -220f, 0);
        panelGameOverButtonShareImageRawImage.enabled = true ;
        panelGameOverButtonShareImageRawImage.texture = ScreenshotManager.Instance.renderTexture;
        panelGameOverButtonShareImageAnimation.Play ("UIButtonShareImageShow");

        panelGameOverScore.text = ScoreManager.Instance.playerScore.ToString();
        panelGameOverBestScore.text = ScoreManager.Instance.playerBestScore.ToString();
    }


    public void HidePanelGameOver ()
    {       
        panelGameOverButtonsAnimation.Play ("UIGameOverButtonsHide");

        // Turns off the share preview so the screenshot texture is no longer drawn after the panel
        // closes.
        panelGameOverButtonShareImageRawImage.enabled = false ;

        HideButtonWatchVideoAd ();

        panelGameOver.SetActive (false);
    }


    public void ShowButtonWatchVideoAd ()
    {
        panelGameOverButtonVideoAd.SetActive (true);
        panelGameOverButtonVideoAdAnimation.Play ("UIGameOverButtonVideoAdShow");
    }

    public void HideButtonWatchVideoAd ()
    {        
        panelGameOverButtonVideoAd.SetActive (false);
    }

    public void PressGameOverButtonRetry ()
    {
        SoundManager.Instance.PlayButton();

        HidePanelGameOver ();

        // Cancelling first keeps one pending call, so several quick presses bring the menu back
        // only once, 0.2 s after the last press.
        CancelInvoke ("ShowPanelMenuFromGameOver");
        Invoke ("ShowPanelMenuFromGameOver",0.2f);
    }

    void ShowPanelMenuFromGameOver ()
    {
        // Passes true, so every return from game over switches theme, unlike coming back from the
        // shop.
        ShowPanelMenu (true);
    }

    public void PressGameOverButtonWatchVideoAd ()
    {
        SoundManager.Instance.PlayButton ();

        AdsManager.Instance.ShowVideoAdForCoinsFromGameOver ();
    }

    public void ShowVideoReward ()
    {
        panelGameOverVideoReward.SetActive (true);
    }

    public void PressGameOverButtonRateMe ()
    {
        SoundManager.Instance.PlayButton ();

        // Opens the store page that matches the platform; on any other platform the button only
        // plays its click.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Application.OpenURL("https://apps.example/app/risky-road");
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            Application.OpenURL("market://details?id=com.example.riskyroad");
        }

    }

    public void PressGameOverButtonGameCenter ()
    {
        SoundManager.Instance.PlayButton ();

        ScoreManager.Instance.ShowLeaderboardUI ();
    }

    public void PressGameOverButtonFacebookTelbetor ()
    {
        SoundManager.Instance.PlayButton ();

        // Cleared before the attempt so that only a pause that happens after this press counts as
        // having left the app.
        leftApp = false ;

        StartCoroutine (OpenFacebookPage ());

    }
    /// <summary>
    /// Tries the native profile link first and waits one second. If no pause was reported by then,
    /// the native link is taken to have failed and the web page is opened instead; otherwise the
    /// flag is only cleared.
    /// </summary>
    IEnumerator OpenFacebookPage()
    {
        Application.OpenURL("fb://profile/000000000000000");


        yield return new WaitForSeconds(1);

        if (!leftApp)
        {
            Application.OpenURL("https://social.example/studio-games");
        }
        else
        {
            leftApp = false ;
        }
    }

    public void PressGameOverButtonShare ()
    {
        SoundManager.Instance.PlayButton ();

        StartCoroutine ("PostScreenshot");
    }


    IEnumerator PostScreenshot ()
    {
        // Waits until the frame has finished rendering before the post image is made.
        yield return new WaitForEndOfFrame ();


        ScreenshotManager.Instance.MakePostImage ();

        string __text ="";

        if (GameLogic.Instance.systemLanguage == SystemLanguage.French)
        {
            __text ="OMG ! Je viens de faire "+ ScoreManager.Instance.playerScore+" points à #RiskyRoad ! Essaie de me battre ! ";
        }
        else
        {
            __text ="OMG ! I just scored "+ ScoreManager.Instance.playerScore+" points in #RiskyRoad ! Can you beat my score ? ";
        }

        // Opens the Android native share sheet with the localised text plus a store link, a title,
        // and the screenshot file in persistentDataPath.
        Prime31.EtceteraAndroid.shareWithNativeShareIntent (
            __text+" https://store.example/apps/details?id=com.example.riskyroad",
            "Risky Road",
            "",
            Application.persistentDataPath+"/screenshot.png");

    }





    /////////////// SHOP /////////////


    public void ShowPanelShop ()
    {
        HidePanelMenu (false);

        panelShop.SetActive (true);
        panelShopButtonsAnimation.Play ("UIShopButtonsShow");

        UpdatePanelShopIAP ();

        ShopManager.Instance.Show();


        // Stop leaves both tab buttons mid-shake, so they are put back at their rest poses, (-64,
        // -360) and (-192, -360) with no rotation, before the egg button starts to shake.
        panelShopButtonEggAnimation.Stop();
        panelShopButtonCarAnimation.Stop();
        panelShopButtonEggAnimation.transform.localRotation = Quaternion.identity;
        panelShopButtonCarAnimation.transform.localRotation = Quaternion.identity;
        panelShopButtonEggAnimation.transform.localPosition = new Vector3 (-64f, -360f, 0f);
        panelShopButtonCarAnimation.transform.localPosition = new Vector3 (-192, -360f, 0f);
        panelShopButtonEggAnimation.Play("UIShopButtonEggShake");



        // Set last; from now on UpdatePanelMenuIAP also refreshes the shop's restore button.
        GameLogic.Instance.state = GameLogic.STATE.HeroSelection ;
    }

    public void HidePanelShop ()
    {
        panelShopButtonEggAnimation.Stop();
        panelShopButtonCarAnimation.Stop();
        panelShopButtonEggAnimation.transform.localRotation = Quaternion.identity;
        panelShopButtonCarAnimation.transform.localRotation = Quaternion.identity;
        panelShopButtonEggAnimation.transform.localPosition = new Vector3 (-64f, -360f, 0f);
        panelShopButtonCarAnimation.transform.localPosition = new Vector3 (-192, -360f, 0f);

        panelShop.SetActive (false);
    }


    /// <summary>
    /// The restore-purchase button is shown only to players who are not pro.
    /// </summary>
    void UpdatePanelShopIAP ()
    {
        if(AdsManager.Instance.isPro)
        {
            panelShopButtonRestoreIAP.SetActive (false);
        }
        else
        {
            panelShopButtonRestoreIAP.SetActive (true);
        }
    }

    public void PressShopButtonBack()
    {
        SoundManager.Instance.PlayButton();

        HidePanelShop();

        ShopManager.Instance.Hide();

        // Passes false, so leaving the shop keeps the current theme.
        ShowPanelMenu(false);
    }

    /// <summary>
    /// After the same pose reset as in ShowPanelShop, the car button shakes, since it is now the
    /// tab not being shown.
    /// </summary>
    public void PressShopButtonShowEggs ()
    {
        panelShopButtonEggAnimation.Stop();
        panelShopButtonCarAnimation.Stop();
        panelShopButtonEggAnimation.transform.localRotation = Quaternion.identity;
        panelShopButtonCarAnimation.transform.localRotation = Quaternion.identity;
        panelShopButtonEggAnimation.transform.localPosition = new Vector3 (-64f, -360f, 0f);
        panelShopButtonCarAnimation.transform.localPosition = new Vector3 (-192, -360f, 0f);

        panelShopButtonCarAnimation.Play("UIShopButtonCarShake");

        SoundManager.Instance.PlayButton();

        ShopManager.Instance.PressShopButtonShowEggs();
    }

    /// <summary>
    /// Mirror of PressShopButtonShowEggs: the egg button shakes while cars are listed.
    /// </summary>
    public void PressShopButtonShowCars ()
    {
        panelShopButtonEggAnimation.Stop();
        panelShopButtonCarAnimation.Stop();
        panelShopButtonEggAnimation.transform.localRotation = Quaternion.identity;
        panelShopButtonCarAnimation.transform.localRotation = Quaternion.identity;
        panelShopButtonEggAnimation.transform.localPosition = new Vector3 (-64f, -360f, 0f);
        panelShopButtonCarAnimation.transform.localPosition = new Vector3 (-192, -360f, 0f);

        panelShopButtonEggAnimation.Play("UIShopButtonEggShake");

        SoundManager.Instance.PlayButton ();

        ShopManager.Instance.PressShopButtonShowCars ();
    }


    public void PressShopButtonRestoreIAP ()
    {
        // Hidden right away so it cannot be pressed twice; UpdatePanelShopIAP shows it again if
        // the player is still not pro.
        panelShopButtonRestoreIAP.SetActive (false);
        SoundManager.Instance.PlayButton ();

        AdsManager.Instance.RestoreIAP ();
    }



}
