/*
 * Base for level objects that must return to their placed local pose each run. Awake records that
 * pose and holds any Rigidbody2D kinematic. OnGameStart restores the pose and lets physics run
 * from rest, and RemoveFromGame restores it and freezes the body again.
 */
using UnityEngine;

public class LevelDynamicObject : MonoBehaviour 
{

	protected Vector3 initialLocPos;
	protected Quaternion initialLocRot;
	protected Transform tr;
	protected Rigidbody2D rb;


	public virtual void Awake () 
	{
		tr = GetComponent<Transform>();
		rb = GetComponent<Rigidbody2D>();

		if (rb != null)
		{
			rb.isKinematic = true;
		}

		initialLocPos = tr.localPosition;
		initialLocRot = tr.localRotation;
	}

	public virtual void OnGameStart()
	{
		tr.localPosition = initialLocPos;
		tr.localRotation = initialLocRot;

		if (rb != null)
		{
			// Every start is at rest, also for an object already moving.
			if (rb.isKinematic)
			{
				rb.isKinematic = false;
			}
			rb.velocity = Vector2.zero;
			rb.angularVelocity = 0f;
		}
	}

	public virtual void RemoveFromGame()
	{
		if (rb != null)
		{
			// Bodies still kinematic are skipped, so a second call does nothing.
			if (rb.isKinematic == false)
			{
				tr.localPosition = initialLocPos;
				tr.localRotation = initialLocRot;
				rb.velocity = Vector2.zero;
				rb.angularVelocity = 0f;
				rb.isKinematic = true;
			}
		}
	}
}
