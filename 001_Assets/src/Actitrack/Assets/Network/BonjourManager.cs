#define DEBUG_MGR
using System;
using UnityEngine;

/// <summary>
/// Finds the remote companion (another device announcing its room over Bonjour) while searching,
/// tells when its room is found or lost, and sends it the game's events.
/// </summary>
public class BonjourManager : MonoBehaviour
{
	/// <summary>Raised when a remote's room is found.</summary>
	public event Action RoomFound;
	/// <summary>Raised when the found room is gone.</summary>
	public event Action RoomLost;

	private bool m_activated = false;
	private bool m_searching = false;
	private string m_room = null;

	/// <summary>
	/// Turns the Bonjour service on or off; searching needs it on.
	/// </summary>
	public void SetActivated(bool a_state)
	{
		// Turning the service off also ends any search, so StartSearch has to be called again
		// after it is turned back on.
		m_activated = a_state;
		if (!a_state)
			m_searching = false;
	}

	public void StartSearch()
	{
		// Ignored while the service is off.
		if (m_activated)
			m_searching = true;
	}

	public void StopSearch()
	{
		m_searching = false;
	}

	/// <summary>
	/// True while a remote's room is found (the game joins the room it finds).
	/// </summary>
	public bool IsConnected
	{
		get { return m_room != null; }
	}

	/// <summary>
	/// True when the connected remote offers the gyro/motion input choice.
	/// </summary>
	public bool OffersInputChoice()
	{
		return IsConnected && RemoteCompanion.RoomOffersInputChoice;
	}

	/// <summary>
	/// Sends an event to the found remote (dropped when there is none).
	/// </summary>
	public void SendEvent(string a_eventName, string a_value)
	{
		if (!IsConnected)
		{
			DebugMgr.Log("No remote for event " + a_eventName);
			return;
		}
		RemoteCompanion.Send(a_eventName, a_value);
	}

	void Update()
	{
		string room = RemoteCompanion.Room;
		// A changed or cleared remote room drops the current one first. A switch from one room to
		// another while searching raises RoomLost and then RoomFound in the same frame.
		if (m_room != null && room != m_room)
		{
			m_room = null;
			if (RoomLost != null)
				RoomLost();
		}
		// Rooms are picked up only while searching. A room already found is kept after StopSearch.
		if (m_room == null && m_searching && room != null)
		{
			m_room = room;
			if (RoomFound != null)
				RoomFound();
		}
	}
}
