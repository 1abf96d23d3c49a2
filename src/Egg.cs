/*
 * The fragile cargo. Any collision with something not tagged CAR, or entering a DEADZONE or
 * WATERDEADZONE trigger, kills it once and ends the game through GameLogic. Explosive deaths hand
 * its position and velocity to EggExplode and hide the egg. Water deaths make it heavy and weigh
 * down the car. OnGameInit picks the mesh from the shop theme and holds the egg kinematic at the
 * spawn point; OnGameStart releases it.
 */
using UnityEngine;

public class Egg : MonoBehaviour 
{
	public bool isDead = false;

	public GameObject eggAMesh;
	public GameObject eggBMesh;

	[HideInInspector]
	public Transform tr;
	[HideInInspector]
	public Rigidbody2D rb;

	public ParticleSystem ps;

	private void Awake ()
	{
		this.tr = GetComponent<Transform>();
		this.rb = GetComponent<Rigidbody2D>();
	}

	private void OnCollisionEnter2D (Collision2D __c)
	{
		if (isDead) 
		{
			return;
		}

		if (!__c.transform.CompareTag ("CAR")) 
		{
			TriggerGameOver(true);
		}
	}

	private void OnTriggerEnter2D (Collider2D __c)
	{
		if (isDead) 
		{
			return;
		}

		if (__c.CompareTag ("WATERDEADZONE")) 
		{
			HitWater();

			TriggerGameOver(false);
		}
		else if (__c.CompareTag ("DEADZONE"))
		{
			TriggerGameOver(false);
		}
	}

	public void TriggerGameOver (bool __doExplode)
	{
		if (!isDead) 
		{
			isDead = true;

			// The crash position is recorded before the egg is moved away.
			Car.Instance.crashPosition = tr.position;
			
			if (__doExplode) 
			{
				//Sound
				EggExplode.Instance.OnEggExplode (rb.position, rb.velocity);

				//Disable
				tr.position = new Vector3(-200f, 500f, 0f);
				rb.isKinematic = true;
			}	

			GameLogic.Instance.GameOver();
		}
	}

	public void OnGameInit (Vector3 __spawnPos)
	{
		int eggTheme = ShopManager.Instance.currentEggId;
		ShopManager.EGGTYPE eggType = ShopManager.Instance.eggThemes [eggTheme].type;

		// Any egg type other than EggB uses mesh A.
		if (eggType == ShopManager.EGGTYPE.EggB)
		{
			eggAMesh.SetActive (false);
			eggBMesh.SetActive (true);
		}
		else
		{
			eggAMesh.SetActive (true);
			eggBMesh.SetActive (false);
		}

		rb.isKinematic = true;
		tr.position = __spawnPos;
		tr.rotation = Quaternion.identity;

		// This is the only place that clears isDead.
		isDead = false;
	}

	public void OnGameStart ()
	{
		rb.isKinematic = false;
		rb.velocity = Vector2.zero;
		rb.angularVelocity = 0f;
	}

	public void OnGameOver ()
	{
		isDead = true;
	}

	private void HitWater ()
	{
		// Sets the egg's mass to 5 and has the car scale its own mass by 1.2.
		rb.mass = 5f;
		Car.Instance.OnEggHitWater ();
	}

}
