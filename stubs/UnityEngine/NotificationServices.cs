// Stand-in for Unity 4's iOS push notification API (the device part), written for running outside Unity.
using System;
using System.Security.Cryptography;

namespace UnityEngine
{
	[Flags]
	public enum RemoteNotificationType
	{
		None = 0,
		Badge = 1,
		Sound = 2,
		Alert = 4
	}

	public static class NotificationServices
	{
		static byte[] token;

		// Each request answers a fresh random token at once; there is no push service here.
		public static void RegisterForRemoteNotificationTypes(RemoteNotificationType types)
		{
			token = RandomNumberGenerator.GetBytes(32);
		}

		public static byte[] deviceToken
		{
			get { return token; }
		}

		public static string registrationError
		{
			get { return null; }
		}
	}
}
