/*
 * A coin spins in place while it is in play and can be reset to its authored local pose or hidden
 * by moving far away. Car calls Hide when it collects the coin.
 */
using UnityEngine;

public class Coin : MonoBehaviour 
{
	public bool isInGame;

	public CircleCollider2D col;

	public Transform mesh;

	private float rotationSpeed = 180f;

	private Vector3 initialLocPos;
	private Quaternion initialLocRot;

	private void Awake ()
	{
		col = GetComponent<CircleCollider2D>();

		initialLocPos = transform.localPosition;
		initialLocRot = transform.localRotation;
	}

	private void Update ()
	{
		if (isInGame) 
		{
			// At 180 degrees per second the mesh makes half a turn each second.
			mesh.Rotate(Vector3.forward * rotationSpeed * Time.deltaTime, Space.Self);
		}
	}

	public void Show ()
	{
		transform.localPosition = initialLocPos;
		transform.localRotation = initialLocRot;
		isInGame = true;
	}

	public void Hide ()
	{
		// Hidden by moving it off-screen, so its collider stays enabled there.
		transform.localPosition = new Vector3(-2000f, -2000f, 0f);
		transform.localRotation = initialLocRot;
		isInGame = false;
	}
}
