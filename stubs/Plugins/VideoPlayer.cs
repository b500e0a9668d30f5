// Stand-in for the boot-movie player plug-in behind VideoPlayer: "plays" its clip for the clip's length in the
// frame loop (unscaled time, like a movie), then calls OnVideoClose once.
using UnityEngine;

public class VideoPlayer : MonoBehaviour
{
	/// <summary>Length of the clip in seconds.</summary>
	public float clipLength = 3f;

	private float m_played;
	private bool m_closed;

	protected virtual void Update()
	{
		if (m_closed)
			return;
		m_played += Time.unscaledDeltaTime;
		if (m_played >= clipLength)
		{
			m_closed = true;
			OnVideoClose();
		}
	}

	/// <summary>Called once when the clip has played to its end.</summary>
	protected virtual void OnVideoClose()
	{
	}
}
