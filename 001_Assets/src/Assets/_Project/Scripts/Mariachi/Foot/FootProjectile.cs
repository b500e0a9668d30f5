/*
 * Base for thrown objects: it starts every particle system on itself and its children. It also
 * records, through OnHit or OnGoal, that it has been counted, so later contacts ignore it.
 */
using UnityEngine;

public class FootProjectile : MonoBehaviour
{
	private bool hitRegistered;

	protected virtual void Start()
	{
		foreach (ParticleSystem particleSystem in GetComponentsInChildren<ParticleSystem>())
		{
			particleSystem.Play();
		}
		foreach (ParticleSystem particleSystem in GetComponents<ParticleSystem>())
		{
			particleSystem.Play();
		}
	}

	internal bool IsHitRegistered()
	{
		return hitRegistered;
	}

	public void OnHit()
	{
		hitRegistered = true;
	}

	public void OnGoal()
	{
		hitRegistered = true;
	}

	private void EndGame()
	{
		Object.Destroy(base.gameObject);
	}
}
