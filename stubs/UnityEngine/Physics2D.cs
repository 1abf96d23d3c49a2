// Stand-in for the Unity engine's 2D physics components. No simulation: bodies and colliders hold
// their values, impulses change velocities, MovePosition moves the body. Contacts are delivered by
// the host through Engine.Trigger, Engine.Collide and Engine.Leave.
using System;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }

	public struct LayerMask { }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public bool isKinematic;
		public float mass = 1f;
		public Vector2 centerOfMass;
		public bool isSleeping;

		public Vector2 position => transform.position;

		public void MovePosition (Vector2 p) => transform.position = new Vector3(p.x, p.y, transform.position.z);

		/// <summary>
		/// An impulse in the body's own axes changes its velocity by force / mass.
		/// </summary>
		public void AddRelativeForce (Vector2 force, ForceMode2D mode)
		{
			Vector2 world = transform.rotation * (Vector3)force;
			velocity += world / mass;
		}

		public void AddTorque (float torque) => angularVelocity += torque / mass;

		public void Sleep () => isSleeping = true;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D { }

	public class CircleCollider2D : Collider2D { }

	public class PointEffector2D : Behaviour
	{
		public float forceMagnitude;
	}

	public class ConstantForce2D : Behaviour
	{
		public Vector2 force;
	}

	public struct ContactPoint2D
	{
		public Vector2 point;
	}

	public class Collision2D
	{
		public Transform transform { get; }
		public Vector2 relativeVelocity { get; }
		public ContactPoint2D[] contacts { get; }

		public Collision2D (Transform other, Vector2 relativeVelocity, Vector2 point)
		{
			transform = other;
			this.relativeVelocity = relativeVelocity;
			contacts = new[] { new ContactPoint2D { point = point } };
		}
	}
}
