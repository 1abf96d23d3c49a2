/*
 * Saves the plank's and cylinder's local pose once in Awake and puts both back whenever a round
 * starts or the object leaves play, so the see-saw always begins from its authored layout.
 * OnGameStart hands the plank to the physics engine at rest. RemoveFromGame clears its motion and
 * makes it kinematic, so it stays frozen while out of play.
 */
using UnityEngine;

public class Balance : LevelDynamicObject
{
	public Transform plank;
	public Transform cylinder;

	private Rigidbody2D plankRB;

	private Vector3 initialLocPosPlank;
	private Quaternion initialLocRotPlank;

	private Vector3 initialLocPosCylinder;
	private Quaternion initialLocRotCylinder;

	public override void Awake ()
	{
		base.Awake ();

		initialLocPosPlank = plank.localPosition;
		initialLocRotPlank = plank.localRotation;

		initialLocPosCylinder = cylinder.localPosition;
		initialLocRotCylinder = cylinder.localRotation;

		// Cached once here; both reset methods depend on the plank having a Rigidbody2D.
		plankRB = plank.GetComponent<Rigidbody2D> ();
	}

	public override void OnGameStart ()
	{
		base.OnGameStart ();

		plank.localPosition = initialLocPosPlank;
		plank.localRotation = initialLocRotPlank;

		// Velocities are cleared after the pose reset so the plank does not carry the previous
		// round's swing into the new one.
		plankRB.isKinematic = false;
		plankRB.velocity = Vector2.zero;
		plankRB.angularVelocity = 0f;

		cylinder.localPosition = initialLocPosCylinder;
		cylinder.localRotation = initialLocRotCylinder;
	}

	public override void RemoveFromGame ()
	{
		base.RemoveFromGame ();

		plank.localPosition = initialLocPosPlank;
		plank.localRotation = initialLocRotPlank;

		plankRB.velocity = Vector2.zero;
		plankRB.angularVelocity = 0f;
		plankRB.isKinematic = true;

		cylinder.localPosition = initialLocPosCylinder;
		cylinder.localRotation = initialLocRotCylinder;
	}
}
