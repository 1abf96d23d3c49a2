/*
 * Holds scores, play count and coin counters, and keeps them in CryptoPlayerPrefs under fixed
 * keys. Runs are scored through OnGameStart, OnTriggerScore and OnCollectCoin, then OnGameOver
 * saves everything and reports leaderboard scores and achievements to the game service if it is
 * connected. Coin grants and spending save at once and rewrite the coin label in MenuLogic.
 */
using UnityEngine;
using System.Collections;

public class ScoreManager : MonoBehaviour
{ 

    public static ScoreManager Instance ;

    /// <summary>
    /// The play count is raised at each game start and saved only at game over.
    /// </summary>
    public int playCount;
    public int playerScore;
    public int playerBestScore;

    public int coinAvailable ;
    /// <summary>
    /// Coins picked up in the current run; SaveData adds them to the lifetime total.
    /// </summary>
    public int coinCollectInGame ;
    public int coinCollectTotal ;


    void Awake()
    {
        Instance = this;
    }


    void Start ()
    {
        StartCoroutine (InitGameCenter());
    }

    IEnumerator InitGameCenter ()
    {
        // Connects to the game service one second after Start instead of straight away.
        yield return new WaitForSeconds (1f);
        UM_GameServiceManager.instance.Connect ();
    }


    public void OnGameStart ()
    {
        playCount ++ ;
        playerScore = 0;

        coinCollectInGame = 0 ;
    }

    public void OnGameOver ()
    {
       
        SaveData ();
    }


    public void ShowLeaderboardUI ()
    {
        // When not connected this only starts a connection, so the player has to press again to
        // see the board.
        if(UM_GameServiceManager.instance.ConnectionSate== UM_ConnectionState.CONNECTED)
        {
            UM_GameServiceManager.Instance.ShowLeaderBoardUI("riskyroad_leaderboard_1");
        }
        else
        {
            UM_GameServiceManager.instance.Connect();
        }
    }

    public void ShowAchievementUI ()
    {
        if(GooglePlayConnection.State== GPConnectionState.STATE_CONNECTED)
        {
            UM_GameServiceManager.Instance.ShowAchievementsUI();
        }
        else
        {
            UM_GameServiceManager.instance.Connect();
        }
    }


    //////////////// DATA ///////////
    public void LoadData ()
    {
        playerBestScore = CryptoPlayerPrefs.GetInt ("BEST_SCORE",0); 
        playCount = CryptoPlayerPrefs.GetInt ("TOTAL_PLAY",0) ;
        coinAvailable = CryptoPlayerPrefs.GetInt ("COIN_AVAILABLE",0) ;
        coinCollectTotal = CryptoPlayerPrefs.GetInt("COIN_COLLECT_TOTAL",0);
       
    }

    void SaveData ()
    {
        // Starts from the stored lifetime total rather than the in-memory field and adds this
        // run's coins. Example: a stored 480 plus 25 collected gives 505, which reaches the
        // 500-coin achievement below.
        coinCollectTotal = CryptoPlayerPrefs.GetInt("COIN_COLLECT_TOTAL",0);
        coinCollectTotal+=coinCollectInGame;


        // The best score is only raised here, at game over, so during a run playerBestScore still
        // holds the previous record.
        if (playerScore> playerBestScore)
        {
            playerBestScore = playerScore ;
        }

        CryptoPlayerPrefs.SetInt ("TOTAL_PLAY", playCount);
        CryptoPlayerPrefs.SetInt ("BEST_SCORE", playerBestScore);
        CryptoPlayerPrefs.SetInt ("COIN_AVAILABLE",coinAvailable);
        CryptoPlayerPrefs.SetInt ("COIN_COLLECT_TOTAL", coinCollectTotal);
       
        CryptoPlayerPrefs.Save ();



        // The thresholds are checked one by one and not as a chain, so reaching 100 plays sends
        // both the 5-play and the 100-play unlocks, and every later save sends them again.
        if (playCount>=5 && UM_GameServiceManager.instance.ConnectionSate== UM_ConnectionState.CONNECTED)
        {
            UM_GameServiceManager.instance.UnlockAchievement("riskyroad_achievement_1");
        }
        if (playCount>=100 && UM_GameServiceManager.instance.ConnectionSate== UM_ConnectionState.CONNECTED)
        {
            UM_GameServiceManager.instance.UnlockAchievement("riskyroad_achievement_2");
        }
        if (playCount>=1000 && UM_GameServiceManager.instance.ConnectionSate== UM_ConnectionState.CONNECTED)
        {
            UM_GameServiceManager.instance.UnlockAchievement("riskyroad_achievement_3");
        }


        // A zero score submits nothing and checks no score achievements; otherwise the best score,
        // not this run's score, goes to the leaderboard.
        if (playerScore>0)
        {

            if (UM_GameServiceManager.instance.ConnectionSate== UM_ConnectionState.CONNECTED)
            {
                UM_GameServiceManager.Instance.SubmitScore("riskyroad_leaderboard_1",playerBestScore);
            }

            if (playerScore>=10 && UM_GameServiceManager.instance.ConnectionSate== UM_ConnectionState.CONNECTED)
            {
                UM_GameServiceManager.instance.UnlockAchievement("riskyroad_achievement_10");
            }
            if (playerScore>=20 && UM_GameServiceManager.instance.ConnectionSate== UM_ConnectionState.CONNECTED)
            {
                UM_GameServiceManager.instance.UnlockAchievement("riskyroad_achievement_11");
            }
            if (playerScore>=30 && UM_GameServiceManager.instance.ConnectionSate== UM_ConnectionState.CONNECTED)
            {
                UM_GameServiceManager.instance.UnlockAchievement("riskyroad_achievement_12");
            }
            if (playerScore>=40 && UM_GameServiceManager.instance.ConnectionSate== UM_ConnectionState.CONNECTED)
            {
                UM_GameServiceManager.instance.UnlockAchievement("riskyroad_achievement_13");
            }
            if (playerScore>=50 && UM_GameServiceManager.instance.ConnectionSate== UM_ConnectionState.CONNECTED)
            {
                UM_GameServiceManager.instance.UnlockAchievement("riskyroad_achievement_14");
            }

        }


        if (coinCollectTotal >= 100 && UM_GameServiceManager.instance.ConnectionSate== UM_ConnectionState.CONNECTED)
        {
            UM_GameServiceManager.instance.UnlockAchievement("riskyroad_achievement_20");
        }
        if (coinCollectTotal >= 500 && UM_GameServiceManager.instance.ConnectionSate== UM_ConnectionState.CONNECTED)
        {
            UM_GameServiceManager.instance.UnlockAchievement("riskyroad_achievement_21");
        }
        if (coinCollectTotal >= 1000 && UM_GameServiceManager.instance.ConnectionSate== UM_ConnectionState.CONNECTED)
        {
            UM_GameServiceManager.instance.UnlockAchievement("riskyroad_achievement_22");
        }


    }

