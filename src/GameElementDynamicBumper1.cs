/*
 * Pulses a ConstantForce2D on and off. After a random start delay of up to startRandomWaitMax,
 * BumpStart applies bumpForce for duration seconds, and BumpStop then clears it and schedules the
 * next pulse after interval; e.g. 1 and 1 give one push every 2 seconds.
 */
using UnityEngine;

public class GameElementDynamicBumper1 : MonoBehaviour 
{

    public bool isTriggered;

	public float interval = 1f;
	public float duration = 1f;
	public float startRandomWaitMax;

    public Vector2 bumpForce;
    public ConstantForce2D bumperConstantForce;


    void Start()
    {
    	CancelInvoke("BumpStart");
    	Invoke("BumpStart", Random.Range(0f, startRandomWaitMax));
    }


    void BumpStart()
    {
    	if (!isTriggered)
    	{
    		isTriggered = true;

    		bumperConstantForce.force = bumpForce;

    		CancelInvoke("BumpStop");
    		Invoke("BumpStop", duration);
    	}
    }

    void BumpStop()
    {
    	if (isTriggered)
    	{
    		isTriggered = false;

    		bumperConstantForce.force = Vector2.zero;
    		
    		CancelInvoke("BumpStart");
    		Invoke("BumpStart", interval);
    	}
    }

}
