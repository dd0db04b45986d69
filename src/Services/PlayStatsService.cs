/*
 * Reads play statistics through FASClient. It returns one Stat for each given user from the users
 * collection, or the signed-in account's own Stat wrapped to look like a one-page list reply.
 */
using System;
using System.Collections.Generic;
using Cyvanix.AppSteroid.Models;

namespace Cyvanix.AppSteroid.Services
{
	public class PlayStatsService
	{
		private FASClient client;

		public PlayStatsService(FASClient client)
		{
			this.client = client;
		}

		// One Stat a user, read from the users' records.
		public void GetStatList(string[] userIds, Action<IList<Stat>, ListMeta, Error> callback)
		{
			// The per-page count equals the number of ids, so every requested user fits on one
			// page; the ids go as one comma-joined "id" filter. A null array throws on Length.
			client.List("users", null, (uint)userIds.Length, null, callback, "id", string.Join(",", userIds));
		}

		public void GetAccountStat(Action<IList<Stat>, ListMeta, Error> callback)
		{
			client.Item<Stat>("GET", "account", null, (stat, error) =>
			{
				if (error != null)
				{
					callback(null, null, error);
				}
				else
				{
					// The fixed meta of page 1 and total 1 lets callers treat both methods'
					// results alike.
					callback(new List<Stat> { stat }, new ListMeta { CurrentPage = 1, TotalCount = 1 }, null);
				}
			});
		}
	}
}
