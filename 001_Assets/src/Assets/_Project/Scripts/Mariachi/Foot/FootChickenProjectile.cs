/*
 * Turns the projectile to face along its path, re-aiming only once it has moved more than one unit
 * since the last aim, and stops its child particles once a hit is registered.
 */
using UnityEngine;

public class FootChickenProjectile : FootProjectile
{
	private Vector3 lastPosition;

	protected override void Start()
	{
		base.Start();
		base.transform.rotation = Quaternion.LookRotation(base.transform.forward, -base.transform.up);
		lastPosition = base.transform.position;
	}

	private void Update()
	{
		if (!IsHitRegistered() && Vector3.Distance(base.transform.position, lastPosition) > 1f)
		{
			Vector3 direction = Vector3.Normalize(base.transform.position - lastPosition);
			// Up becomes the travel direction, and forward is perpendicular to both it and the
			// right axis.
			Vector3 forward = Vector3.Normalize(Vector3.Cross(base.transform.right, direction));
			base.transform.rotation = Quaternion.LookRotation(forward, direction);
			lastPosition = base.transform.position;
		}
		if (IsHitRegistered())
		{
			GetComponentInChildren<ParticleSystem>().Stop();
		}
	}
}
