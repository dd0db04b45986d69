/*
 * Posts custom messages and pages through them from a start time, using the shared client with no
 * caching.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Cyvanix.AppSteroid.Models;

namespace Cyvanix.AppSteroid.Services
{
	public class CustomMessageService
	{
		private FASClient client;

		public CustomMessageService(FASClient client)
		{
			this.client = client;
		}

		public void SendCustomMessage(string channelName, string action, string channelParams, string parameters, string subject, string sound, bool apnsEnabled, bool gcmEnabled, Action<CustomMessage, Error> callback)
		{
			// The members are already written in snake case, so the naming strategy leaves them as
			// they are. Null strings such as sound are dropped from the JSON, but both bools
			// always go.
			client.Item("POST", "custom_messages", new
			{
				channel_name = channelName,
				action,
				channel_params = channelParams,
				parameters,
				subject,
				sound,
				apns_enabled = apnsEnabled,
				gcm_enabled = gcmEnabled
			}, callback);
		}

		public void GetCustomMessageList(uint? page, DateTime startTime, Action<IList<CustomMessage>, ListMeta, Error> callback)
		{
			// The round-trip "o" format keeps fractions of seconds and the offset or Z, and List
			// then escapes the value in the URL.
			client.List("custom_messages", page, null, null, callback, "start_time", startTime.ToString("o", CultureInfo.InvariantCulture));
		}
	}
}
