// Stand-in for the Android push plug-in's device side (registration with a GCM sender id),
// written for running outside Unity. There is no push service here.
using System;
using System.Security.Cryptography;

public static class GcmRegistrar
{
	// Answers a fresh random registration id, or an error when the sender id is empty.
	public static void Register(string senderId, Action<string, string> callback)
	{
		if (string.IsNullOrEmpty(senderId))
		{
			callback(null, "SERVICE_NOT_AVAILABLE: no sender id");
			return;
		}
		callback("APA91b" + Convert.ToBase64String(RandomNumberGenerator.GetBytes(96)).TrimEnd('=').Replace('+', '-').Replace('/', '_'), null);
	}
}
