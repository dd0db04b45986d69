using System;
using Newtonsoft.Json;
using Cyvanix.AppSteroid.Models;

namespace Cyvanix.AppSteroid
{
	public static class FASEvent
	{
		public static event Action<DirectMessage> OnTapDirectMessageCreated;

		// The push plug-in calls this with the message, as JSON, when its notification is tapped.
		public static void TapDirectMessageCreated(string directMessageJson)
		{
			var handler = OnTapDirectMessageCreated;
			if (handler != null)
			{
				handler(JsonConvert.DeserializeObject<DirectMessage>(directMessageJson, FASClient.JsonSettings));
			}
		}
	}
}
