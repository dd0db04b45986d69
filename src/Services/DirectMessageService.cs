/*
 * Fetches one direct message by id from direct_messages/{id} through the shared client.
 */
using System;
using Cyvanix.AppSteroid.Models;

namespace Cyvanix.AppSteroid.Services
{
	public class DirectMessageService
	{
		private FASClient client;

		public DirectMessageService(FASClient client)
		{
			this.client = client;
		}

		public void GetDirectMessage(string id, Action<DirectMessage, Error> callback)
		{
			client.Item("GET", "direct_messages/" + id, null, callback);
		}
	}
}
