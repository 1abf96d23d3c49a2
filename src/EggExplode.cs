/*
 * A shattered-egg effect parked off-screen until needed. OnGameInit chooses the piece set matching
 * the current egg type, snaps its four pieces to the container origin and freezes them.
 * OnEggExplode moves the effect to the egg and throws the four pieces with speeds scaled from the
 * egg's speed in a random rightward-biased direction. Awake runs OnGameInit once, so
 * ShopManager.Instance must already be assigned at that point.
 */
using UnityEngine;

public class EggExplode : MonoBehaviour 
{
	public static EggExplode Instance;

	/// <summary>
	/// Fixed at init, so an explosion uses the set chosen then.
	/// </summary>
	private bool isEggB;
	private Transform tr;

	public GameObject eggAContainer;
	public GameObject eggBContainer;

	public Rigidbody2D[] eggParts;
	public Rigidbody2D[] eggBParts;

	private void Awake ()
	{
		Instance = this;
		tr = GetComponent<Transform>();

		OnGameInit ();
	}

	public void OnGameInit ()
	{
		// The off-screen parking spot between explosions.
		tr.position = new Vector3(-3000f, 500f, 0f);

		if (ShopManager.Instance.eggThemes [ShopManager.Instance.currentEggId].type == ShopManager.EGGTYPE.EggB) 
		{
			isEggB = true;		
			
			eggAContainer.SetActive(false);
			eggBContainer.SetActive(true);
			
			// Indexes 0 to 3, so each piece array needs at least four entries.
			eggBParts[0].transform.localPosition = Vector3.zero;
			eggBParts[0].transform.localRotation = Quaternion.identity;
			
			eggBParts[1].transform.localPosition = Vector3.zero;
			eggBParts[1].transform.localRotation = Quaternion.identity;

			eggBParts[2].transform.localPosition = Vector3.zero;
			eggBParts[2].transform.localRotation = Quaternion.identity;

			eggBParts[3].transform.localPosition = Vector3.zero;
			eggBParts[3].transform.localRotation = Quaternion.identity;

			// Kinematic so the pieces stay put until an explosion releases them.
			eggBParts[0].isKinematic = true;
			eggBParts[1].isKinematic = true;
			eggBParts[2].isKinematic = true;
			eggBParts[3].isKinematic = true;
		}
		else
		{
			isEggB = false;		
			
			eggAContainer.SetActive(true);
			eggBContainer.SetActive(false);

			eggParts[0].transform.localPosition = Vector3.zero;
			eggParts[0].transform.localRotation = Quaternion.identity;
			
			eggParts[1].transform.localPosition = Vector3.zero;
			eggParts[1].transform.localRotation = Quaternion.identity;

			eggParts[2].transform.localPosition = Vector3.zero;
			eggParts[2].transform.localRotation = Quaternion.identity;

			eggParts[3].transform.localPosition = Vector3.zero;
			eggParts[3].transform.localRotation = Quaternion.identity;

			eggParts[0].isKinematic = true;
			eggParts[1].isKinematic = true;
			eggParts[2].isKinematic = true;
			eggParts[3].isKinematic = true;
		}
	}

	public void OnEggExplode (Vector3 __pos, Vector2 __velocity)
	{
		SoundManager.Instance.PlayEggExplosion ();

		tr.position = __pos;
	
		if (isEggB) 
		{
			eggBParts[0].isKinematic = false;
			eggBParts[1].isKinematic = false;
			eggBParts[2].isKinematic = false;
			eggBParts[3].isKinematic = false;

			// Only the egg's speed is kept; its direction is replaced by a random unit direction.
			float magnitude = __velocity.magnitude;

			__velocity = Random.insideUnitCircle.normalized * magnitude;
			// x is made non-negative. For example, speed 4 with direction (-0.6, 0.8) becomes
			// (2.4, 3.2), and piece 1 then gets (6, 8).
			__velocity.x = Mathf.Abs(__velocity.x);

			// The multipliers 1.5, 2.5, 2 and 1.2 spread the pieces apart.
			eggBParts[0].velocity = __velocity * 1.5f;
			eggBParts[1].velocity = __velocity * 2.5f;
			eggBParts[2].velocity = __velocity * 2f;
			eggBParts[3].velocity = __velocity * 1.2f;

			// Fixed spins in degrees per second, two clockwise and two counter-clockwise.
			eggBParts[0].angularVelocity = 50f;
			eggBParts[1].angularVelocity = -80f;
			eggBParts[2].angularVelocity = -60f;
			eggBParts[3].angularVelocity = 120f;
		}
		else
		{
			// Same throw as above, applied to the egg A pieces.
			eggParts[0].isKinematic = false;
			eggParts[1].isKinematic = false;
			eggParts[2].isKinematic = false;
			eggParts[3].isKinematic = false;
			
			float magnitude = __velocity.magnitude;
			
			__velocity = Random.insideUnitCircle.normalized * magnitude;
			__velocity.x = Mathf.Abs(__velocity.x);
			
			eggParts[0].velocity = __velocity * 1.5f;
			eggParts[1].velocity = __velocity * 2.5f;
			eggParts[2].velocity = __velocity * 2f;
			eggParts[3].velocity = __velocity * 1.2f;
			
			eggParts[0].angularVelocity = 50f;
			eggParts[1].angularVelocity = -80f;
			eggParts[2].angularVelocity = -60f;
			eggParts[3].angularVelocity = 120f;
		}
	}
}
