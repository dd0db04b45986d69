/*
 * Gives static access to fetching one direct message through the shared client's
 * DirectMessageService.
 */
using System;
using Cyvanix.AppSteroid.Models;

namespace Cyvanix.AppSteroid
{
	public static class FASDirectMessage
	{
		public static void GetDirectMessage(string id, Action<DirectMessage, Error> callback)
		{
			FAS.Instance.Client.DirectMessageService.GetDirectMessage(id, callback);
		}
	}
}
