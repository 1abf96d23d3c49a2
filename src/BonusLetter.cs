/*
 * A bonus letter plays a short animation when it is collected, and 0.2 seconds later it is moved
 * far off-screen with its animation stopped. isAnimating keeps a second collection from restarting
 * the sequence before Hide runs.
 */
using UnityEngine;

public class BonusLetter : MonoBehaviour
{	
	public bool isInGame;
	public bool isAnimating;

	public int letterID;
	
	//Control
	public Transform tr;
	public CircleCollider2D circleCollider;

	public Animation collectAnim;
	public Transform trAnim;

	private void Awake ()
	{
		tr = GetComponent<Transform>();			
		circleCollider = GetComponent<CircleCollider2D>();			
	}	

	public void DoCollectAnimation ()
	{
		if (!isAnimating) 
		{
			isAnimating = true;

			collectAnim.Play("BonusCollect");

			CancelInvoke("Hide");
			Invoke("Hide", 0.2f);
		}
	}

	private void Hide ()
	{
		// The letter is parked outside the playfield rather than deactivated.
		tr.position = new Vector3(-2300f, -1300f, 0f);
		collectAnim.Stop();
		isAnimating = false;
	}
	
}
