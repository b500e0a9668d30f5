// Stand-in for the remote companion (another device running the MotionSport remote, found over Bonjour on the
// local network): no room is ever found unless a test announces one; the events the game sends to it are kept
// in SentEvents for the test to read.
using System.Collections.Generic;

public static class RemoteCompanion
{
	/// <summary>Name of the room the remote announces, null when none.</summary>
	public static string Room { get; private set; }

	/// <summary>Whether the announced remote offers the gyro/motion input choice.</summary>
	public static bool RoomOffersInputChoice { get; private set; }

	/// <summary>Events received from the game (name, value), oldest first.</summary>
	public static readonly List<KeyValuePair<string, string>> SentEvents = new List<KeyValuePair<string, string>>();

	/// <summary>Delivers an event from the game to the remote.</summary>
	public static void Send(string eventName, string value)
	{
		SentEvents.Add(new KeyValuePair<string, string>(eventName, value));
	}

	/// <summary>Test only: a remote announces its room on the network.</summary>
	public static void TestAnnounceRoom(string roomName, bool offersInputChoice = true)
	{
		Room = roomName;
		RoomOffersInputChoice = offersInputChoice;
	}

	/// <summary>Test only: the announced room disappears.</summary>
	public static void TestLoseRoom()
	{
		Room = null;
		RoomOffersInputChoice = false;
	}

	/// <summary>Test only: no room, no events.</summary>
	public static void TestReset()
	{
		TestLoseRoom();
		SentEvents.Clear();
	}
}
