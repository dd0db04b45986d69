/*
 * Static pass-throughs to the shared client's play-stats service, returning a stat list with list
 * metadata, or an error, through a callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cyvanix.AppSteroid.Models;
using UnityEngine;

namespace Cyvanix.AppSteroid
{
	public class FASPlayStats : MonoBehaviour
	{
		/// <summary>
		/// Fetches stats for the given user IDs.
		/// </summary>
		public static void GetStatList(string[] userIds, Action<IList<Cyvanix.AppSteroid.Models.Stat>, ListMeta, Error> callback)
		{
			FAS.Instance.Client.PlayStatsService.GetStatList(userIds, callback);
		}

		public static void GetAccountStat(Action<IList<Cyvanix.AppSteroid.Models.Stat>, ListMeta, Error> callback)
		{
			FAS.Instance.Client.PlayStatsService.GetAccountStat(callback);
		}

	}
}
