/*
 * A bomb explodes the first time the car or the egg collides with it. It swaps to the exploded
 * mesh, pushes nearby bodies outward through its point effector for 0.2 seconds, kicks and spins
 * itself and shows an explosion effect. It then tells the car, which ends the round. OnGameStart
 * rearms it with the intact mesh, the effector off and its configured kinematic state.
 */
using UnityEngine;

public class Bomb : LevelDynamicObject
{
	public bool isKinematicOnGameStart;
	public bool didExplode;
	public PointEffector2D pointEffector;
	public GameObject meshBomb;
	public GameObject meshBombExploded;

	public float explosionForce = 100f;

	public override void Awake ()
	{
		base.Awake ();

		pointEffector = GetComponent<PointEffector2D>();
		// The effector strength is copied from explosionForce only here, so later changes to
		// explosionForce take effect only on the next Awake.
		pointEffector.forceMagnitude = explosionForce;
	}

	private void OnCollisionEnter2D (Collision2D __c)
	{
		if (__c.transform.CompareTag ("CAR")) 
		{
			Hit();
		}
		else if (__c.transform.CompareTag ("EGG")) 
		{
			Hit();
		}
	}

	public override void OnGameStart ()
	{
		base.OnGameStart ();

		rb.isKinematic = isKinematicOnGameStart;
		meshBomb.SetActive (true);
		meshBombExploded.SetActive (false);
		didExplode = false;

		pointEffector.enabled = false;
	}

	public override void RemoveFromGame ()
	{
		pointEffector.enabled = false;

		base.RemoveFromGame ();
	}

	private void Hit ()
	{
		// didExplode stops further collisions in the same round from re-triggering the blast; only
		// OnGameStart clears it.
		if (!didExplode) 
		{
			didExplode = true;

			rb.isKinematic = false;
			meshBomb.SetActive (false);
			meshBombExploded.SetActive (true);

			pointEffector.enabled = true;

			FXExplosion.Instance.Show(tr.position);

			rb.AddRelativeForce (Random.insideUnitCircle * 50f, ForceMode2D.Impulse);
			
			// insideUnitCircle.sqrMagnitude lies in [0, 1), so the torque lies between 0 and 50
			// and is never negative.
			float magnitude = Random.insideUnitCircle.sqrMagnitude * 50f;
			rb.AddTorque (magnitude);

			Car.Instance.OnBombHit ();

			// The effector is on only briefly, so the blast is a short outward push rather than a
			// lasting force field.
			Invoke ("DisablePointEffector", 0.2f);
		}
	}

	private void DisablePointEffector ()
	{
		pointEffector.enabled = false;
	}

}
