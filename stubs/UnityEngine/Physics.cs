// Stand-in for the Unity engine (UnityEngine.dll): Rigidbody, Collider, Collision, ForceMode keeping the values
// set on them. No physics simulation: AddForce changes the velocity as one step would (Impulse/VelocityChange at
// once, Force/Acceleration over one 0.02 s fixed step); collisions and triggers are delivered by the host
// (go.SendMessage("OnCollisionEnter", new Collision(collider)) / ("OnTriggerEnter", collider)).
namespace UnityEngine
{
	public enum ForceMode { Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public sealed class Rigidbody : Component
	{
		const float FixedStep = 0.02f;

		public Vector3 velocity { get; set; }
		public float mass { get; set; } = 1f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			switch (mode)
			{
				case ForceMode.Impulse: velocity += force / mass; break;
				case ForceMode.VelocityChange: velocity += force; break;
				case ForceMode.Acceleration: velocity += force * FixedStep; break;
				// Unity's ForceMode.Force is 0 and undeclared here; mode 0 falls to this Force
				// case.
				default: velocity += force / mass * FixedStep; break;
			}
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}

	public class BoxCollider : Collider { }

	/// <summary>Built by the host when it delivers OnCollisionEnter/Stay/Exit.</summary>
	public class Collision
	{
		public Collider collider { get; private set; }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
	}
}
