/*
 * Keeps a chain of level sections running ahead of the player by recycling pooled instances. Awake
 * builds the pool and a shuffled list of section IDs. OnGameInit returns every in-game section to
 * the pool and lays out the first sections after the start section. SectionPassed then adds one
 * section at the far end per pass and, from the third pass on, sends the oldest back to the pool.
 * Each new section is placed at the end point of the previous one and continues its score
 * numbering, and every spawnBonusScoreModulo-th section created gets a bonus letter.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelSectionManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last manager to wake is the one other scripts reach.
    /// </summary>
    public static LevelSectionManager Instance;

    public int playerCurrentSectionId;



    public bool isDebug;
    public int debugSpawnSectionId;

    [Header("BONUS LETTER SPAWN")]
    public int spawnBonusScoreModulo;

    [Header("SPAWN SECTION")]
    public int randomCursor = -1;
    public System.Random m_Gen = new System.Random();
    public int sectionsToCreateOnInit = 3;
    
    public List<int> randomSectionIDList;
    public int nextFirstSectionIDInGame;
    public int lastSectionIDInGame;

    [Header("PREFAB SECTION START")]
    public GameObject prefabSectionStart;

    [Header("PREFABS SECTION")]

    public int prefabSectionsPoolCount = 3;
    public GameObject[] prefabSections;



    public LevelSection sectionStart;
    /// <summary>
    /// Sections ready to spawn; an instance moves between this list and sectionsInGame and is
    /// removed from one before being added to the other.
    /// </summary>
    public List<LevelSection> sectionsPool;
    public List<LevelSection> sectionsInGame;

    /// <summary>
    /// Counts sections spawned since OnGameInit and drives the bonus-letter modulo.
    /// </summary>
    public int sectionsCreated = 0;
    /// <summary>
    /// Counts passes since OnGameInit; recycling of old sections starts after the second.
    /// </summary>
    public int sectionsPassed = 0;

    private int randomSeed;


    private void Awake()
    {
        Instance = this;

        InitPool();
    }

    private void InitPool()
    {
        sectionsPool = new List<LevelSection>();

        GameObject go = null;
        LevelSection sectionTemp = null;

        // Pooled copies are parked off-screen, each 100 units below the previous: with 3 prefabs
        // and 3 copies, 9 instances run from y -2000 down to y -2800.
        Vector3 spawnPoint = new Vector3(-2000, -2000, 0);

        for (int i = 0; i < prefabSections.Length; i++)
        {
            for (int j = 0; j < prefabSectionsPoolCount; j++)
            {
                go = Instantiate(prefabSections[i], spawnPoint, Quaternion.identity);
                go.transform.parent = this.transform;
                sectionTemp = go.GetComponent<LevelSection>();
                sectionsPool.Add(sectionTemp);
                sectionTemp.hidePosition = spawnPoint;
                sectionTemp.RemoveFromGame();
                spawnPoint.y -= 100f;
            }

            // One ID per prefab, taken from the last copy made of it, so the list gets one entry
            // for each prefab.
            randomSectionIDList.Add(sectionTemp.sectionID);
        }

       
        nextFirstSectionIDInGame = CryptoPlayerPrefs.GetInt("NEXT_FIRST_SECTION_ID", 8);

        lastSectionIDInGame = -1;


        ShuffleList();
    }

    /// <summary>
    /// Fisher–Yates shuffle in place, using a new System.Random on each call.
    /// </summary>
    public void ShuffleList()
    {
        System.Random random = new System.Random();
        int n = randomSectionIDList.Count;
        while (n > 1)
        {
            n--;
            int k = random.Next(n + 1);
            int value = randomSectionIDList[k];
            randomSectionIDList[k] = randomSectionIDList[n];
            randomSectionIDList[n] = value;
        }
    }

    /// <summary>
    /// Walks the shuffled list from the end towards index 1. When the cursor drops below 1, the
    /// list is reshuffled, the cursor set to its end and index 0 is returned. Example with 4 IDs:
    /// cursor set to 3, return [0]; then [3], [2], [1]; then reshuffle. Returns -1 when the list
    /// is empty.
    /// </summary>
    public int GetNextSectionID()
    {

        if (randomSectionIDList.Count > 0)
        {
            if (randomCursor < 1)
            {
                randomCursor = randomSectionIDList.Count - 1;

                ShuffleList();

                return randomSectionIDList[0];
            }
            
            return randomSectionIDList[randomCursor--];

        }

        return -1;
    }

    public void OnGameInit()
    {
        sectionsCreated = 0;
        sectionsPassed = 0;


        if (sectionStart == null)
        {
            GameObject go = Instantiate(prefabSectionStart, new Vector3(-2000, 2000f, 0f), Quaternion.identity);
            sectionStart = go.GetComponent<LevelSection>();
        }

        sectionStart.OnGameInit(0, new Vector3(-10f, 0f, 0f));

        // Moves every section left from the previous run back into the pool, oldest first, before
        // new ones are placed.
        while (sectionsInGame.Count > 0)
        {
            LevelSection s = sectionsInGame[0];
            sectionsInGame.RemoveAt(0);
            s.RemoveFromGame();
            sectionsPool.Add(s);
        }

        // Bonus letters get rarer as more bonuses are achieved: 0 achieved gives every 3rd
        // section, 1–2 every 4th, 3–4 every 5th, 5–6 every 6th, 7 or more every 7th.
        if(WordBonusManager.Instance.bonusAchievedCount == 0)
        {
            spawnBonusScoreModulo = 3;
        }
        else if (WordBonusManager.Instance.bonusAchievedCount < 3)
        {
            spawnBonusScoreModulo = 4;
        }
        else if (WordBonusManager.Instance.bonusAchievedCount < 5)
        {
            spawnBonusScoreModulo = 5;
        }
        else if (WordBonusManager.Instance.bonusAchievedCount < 7)
        {
            spawnBonusScoreModulo = 6;
        }
        else
        {
            spawnBonusScoreModulo = 7;
        }


        // Sections chain from the start section, so with the default of 3 the run opens with the
        // start section plus three sections.
        for (int i = 0; i < sectionsToCreateOnInit; i++)
        {
            SpawnNewSection();
        }
    }

    /// <summary>
    /// Spawned sections were already started in SpawnNewSection; this starts them again together
    /// with the start section and resets the player's section to 0.
    /// </summary>
    public void OnGameStart()
    {
        playerCurrentSectionId = 0;
        sectionStart.OnGameStart();

        for (int i = 0; i < sectionsInGame.Count; i++)
        {
            sectionsInGame[i].OnGameStart();
        }
    }


    public void SpawnNewSection()
    {
        // The new section attaches at the end point of the newest in-game section, or at the start
        // section's end when none has been created since OnGameInit.
        Vector3 spawnPoint = Vector3.zero;
        if (sectionsCreated > 0)
        {
            spawnPoint = sectionsInGame[sectionsInGame.Count - 1].sectionEndPoint.position;
        }
        else
        {
            spawnPoint = sectionStart.sectionEndPoint.position;
        }


        LevelSection sectionTemp = null;


        if (sectionsPool.Count > 0)
        {
            // Takes the first pooled instance with the next shuffled ID; i keeps that index so the
            // removal below takes the same entry.
            int idRandom = GetNextSectionID();
            int i = 0;

            for (i = 0; i < sectionsPool.Count; i++)
            {
                if (sectionsPool[i].sectionID == idRandom)
                {
                    sectionTemp = sectionsPool[i];
                    break;
                }
            }

            // In debug mode the shuffled choice is dropped and the first pooled section with
            // debugSpawnSectionId is used.
            if (isDebug)
            {
                sectionTemp = null;
                for (i = 0; i < sectionsPool.Count; i++)
                {
                    if (sectionsPool[i].sectionID == debugSpawnSectionId)
                    {
                        sectionTemp = sectionsPool[i];
                        break;
                    }
                }
            }


            if (sectionTemp != null)
            {
                sectionsPool.RemoveAt(i);
            }
        }


        //SPAWN NEW SECTION IN SCENE WHEN POOL NOT HAVE SECIONT ID
        if (sectionTemp == null)
        {
            if (isDebug)
            {
                // Each listed debug ID is paired with a fixed prefab index for this fallback.
                if (debugSpawnSectionId == 6)
                {
                    GameObject goTemp = Instantiate(prefabSections[2], new Vector3(-2000, -2000, 0f), Quaternion.identity);
                    sectionTemp = goTemp.GetComponent<LevelSection>();
                }
                else if (debugSpawnSectionId == 35)
                {
                    GameObject goTemp = Instantiate(prefabSections[21], new Vector3(-2000, -2000, 0f), Quaternion.identity);
                    sectionTemp = goTemp.GetComponent<LevelSection>();
                }
                else if (debugSpawnSectionId == 27)
                {
                    GameObject goTemp = Instantiate(prefabSections[20], new Vector3(-2000, -2000, 0f), Quaternion.identity);
                    sectionTemp = goTemp.GetComponent<LevelSection>();
                }
                else if (debugSpawnSectionId == 33)
                {
                    GameObject goTemp = Instantiate(prefabSections[19], new Vector3(-2000, -2000, 0f), Quaternion.identity);
                    sectionTemp = goTemp.GetComponent<LevelSection>();
                }

            }
            else
            {
                // Picks a prefab uniformly at random, so the new section's ID need not match the
                // one drawn; the new instance joins the pool once SectionPassed recycles it.
                GameObject goTemp = Instantiate(prefabSections[Random.Range(0, prefabSections.Length)], new Vector3(-2000, -2000, 0f), Quaternion.identity);
                sectionTemp = goTemp.GetComponent<LevelSection>();
            }
        }

        sectionsCreated += 1;

        // Score numbering continues from the newest in-game section's nextScoreNumber; the first
        // section after OnGameInit starts at 1.
        int nextScoreNumber = 1;
        if (sectionsInGame.Count > 0)
        {
            nextScoreNumber = sectionsInGame[sectionsInGame.Count - 1].nextScoreNumber;
        }


        sectionTemp.OnGameInit(nextScoreNumber, spawnPoint);
        sectionTemp.OnGameStart();
        sectionsInGame.Add(sectionTemp);

        // With a modulo of 4, bonus letters appear on the 4th, 8th and 12th section created since
        // OnGameInit.
        if (sectionsCreated > 0 && sectionsCreated % spawnBonusScoreModulo == 0)
        {
            WordBonusManager.Instance.SpawnBonusLetter(sectionTemp.bonusLetterSpawnPoint);
        }

        lastSectionIDInGame = sectionTemp.sectionID;
    }


    /// <summary>
    /// Sections with an ID of 0 or below trigger nothing. With 3 initial sections the in-game count
    /// goes 3, 4, 5, then on the third pass 6 back to 5, and stays at 5 from then on.
    /// </summary>
    public void SectionPassed(LevelSection __section)
    {
        if (__section.sectionID > 0)
        {
            SpawnNewSection();

            sectionsPassed += 1;

            if (sectionsPassed > 2)
            {
                LevelSection s = sectionsInGame[0];
                sectionsInGame.RemoveAt(0);
                s.RemoveFromGame();
                sectionsPool.Add(s);
            }
        }
    }


    /// <summary>
    /// Called by LevelSectionStartPoint when a live egg enters a section.
    /// </summary>
    public void OnNewSection(int __sectionId)
    {
        playerCurrentSectionId = __sectionId;
    }
}
