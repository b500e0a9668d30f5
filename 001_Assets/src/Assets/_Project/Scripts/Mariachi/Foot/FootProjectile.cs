using UnityEngine;

public class FootProjectile : MonoBehaviour
{
	private bool hitWall;

	protected virtual void Start()
	{
		ParticleSystem[] componentsInChildren = GetComponentsInChildren<ParticleSystem>();
		ParticleSystem[] array = componentsInChildren;
		foreach (ParticleSystem particleSystem in array)
		{
			particleSystem.Play();
		}
		componentsInChildren = GetComponents<ParticleSystem>();
		array = componentsInChildren;
		foreach (ParticleSystem particleSystem2 in array)
		{
			particleSystem2.Play();
		}
	}

	internal bool IsHitRegistered()
	{
		return hitWall;
	}

	public void OnHit()
	{
		hitWall = true;
	}

	public void OnGoal()
	{
		hitWall = true;
	}

	private void EndGame()
	{
		Object.Destroy(base.gameObject);
	}
}
