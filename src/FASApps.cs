/*
 * Static shortcuts that pass app queries unchanged to the singleton client's apps service,
 * returning results, list metadata and errors through the callback.
 */
using System;
using System.Collections.Generic;
using Cyvanix.AppSteroid.Models;
using UnityEngine;

namespace Cyvanix.AppSteroid
{
    public class FASApps
    {
        public static void GetApp(string appId, Action<App, Error> callback)
        {
            FAS.Instance.Client.AppsService.GetApp(appId, callback);
        }

        public static void GetThreadList(uint page, uint? perPage, string appId, Action<IList<Thread>, ListMeta, Error> callback)
        {
            FAS.Instance.Client.AppsService.GetThreadList(page, perPage, appId, callback);
        }

        /// <summary>
        /// Unlike the other list calls, appId comes first here, before page; perPage may be null
        /// and query is passed as given.
        /// </summary>
        public static void GetVideoList(string appId, uint page, uint? perPage, string query, Action<IList<Video>, ListMeta, Error> callback)
        {
            FAS.Instance.Client.AppsService.GetVideoList(appId, page, perPage, query, callback);
        }

        public static void GetEventList(uint page, uint? perPage, string appId, Action<IList<GameEvent>, ListMeta, Error> callback)
        {
            FAS.Instance.Client.AppsService.GetEventList(page, perPage, appId, callback);
        }
    }
}
