/*
 * Tracks whether this wheel is touching any collider and whether that contact is tagged GROUND.
 * Car reads both to drive and to emit dust. On the front wheel, the first contact after being
 * airborne also shows the landing effect and reports the impact strength to the car.
 */
using UnityEngine;

public class CarWheel : MonoBehaviour 
{
	public bool isGrounded;
	public bool isFront;

	public Car attachedToCar;
	public Rigidbody2D rb;

	public bool doGroundSmoke;

	private void Awake ()
	{
		rb = GetComponent<Rigidbody2D>();
	}

	private void OnCollisionEnter2D (Collision2D __c)
	{
		//Ground check
		if (!isGrounded) 
		{
			isGrounded = true;
			
			if (isFront) 
			{
				if(__c.transform.CompareTag("GROUND"))
				{
					FXCarLanding.Instance.Show(__c.contacts[0].point);
				}

				// Passes the squared relative speed, which Car compares against 10.
				Car.Instance.OnWheelHitGround (__c.relativeVelocity.sqrMagnitude);
			}
		}
	}

	private void OnCollisionStay2D (Collision2D __c)
	{
		if (!isGrounded) {
			isGrounded = true;
		}

		if(__c.transform.CompareTag("GROUND"))
		{
			doGroundSmoke = true;
		}

	}

	private void OnCollisionExit2D (Collision2D __c)
	{
		if (isGrounded) {
			isGrounded = false;
		}

		doGroundSmoke = false;
	}

}
