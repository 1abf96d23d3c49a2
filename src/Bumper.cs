/*
 * A pad that pushes with a ConstantForce2D in a repeating cycle. After a random start delay,
 * BumpStart applies bumpForce for duration seconds. BumpStop then clears the force and waits
 * interval seconds before starting again. OnGameStart draws duration and interval once per round
 * from randomDuration and randomInterval. RemoveFromGame cancels both pending calls and zeroes the
 * force.
 */
using UnityEngine;

public class Bumper : MonoBehaviour 
{
	public bool isTriggered;

	public Vector2 randomDuration = new Vector2(1f, 1.5f);
	public Vector2 randomInterval = new Vector2(1f, 1.2f);

	public float interval = 1f;
	public float duration = 1f;
	public float startRandomWaitMax;

	public Vector2 bumpForce;

	public ConstantForce2D bumperConstantForce;
	public Transform bumperInner;

	public void OnGameStart ()
	{
		CancelInvoke ("BumpStop");
		CancelInvoke ("BumpStart");

		isTriggered = false;
		bumperInner.localPosition = Vector3.zero;

		duration = Random.Range (randomDuration.x, randomDuration.y);
		interval = Random.Range (randomInterval.x, randomInterval.y);

		// With startRandomWaitMax left at 0, Random.Range(0, 0) gives 0 and the first bump is
		// scheduled with no delay.
		Invoke ("BumpStart", Random.Range (0f, startRandomWaitMax));
	}

	public void RemoveFromGame ()
	{
		isTriggered = false;
		bumperConstantForce.force = Vector2.zero;
		bumperInner.localPosition = Vector3.zero;

		CancelInvoke ("BumpStart");
		CancelInvoke ("BumpStop");
	}

	private void BumpStart () 
	{
		if (!isTriggered) 
		{
			isTriggered = true;
			bumperConstantForce.force = bumpForce;

			// Cancelling before re-invoking keeps at most one BumpStop pending.
			CancelInvoke ("BumpStop");
			
			Invoke ("BumpStop", duration);
		}
	}

	private void BumpStop ()
	{
		if (isTriggered) 
		{
			isTriggered = false;

			bumperConstantForce.force = Vector2.zero;
			
			// The same pattern keeps at most one BumpStart pending, so the cycle cannot double up.
			CancelInvoke ("BumpStart");
			
			Invoke ("BumpStart", interval);
		}
	}

}
