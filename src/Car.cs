/*
 * The player vehicle, which exposes itself through a static instance. While canMove is set, Update
 * spins both wheel bodies when GameLogic asks for forward motion and either wheel has a contact.
 * It also drives engine pitch, dust and the jump sound. A round goes OnGameInit (spawn pose,
 * kinematic body, decal, egg created once and reset), then OnGameStart (bodies released, engine
 * on, canMove set), then OnGameOver. Collision and trigger callbacks route coins, bonus letters,
 * water and impact sounds. A bomb hit destroys the egg and ends the game.
 */
using UnityEngine;

public class Car : MonoBehaviour 
{
	/// <summary>
	/// Assigned in Awake; CarWheel, Egg, Bomb and FXCollectCoin reach the car through it, so it
	/// refers to the last Car whose Awake ran.
	/// </summary>
	public static Car Instance;

	public Transform fxCollectCoinPoint;
	public Transform centerOfMass;

	public bool canMove = false;

	public int sectionTotalPassed;

	public Vector3 crashPosition;

	[Header ("GROUND CHECK")]
	public LayerMask checkIsGroundedLayer;

	[Header ("WHEELS")]
	public float moveDirection;
	public float wheelSpeed;
	public float carMass = 2f;

	public CarWheel wheelFront;
	public CarWheel wheelBack;

	[Header ("EGG")]
	
	public GameObject eggPrefab;
	public Egg eggAttached;

	public Transform eggSpawnPoint;
	public float eggMass = 1f;

	[HideInInspector]
	public Transform tr;

	[HideInInspector]
	public Rigidbody2D carRB;

	[Header ("SFX")]
	public AudioSource carEngineAudioSource;
	public AudioSource carSFXAudioSource;
	public AudioSource carJumpAudioSource;
	public float audioEnginePitch;
	public AudioClip audioWheelHitGround;
	public AudioClip audioCarCollision;
	public AudioClip audioCarWater;
	public bool canPlayAudioCarJump;
	public float audioCarJumpTimer;
	public AudioClip audioCarExplosion;

	public ParticleSystem carFXSmoke;

	[Header ("DECALS")]
	public GameObject carDecal;

	private void Awake ()
	{
		Instance = this;

		tr = GetComponent<Transform>();
		carRB = GetComponent<Rigidbody2D>();

		// Rigidbody2D.centerOfMass is in the body's local space, so the marker's localPosition
		// matches it only when the marker is a direct child of the car.
		carRB.centerOfMass = centerOfMass.localPosition;

		wheelFront.attachedToCar = this;
		wheelBack.attachedToCar = this;
	}

	private void Update ()
	{
		if (canMove) 
		{
			moveDirection = 0f;

			if (GameLogic.Instance.doCarMoveForward)
			{
				moveDirection = 1f;
			}

			// Dust depends only on the front wheel's GROUND contact.
			if (moveDirection != 0f && wheelFront.doGroundSmoke) 
			{
				// This is squared speed, so the thresholds 150 and 50 mean about 12.2 and 7.1
				// units per second. Above 150 it emits 15 particles per frame; between 50 and 150
				// it emits 5.
				float velocity = carRB.velocity.sqrMagnitude;

				if (velocity > 150f) 
				{
					carFXSmoke.Emit(15);
				}
				else if (velocity > 50f) 
				{
					carFXSmoke.Emit(5);
				}
			}


			// The wheels are driven only while at least one has a contact, and any contact re-arms
			// the jump sound.
			if (wheelFront.isGrounded || wheelBack.isGrounded) 
			{
				canPlayAudioCarJump = true;

				if (moveDirection != 0f) 
				{
					// Angular velocity is assigned directly each frame rather than applied as
					// torque, so the wheel spin is held at wheelSpeed regardless of load.
					wheelFront.rb.angularVelocity = wheelSpeed * moveDirection;
					wheelBack.rb.angularVelocity = wheelSpeed * moveDirection;
				}
			}

			if (moveDirection != 0f) 
			{
				// Pitch rises by 1.5 per second while driving and falls by 2 per second otherwise,
				// clamped to [1, 2]. For example, going from 1 to 2 takes about 0.67 s.
				audioEnginePitch += 1.5f * Time.deltaTime;
			}
			else
			{
				audioEnginePitch -= 2f * Time.deltaTime;
			}
			audioEnginePitch = Mathf.Clamp (audioEnginePitch, 1f, 2f);

			//Jump
			if (!wheelFront.isGrounded && !wheelBack.isGrounded) 
			{
				PlayAudioCarJump ();
			}
		}
		else
		{
			// While the car cannot move, pitch is forced to 0.5, below the clamp range used when
			// driving.
			audioEnginePitch = 0.5f;
		}

		carEngineAudioSource.pitch = audioEnginePitch;
		// The timer advances every frame, so PlayAudioCarJump's 0.5 s gap counts from the last
		// jump sound played.
		audioCarJumpTimer += Time.deltaTime;
	}

	private void OnCollisionEnter2D (Collision2D __c)
	{
		if(__c.transform.CompareTag("GROUND"))
		{
			// A squared relative speed above 10 means roughly 3.16 units per second.
			if(__c.relativeVelocity.sqrMagnitude > 10f)
			{
				PlayAudioCarCollision();
			}
		}
	}

