/*
 * One placeable chunk of the level that owns its checkpoint, score triggers, obstacles, bumpers,
 * lifts, coins and tutorial prompts. OnGameInit moves it to a given position and numbers its score
 * triggers, and OnGameStart resets and starts all of its parts. RemoveFromGame parks it at
 * hidePosition and puts its physical parts back to rest, and CheckpointPassed reports back to
 * LevelSectionManager.
 */
using UnityEngine;

public class LevelSection : MonoBehaviour 
{
    [Header("SECTION IDENTIFICATION")]
	public int sectionID = -1;

	[Header("SCORE NUMBER FOR THE NEXT SECTION")]
 	public int nextScoreNumber;

	[Header("SECTION DELIMITERS")]
 	public Transform sectionStartPoint;
 	public Transform sectionEndPoint;

 	[Header("CHECKPOINT")]
 	public Checkpoint checkpoint;

 	[Header("SCORE TRIGGERS")]
 	public TriggerScore[] triggerScores;

 	[Header("DYNAMIC OBSTACLES")]
    public LevelDynamicObject[] levelDynamicObjects;

    [Header("BUMPERS")]
    public Bumper[] bumpers;

    [Header("LIFT")]
    public Lift[] lifts;

    [Header("COINS")]
    public Coin[] coins;

    [Header("TUTORIAL IN START SECTION ONLY")]
    public GameObject uiTapToPlay;
    public GameObject uiTapToMove;

    [Header("BONUS LETTER SPAWN POINT")]
    public Transform bonusLetterSpawnPoint;
    
	Transform tr;
	public Vector3 hidePosition;
	public GameObject container;


    void Awake ()  
    {
    	tr = GetComponent<Transform>();
    	// Back-reference lets the checkpoint reach the section it belongs to.
    	checkpoint.attachedToSection = this;
    }

    public void OnGameInit(int __scoreNumber, Vector3 __pos)
    {
        tr.position = __pos;
        if (container != null)
        {
        	container.SetActive(true);
        }
        // Triggers receive consecutive numbers; e.g. starting at 10 with three triggers they get
        // 10, 11 and 12, and nextScoreNumber becomes 13.
        for (int i=0; i<triggerScores.Length; i++)
        {
        	triggerScores[i].Init(__scoreNumber);
            __scoreNumber ++;
        }
        nextScoreNumber = __scoreNumber;
        if (uiTapToPlay != null)
        {
        	// Before a run the tap-to-play prompt shows; OnGameStart swaps it for tap-to-move.
        	uiTapToPlay.SetActive(true);
        }
        if (uiTapToMove != null)
        {
        	uiTapToMove.SetActive(false);
        }
    }

    public void OnGameStart ()
    {
    	if (checkpoint != null)
    	{
    		checkpoint.OnGameStart();
    	}

    	for (int i=0; i<triggerScores.Length; i++)
        {
        	triggerScores[i].OnGameStart();
        }

    	for (int i=0; i<bumpers.Length; i++)
        {
        	bumpers[i].OnGameStart();
        }

    	for (int i=0; i<lifts.Length; i++)
        {
            lifts[i].OnGameStart();
        }

        for (int i=0; i<coins.Length; i++)
        {
        	// Coins are shown again at each start; RemoveFromGame leaves them as they are.
        	coins[i].Show(); 
        }

        for (int i=0; i<levelDynamicObjects.Length; i++)
        {
            levelDynamicObjects[i].OnGameStart();
        }
        if (uiTapToPlay != null)
        {
        	uiTapToPlay.SetActive(false);
        }
        if (uiTapToMove != null)
        {
        	uiTapToMove.SetActive(true);
        }
    }





    public void RemoveFromGame()
    {
        // Parking the section at hidePosition moves it out of play without deactivating its root;
        // only the optional container is switched off.
        tr.position = hidePosition;
        
        for (int i=0; i<levelDynamicObjects.Length; i++)
        {
            levelDynamicObjects[i].RemoveFromGame();
        }

        for (int i=0; i<bumpers.Length; i++)
        {
            bumpers[i].RemoveFromGame();
        }

        for (int i=0; i<lifts.Length; i++)
        {
            lifts[i].RemoveFromGame();
        }

        if (container != null)
        {
        	container.SetActive(false);
        }
    }


    public void CheckpointPassed ()
    {
        LevelSectionManager.Instance.SectionPassed(this);
    }

}
