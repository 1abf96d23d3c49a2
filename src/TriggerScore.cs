/*
 * A checkpoint flag that scores once per run: the first live egg to enter tips the flag over and
 * reports its number to ScoreManager, and OnGameStart resets it for the next run.
 */
using UnityEngine;
using UnityEngine.UI;

public class TriggerScore : LevelDynamicObject 
{    
    public LevelSection attachedToSection;
    
    public bool isTriggered = false;
    public int scoreNumber;
    
    public Transform flagPivot;
    
    public Text labelCheckpointNumber;
    
    
    
	// Use this for initialization
	void Start () 
	{
		HideFlag();
	}
    
    
	void OnTriggerEnter2D (Collider2D __c)
	{
		if(__c.CompareTag("EGG"))
		{
			if(!__c.GetComponent<Egg>().isDead && !isTriggered)
			{
				isTriggered = true;
				
				ShowFlag();
				
				ScoreManager.Instance.OnTriggerScore(scoreNumber);	
			}
        }
	}
    
    
    public void Init(int __scoreNumber)
    {
    	scoreNumber = __scoreNumber;
    	
    	labelCheckpointNumber.text = scoreNumber.ToString();
    	
    	HideFlag();
    }

    public override void OnGameStart ()
    {
        base.OnGameStart();

        isTriggered = false;

        HideFlag();
    }


    void ShowFlag()
    {
        // Rotates relative to the current angle, so the isTriggered guard keeps it from turning
        // twice; HideFlag resets it outright.
        flagPivot.Rotate(Vector3.forward * 90, Space.Self);
    }
    
    void HideFlag()
    {
    	flagPivot.localRotation = Quaternion.identity;
    }
    
    
    
    
}