	private void OnTriggerEnter2D (Collider2D __c)
	{
		if (canMove) 
		{
			if (__c.CompareTag ("COIN")) 
			{
				FXCollectCoin.Instance.Show();
				// Coin.Hide parks the coin off-screen, so the trigger cannot fire again for that
				// coin until it is shown.
				__c.transform.GetComponent<Coin> ().Hide ();

				ScoreManager.Instance.OnCollectCoin();
			}

			if (__c.CompareTag ("BONUSLETTER")) 
			{
				WordBonusManager.Instance.OnCollectLetter(__c.GetComponent<BonusLetter>());
			}
		}

		// Not gated on canMove, so the water sound still plays after the game has ended.
		if (__c.CompareTag ("WATERDEADZONE")) 
		{
			PlayAudioCarWater();
		}
	}

	public void OnWheelHitGround (float __force)
	{
		// __force is the squared relative speed from CarWheel, so 10 corresponds to about 3.16
		// units per second.
		if (__force > 10f)
		{
			PlayAudioWheelHitGround ();
		}
	}

	public void OnGameInit (Vector3 __spawnPoint)
	{
		if (ShopManager.Instance.carThemes [ShopManager.Instance.currentCarId].hasDecal) 
		{
			carDecal.SetActive (true);
		} 
		else 
		{
			carDecal.SetActive (false);
		}

		carEngineAudioSource.Stop ();
		audioEnginePitch = 1f;

		wheelFront.rb.velocity = Vector2.zero;
		wheelFront.rb.angularVelocity = 0f;
		wheelBack.rb.velocity = Vector2.zero;
		wheelBack.rb.angularVelocity = 0f;

		// Kinematic until OnGameStart, so the car holds the spawn pose during the pre-start phase.
		carRB.isKinematic = true;
		carRB.mass = carMass;

		tr.position = __spawnPoint;
		tr.rotation = Quaternion.identity;

		// The egg is instantiated only on the first init and reused in every later round.
		if (eggAttached == null) 
		{
			GameObject eggPrefabCreated = Instantiate (eggPrefab, eggSpawnPoint.position, Quaternion.identity);
			eggAttached = eggPrefabCreated.GetComponent<Egg> ();
		}

		eggAttached.OnGameInit (eggSpawnPoint.position);
		// Re-set each round because a water hit changes the egg's mass to 5 and scales the car's
		// mass; the car's own mass is restored above.
		eggAttached.rb.mass = eggMass;
	}

	public void OnGameStart ()
	{
		carEngineAudioSource.Play ();

		wheelFront.rb.isKinematic = false;
		wheelFront.rb.velocity = Vector2.zero;
		wheelFront.rb.angularVelocity = 0f;
		// Zeroing and then sleeping the bodies makes every part start the round at rest.
		wheelFront.rb.Sleep ();
		
		wheelBack.rb.isKinematic = false;
		wheelBack.rb.velocity = Vector2.zero;
		wheelBack.rb.angularVelocity = 0f;
		wheelBack.rb.Sleep ();

		carRB.isKinematic = false;
		carRB.velocity = Vector2.zero;
		carRB.angularVelocity = 0f;
		carRB.Sleep ();

		eggAttached.OnGameStart ();

		sectionTotalPassed = 0;

		// Set last, only after all bodies have been released.
		canMove = true;

		MessageHowTo.Instance.OnGameStart();
	}

	public void OnGameOver ()
	{
		carEngineAudioSource.Stop ();
		canMove = false;
	}

	public void OnEggHitWater ()
	{
		// Each water hit multiplies the mass by 1.2, for example 2 becomes 2.4; OnGameInit
		// restores carMass.
		carRB.mass *= 1.2f;
	}

	public void OnBombHit ()
	{
		// The egg explodes first and records crashPosition, unless it is already dead.
		eggAttached.TriggerGameOver(true);
		
		//Sound
		PlayAudioCarExplosion ();

		GameLogic.Instance.GameOver();
	}

	private void PlayAudioWheelHitGround ()
	{
		carSFXAudioSource.clip = audioWheelHitGround;
		carSFXAudioSource.Play ();
	}

	private void PlayAudioCarCollision ()
	{
		carSFXAudioSource.clip = audioCarCollision;
		carSFXAudioSource.Play ();
	}

	private void PlayAudioCarWater ()
	{
		// The splash sound starts 0.2 s after entering the water.
		Invoke("PlayAudioCarWaterNow", 0.2f);
	}

	private void PlayAudioCarWaterNow ()
	{
		carSFXAudioSource.clip = audioCarWater;
		carSFXAudioSource.Play ();
	}

	private void PlayAudioCarJump ()
	{
		if (canPlayAudioCarJump) 
		{
			// A jump sound needs upward speed above 2, more than 0.5 s since the last one, and a
			// wheel contact since then.
			if (carRB.velocity.y > 2f && audioCarJumpTimer > 0.5f) 
			{
				canPlayAudioCarJump = false;
				audioCarJumpTimer = 0f;
				carJumpAudioSource.Play ();
			}
		}
	}

	private void PlayAudioCarExplosion ()
	{
		carSFXAudioSource.clip = audioCarExplosion;
		carSFXAudioSource.Play ();
	}
}