    /// <summary>
    /// The score becomes the checkpoint number itself instead of being added to, so passing
    /// checkpoint 7 makes the score 7.
    /// </summary>
    public void OnTriggerScore (int __checkpointNumber)
    {
        playerScore = __checkpointNumber;

        // Since the best score is only updated at game over, the high-score HUD's Show is called
        // at every checkpoint past the old record, not only at the first one.
        if (playerScore > playerBestScore)
        {
            HudNewHighScore.Instance.Show ();
        }

        MenuLogic.Instance.OnTriggerScore ();
    }


    public void CoinUpdate ()
    {
        MenuLogic.Instance.panelCommonCoinTotal.text = coinAvailable.ToString();
    }


    /// <summary>
    /// Both counters change only in memory here; coinAvailable is saved with the rest at game over.
    /// </summary>
    public void OnCollectCoin ()
    {
        coinCollectInGame++;
        coinAvailable++;

        MenuLogic.Instance.panelCommonCoinTotal.text = coinAvailable.ToString();

    }

    /// <summary>
    /// The full word pays 40 coins, saved at once rather than at game over.
    /// </summary>
    public void OnCollectAllBonusLetters ()
    {
        coinAvailable+=40;

        MenuLogic.Instance.panelCommonCoinTotal.text = coinAvailable.ToString();

        CryptoPlayerPrefs.SetInt("COIN_AVAILABLE",coinAvailable);
        CryptoPlayerPrefs.Save();

        // Plays the same coin sound as the video reward.
        SoundManager.Instance.PlayCoinVideoReward ();

        CoinUpdate ();
    }

    /// <summary>
    /// Saves the new balance at once, so a grant or purchase outlives a crash before game over.
    /// </summary>
    public void AddCoins (int __c)
    {
        coinAvailable+=__c;

        CryptoPlayerPrefs.SetInt("COIN_AVAILABLE",coinAvailable);
        CryptoPlayerPrefs.Save();
        CoinUpdate ();
    }



    /// <summary>
    /// A rewarded video pays a fixed 20 coins, saved at once.
    /// </summary>
    public void AddVideoCoins ()
    {
        coinAvailable+=20;

        CryptoPlayerPrefs.SetInt("COIN_AVAILABLE",coinAvailable);
        CryptoPlayerPrefs.Save();

        SoundManager.Instance.PlayCoinVideoReward ();

        CoinUpdate ();
    }

    /// <summary>
    /// Spending is AddCoins with a negated amount. Example: 200 available and UseCoins(150) leaves
    /// and saves 50.
    /// </summary>
    public void UseCoins (int __c)
    {
        AddCoins (-__c);
    }


    /// <summary>
    /// Unlocks the all-cars achievement only while connected; nothing is queued otherwise.
    /// </summary>
    public void AchievementUnlockAllCars ()
    {
        if(UM_GameServiceManager.instance.ConnectionSate== UM_ConnectionState.CONNECTED)
        {
            UM_GameServiceManager.instance.UnlockAchievement("riskyroad_achievement_30");
        }
    }

    public void AchievementUnlockAllEggs ()
    {
        if(UM_GameServiceManager.instance.ConnectionSate== UM_ConnectionState.CONNECTED)
        {
            UM_GameServiceManager.instance.UnlockAchievement("riskyroad_achievement_40");
        }
    }

}
