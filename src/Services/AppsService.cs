/*
 * Reads one app, and pages of an app's threads, videos and events, through the shared client
 * without caching. A null perPage is left out of the URL.
 */
using System;
using System.Collections.Generic;
using Cyvanix.AppSteroid.Models;

namespace Cyvanix.AppSteroid.Services
{
	public class AppsService
	{
		private FASClient client;

		public AppsService(FASClient client)
		{
			this.client = client;
		}

		public void GetApp(string appId, Action<App, Error> callback)
		{
			client.Item("GET", "apps/" + appId, null, callback);
		}

		public void GetThreadList(uint page, uint? perPage, string appId, Action<IList<Thread>, ListMeta, Error> callback)
		{
			client.List("apps/" + appId + "/threads", page, perPage, null, callback);
		}

		/// <summary>
		/// A null or empty query is left out of the URL. appId comes first here, but after the
		/// paging arguments in the other two lists.
		/// </summary>
		public void GetVideoList(string appId, uint page, uint? perPage, string query, Action<IList<Video>, ListMeta, Error> callback)
		{
			client.List("apps/" + appId + "/videos", page, perPage, null, callback, "query", query);
		}

		public void GetEventList(uint page, uint? perPage, string appId, Action<IList<GameEvent>, ListMeta, Error> callback)
		{
			client.List("apps/" + appId + "/events", page, perPage, null, callback);
		}
	}
}
