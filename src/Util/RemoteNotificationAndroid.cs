namespace Cyvanix.AppSteroid.Util
{
	// Keeps the sender id and key for the Android push plug-in, which is not part of this build.
	public static class RemoteNotificationAndroid
	{
		public static string SenderId { get; private set; }
		public static string ApiKey { get; private set; }

		public static void SetIdAndApiKey(string senderId, string apiKey)
		{
			SenderId = senderId;
			ApiKey = apiKey;
		}
	}
}
