/*
 * Notifies its section the first time a living egg enters its trigger in a round; OnGameStart
 * re-arms it.
 */
using UnityEngine;

public class Checkpoint : LevelDynamicObject 
{
	public LevelSection attachedToSection;
	public bool isTriggered;

	private void OnTriggerEnter2D (Collider2D __c)
	{
		// Assumes every EGG-tagged collider has an Egg component.
		if (__c.CompareTag ("EGG") && !__c.GetComponent<Egg> ().isDead && !isTriggered) 
		{
			isTriggered = true;

			attachedToSection.CheckpointPassed();
		}
	}

	public override void OnGameStart ()
	{
		base.OnGameStart ();

		isTriggered = false;
	}
}
