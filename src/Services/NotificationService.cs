/*
 * Registers the device for push notifications and records the registration with the API. On
 * Android the registration id comes from RemoteNotificationAndroid. On iOS the code asks Unity's
 * NotificationServices for a token, then a coroutine run by the client polls until a token or an
 * error appears. On both platforms Post sends the token and saves the returned registry id in
 * PlayerPrefs; Unregister later reads that id and deletes it. Any other platform gets an error at
 * once, without a request.
 */
using System;
using System.Collections;
using UnityEngine;
using Cyvanix.AppSteroid.Models;
using Cyvanix.AppSteroid.Util;

namespace Cyvanix.AppSteroid.Services
{
	public class NotificationService
	{
		/// <summary>
		/// Kept in PlayerPrefs, so Unregister still finds the id after the app restarts.
		/// </summary>
		private static readonly string RegistryIdKey = "NotificationRegistryId";

		private FASClient client;

		public NotificationService(FASClient client)
		{
			this.client = client;
		}

		public void Register(Action<Error> callback)
		{
			// Passes on only the error and drops the registry information.
			Register((information, error) => callback(error));
		}

		public void Register(Action<NotificationRegistryInformation, Error> callback)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				RemoteNotificationAndroid.Register((registrationId, error) =>
				{
					if (error != null)
					{
						callback(null, error);
						return;
					}
					Post(registrationId, callback);
				});
				return;
			}
			if (Application.platform != RuntimePlatform.IPhonePlayer)
			{
				callback(null, new Error { Message = "Push notifications need an iOS or Android device." });
				return;
			}
			NotificationServices.RegisterForRemoteNotificationTypes(RemoteNotificationType.Alert | RemoteNotificationType.Badge | RemoteNotificationType.Sound);
			// The coroutine runs on the client, so it continues frame by frame after Register has
			// returned.
			client.StartCoroutine(RegisterToken(callback));
		}

		private IEnumerator RegisterToken(Action<NotificationRegistryInformation, Error> callback)
		{
			// Checks once per frame until Unity reports either a device token or a registration
			// error.
			while (NotificationServices.deviceToken == null && NotificationServices.registrationError == null)
			{
				yield return null;
			}
			if (NotificationServices.deviceToken == null)
			{
				callback(null, new Error { Message = NotificationServices.registrationError });
				yield break;
			}
			// The token bytes become lower-case hex without separators: bytes 0xAB, 0x01 give
			// "AB-01" from BitConverter, then "ab01".
			Post(BitConverter.ToString(NotificationServices.deviceToken).Replace("-", string.Empty).ToLowerInvariant(), callback);
		}

		private void Post(string token, Action<NotificationRegistryInformation, Error> callback)
		{
			// The environment is the configured apnsEnvironment name in lower case, and it is sent
			// for Android tokens as well.
			var body = new { token, platform = FASClient.Platform, environment = FASConfig.Instance.apnsEnvironment.ToString().ToLowerInvariant() };
			client.Item<NotificationRegistryInformation>("POST", "notification_registries", body, (information, error) =>
			{
				if (error == null)
				{
					// Overwrites any earlier id, so Unregister only knows the latest registration.
					PlayerPrefs.SetString(RegistryIdKey, information.Id);
				}
				callback(information, error);
			});
		}

		public void Unregister(Action<Error> callback)
		{
			var id = PlayerPrefs.GetString(RegistryIdKey, string.Empty);
			// A missing key reads as the empty default, which ends here without a request.
			if (string.IsNullOrEmpty(id))
			{
				callback(new Error { Message = "This device has no push registration." });
				return;
			}
			client.Send("DELETE", "notification_registries/" + id, null, error =>
			{
				if (error == null)
				{
					// The key is removed only on success, so a failed unregister can be tried
					// again with the same id.
					PlayerPrefs.DeleteKey(RegistryIdKey);
				}
				callback(error);
			});
		}
	}
}
