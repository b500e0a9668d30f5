/*
 * Asks an Android Java helper class, through a static JNI call, whether the device can currently
 * reach the internet.
 */
using System.Net.Sockets;
using System.Net.NetworkInformation;
using UnityEngine;


public class BFNetworkStatus
{
	public BFNetworkStatus()
	{

	}

	static internal bool CanReachInternet() {
		using(AndroidJavaClass networkUtilsCls = new AndroidJavaClass("com.selmelix.bfnetworkstatus.NetworkUtils"))
		{
			return networkUtilsCls.CallStatic<bool>("CanReachInternet");
		}
	}
}
