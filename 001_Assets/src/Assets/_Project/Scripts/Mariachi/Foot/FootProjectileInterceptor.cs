/*
 * Relays the first contact of each uncounted projectile to the handler named by functionName on
 * this object or its parents. It uses trigger or collision events to match its own collider, then
 * marks the projectile as hit so it is not relayed again.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class FootProjectileInterceptor : MonoBehaviour
{
	public string functionName;

	private void OnCollisionEnter(Collision other)
	{
		if (!GetComponent<Collider>().isTrigger)
		{
			if (other.gameObject.GetComponent<FootProjectile>())
			{
				WarnParent(other.gameObject);
			}
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (GetComponent<Collider>().isTrigger)
		{
			if (other.GetComponent<FootProjectile>())
			{
				WarnParent(other.gameObject);
			}
		}
	}

	private void WarnParent(GameObject other)
	{
		if (!other.GetComponent<FootProjectile>().IsHitRegistered())
		{
			SendMessageUpwards(functionName, other);
			other.SendMessage("OnHit");
		}
	}
}
