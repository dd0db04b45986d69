/*
 * Static pass-throughs that hand remote notification registration and unregistration to the shared
 * client's notification service, reporting through callbacks.
 */
using System;
using Cyvanix.AppSteroid.Models;

namespace Cyvanix.AppSteroid
{
	public class FASNotification
	{
		public static void RegisterRemoteNotification(Action<Error> callback)
		{
			FAS.Instance.Client.NotificationService.Register(callback);
		}

		/// <summary>
		/// Same registration, with a callback that also receives registration information.
		/// </summary>
		public static void RegisterRemoteNotification(Action<NotificationRegistryInformation, Error> callback)
		{
			FAS.Instance.Client.NotificationService.Register(callback);
		}

		public static void UnregisterRemoteNotification(Action<Error> callback)
		{
			FAS.Instance.Client.NotificationService.Unregister(callback);
		}


	}
}
