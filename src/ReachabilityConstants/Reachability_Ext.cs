using System.Net.Sockets;
using UnityEngine;

#if UNITY_ANDROID
using System.Net.NetworkInformation;
#endif

namespace ReachabilityConstants {
	internal enum ReachabilityType {
		HostReachability,
		InternetReachability,
		WifiReachability,
	}
	
	public enum ReachabilityStatus {
		NotReachable,
		Reachable,
	}
}
