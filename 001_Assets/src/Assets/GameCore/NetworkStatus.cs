using System;

namespace GameCore
{
	/// <summary>
	/// Whether the internet can be reached; the game context refreshes it each frame and StatusChanged tells when it changes.
	/// </summary>
	public class NetworkStatus
	{
		/// <summary>Raised with the new value when CanReachInternet changes.</summary>
		public event Action<bool> StatusChanged;

		private bool m_canReachInternet;

		public NetworkStatus()
		{
			// The first answer is read here, so StatusChanged fires only on a later change, never
			// for the starting state.
			m_canReachInternet = BFNetworkStatus.CanReachInternet();
		}

		public bool CanReachInternet
		{
			get { return m_canReachInternet; }
		}

		/// <summary>
		/// Checks the network again and raises StatusChanged when the answer changed.
		/// </summary>
		public void Update()
		{
			bool canReach = BFNetworkStatus.CanReachInternet();
			if (canReach == m_canReachInternet)
				return;
			m_canReachInternet = canReach;
			// With no handler attached, the new value is still stored.
			if (StatusChanged != null)
				StatusChanged(canReach);
		}
	}
}
