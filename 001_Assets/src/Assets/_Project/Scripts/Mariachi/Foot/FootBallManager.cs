using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// While enabled, shoots balls (and now and then junk) from the launch point toward the goal; the time
/// between two shots shrinks from maxShotInterval to minShotInterval.
/// </summary>
public class FootBallManager : MonoBehaviour
{
	public GameObject ballPrefab;

	public GameObject junkPrefab;

	public Transform launchPoint;

	public Transform goal;

	[Range(0f, 1f)]
	public float junkChance = 0.25f;

	public float maxShotInterval = 2f;

	public float minShotInterval = 0.8f;

	/// <summary>
	/// Seconds taken off the interval after each shot.
	/// </summary>
	public float intervalStep = 0.05f;

	/// <summary>
	/// Seconds a shot takes to reach the goal.
	/// </summary>
	public float flightTime = 1.5f;

	/// <summary>
	/// Seconds a projectile lives.
	/// </summary>
	public float lifeTime = 4f;

	private float m_interval;

	private float m_timer;

	private List<GameObject> m_projectiles = new List<GameObject>();

	private void Awake()
	{
		base.enabled = false;
	}

	/// <summary>
	/// Starts the shots over at the slowest pace.
	/// </summary>
	internal void StartBallTimer()
	{
		m_interval = maxShotInterval;
		m_timer = 0f;
	}

	/// <summary>
	/// Ends the shots: the projectiles still flying are removed and the timer goes back to zero.
	/// </summary>
	internal void StopBallToMinTimer()
	{
		foreach (GameObject projectile in m_projectiles)
		{
			if (projectile)
			{
				Object.Destroy(projectile);
			}
		}
		m_projectiles.Clear();
		m_timer = 0f;
	}

	private void Update()
	{
		m_timer += Time.deltaTime;
		if (m_timer >= m_interval)
		{
			m_timer = 0f;
			m_interval = Mathf.Max(minShotInterval, m_interval - intervalStep);
			Shoot((Random.value < junkChance) ? junkPrefab : ballPrefab);
		}
	}

	private void Shoot(GameObject prefab)
	{
		GameObject projectile = (GameObject)Object.Instantiate(prefab, launchPoint.position, launchPoint.rotation);
		projectile.GetComponent<Rigidbody>().velocity = (goal.position - launchPoint.position) / flightTime;
		m_projectiles.RemoveAll(p => !p);
		m_projectiles.Add(projectile);
		Object.Destroy(projectile, lifeTime);
	}
}
