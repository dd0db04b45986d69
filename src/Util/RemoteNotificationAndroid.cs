/*
 * Register fails at once when no sender id is set. Otherwise it asks GcmRegistrar for a
 * registration id and turns its error text into an Error for NotificationService.
 */
using System;
using Cyvanix.AppSteroid.Models;

namespace Cyvanix.AppSteroid.Util
{
	// Keeps the sender id and key for the Android push plug-in and registers through it.
	public static class RemoteNotificationAndroid
	{
		public static string SenderId { get; private set; }
		public static string ApiKey { get; private set; }

		public static void SetIdAndApiKey(string senderId, string apiKey)
		{
			SenderId = senderId;
			ApiKey = apiKey;
		}

		public static void Register(Action<string, Error> callback)
		{
			// Only the sender id is checked before registering.
			if (string.IsNullOrEmpty(SenderId))
			{
				callback(null, new Error { Message = "Push notifications on Android need the GCM project number and API key in the settings." });
				return;
			}
			// A null error string becomes a null Error; any other string becomes the Error's
			// message.
			GcmRegistrar.Register(SenderId, (registrationId, error) => callback(registrationId, error == null ? null : new Error { Message = error }));
		}
	}
}
