/*
 * Runs the advertising calls through the shared client. These create an ad session, list creatives
 * by type, post creative events, and list apps, threads, videos and events. None of these calls
 * caches its answer, and the creative list passes on no paging data.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Cyvanix.AppSteroid.Models;

namespace Cyvanix.AppSteroid.Services
{
	public class AdvertisementService
	{
		private FASClient client;

		public AdvertisementService(FASClient client)
		{
			this.client = client;
		}

		public void GenerateSession(Action<string, Error> callback)
		{
			GenerateSession(false, callback);
		}

		public void GenerateSession(bool testing, Action<string, Error> callback)
		{
			// The body is {"testing":false} unless testing is asked for. Only the answer's id goes
			// on, so {"id":"abc"} gives "abc".
			client.Item<JObject>("POST", "ad_sessions", new { testing }, (session, error) =>
			{
				callback(error == null ? (string)session["id"] : null, error);
			});
		}

		public void GetCreatives(Creative.CreativeType creativeType, uint count, Action<IList<Creative>, Error> callback)
		{
			GetCreatives(creativeType, (uint?)count, callback);
		}

		public void GetCreatives(Creative.CreativeType creativeType, Action<IList<Creative>, Error> callback)
		{
			GetCreatives(creativeType, null, callback);
		}

		/// <summary>
		/// count goes as per_page and no page is ever sent. Video lowercases to "video", so a count
		/// of 5 asks for creatives?per_page=5&amp;type=video, and no count asks for
		/// creatives?type=video. The meta is dropped.
		/// </summary>
		private void GetCreatives(Creative.CreativeType creativeType, uint? count, Action<IList<Creative>, Error> callback)
		{
			client.List<Creative>("creatives", null, count, null, (creatives, meta, error) => callback(creatives, error), "type", creativeType.ToString().ToLowerInvariant());
		}

		public void SendListed(string creativeId, Action<Error> callback)
		{
			SendEvent(creativeId, "listed", callback);
		}

		public void SendVideoPlayback(string creativeId, Action<Error> callback)
		{
			SendEvent(creativeId, "video_playback", callback);
		}

		public void SendAppDetailShown(string creativeId, Action<Error> callback)
		{
			SendEvent(creativeId, "app_detail_shown", callback);
		}

		public void SendConverted(string creativeId, Action<Error> callback)
		{
			SendEvent(creativeId, "converted", callback);
		}

		/// <summary>
		/// All four events post to the same creative path and differ only in the type they send.
		/// </summary>
		private void SendEvent(string creativeId, string type, Action<Error> callback)
		{
			client.Send("POST", "creatives/" + creativeId + "/events", new { type }, callback);
		}

		/// <summary>
		/// These four lists send count as per_page with no page, so each returns the server's first
		/// page.
		/// </summary>
		public void GetAppList(uint count, Action<IList<App>, ListMeta, Error> callback)
		{
			client.List("apps", null, count, null, callback);
		}

		public void GetThreadList(uint count, Action<IList<Thread>, ListMeta, Error> callback)
		{
			client.List("threads", null, count, null, callback);
		}

		public void GetVideoList(uint count, Action<IList<Video>, ListMeta, Error> callback)
		{
			client.List("videos", null, count, null, callback);
		}

		public void GetEventList(uint count, Action<IList<GameEvent>, ListMeta, Error> callback)
		{
			client.List("events", null, count, null, callback);
		}
	}
}
