// Stand-in for the Unity engine (UnityEngine.dll): Rigidbody, Collider, Collision, ForceMode keeping the values
// set on them. No physics simulation: AddForce changes the velocity as one step would (Impulse/VelocityChange at
// once, Force/Acceleration over one 0.02 s fixed step); collisions and triggers are delivered by the host
// (go.SendMessage("OnCollisionEnter", new Collision(collider)) / ("OnTriggerEnter", collider)).
namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public sealed class Rigidbody : Component
	{
		const float FixedStep = 0.02f;

		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			switch (mode)
			{
				case ForceMode.Impulse: velocity += force / mass; break;
				case ForceMode.VelocityChange: velocity += force; break;
				case ForceMode.Acceleration: velocity += force * FixedStep; break;
				default: velocity += force / mass * FixedStep; break;
			}
		}
		public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		/// <summary>The Rigidbody on this object or the nearest parent.</summary>
		public Rigidbody attachedRigidbody
		{
			get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
		}
	}

	public class BoxCollider : Collider { }

	/// <summary>Built by the host when it delivers OnCollisionEnter/Stay/Exit.</summary>
	public class Collision
	{
		public Collision(Collider collider) : this(collider, Vector3.zero) { }
		public Collision(Collider collider, Vector3 relativeVelocity)
		{
			this.collider = collider; this.relativeVelocity = relativeVelocity;
		}

		public Collider collider { get; private set; }
		public Vector3 relativeVelocity { get; private set; }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}
}
