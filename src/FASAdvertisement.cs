/*
 * Static shortcuts that pass ad calls unchanged to the advertisement service of the singleton
 * client, so FAS.Init must have created FAS.Instance first. Each result or error comes back
 * through the caller's callback, and nothing is stored here. The obsolete list methods still reach
 * the app, thread, video and event list calls.
 */
using System;
using System.Collections.Generic;
using Cyvanix.AppSteroid.Models;

namespace Cyvanix.AppSteroid
{
    public class FASAdvertisement
    {
		public static void GenerateSession (Action<string, Error> callback)
		{
			FAS.Instance.Client.AdvertisementService.GenerateSession (callback);
		}

		/// <summary>
		/// Passes the testing flag through; the shorter overload leaves that choice to the service.
		/// </summary>
		public static void GenerateSession (bool testing, Action<string, Error> callback)
		{
			FAS.Instance.Client.AdvertisementService.GenerateSession (testing, callback);
		}

		/// <summary>
		/// Asks for count creatives of the given type; the overload without count leaves the number
		/// to the service.
		/// </summary>
		public static void GetCreatives (Creative.CreativeType creativeType, uint count, Action<IList<Creative>, Error> callback){
			FAS.Instance.Client.AdvertisementService.GetCreatives (creativeType, count, callback);
		}

		public static void GetCreatives (Creative.CreativeType creativeType, Action<IList<Creative>, Error> callback){
			FAS.Instance.Client.AdvertisementService.GetCreatives (creativeType, callback);
		}

		/// <summary>
		/// Each Send method reports one event for a creative id and hands only an Error to the
		/// callback.
		/// </summary>
		public static void SendListed(string creativeId, Action<Error> callback){
			FAS.Instance.Client.AdvertisementService.SendListed (creativeId, callback);
		}

		public static void SendVideoPlayback(string creativeId, Action<Error> callback){
			FAS.Instance.Client.AdvertisementService.SendVideoPlayback (creativeId, callback);
		}

		public static void SendAppDetailShown (string creativeId, Action<Error> callback)
		{
			FAS.Instance.Client.AdvertisementService.SendAppDetailShown(creativeId, callback);
		}

		public static void SendConverted(string creativeId, Action<Error> callback){
			FAS.Instance.Client.AdvertisementService.SendConverted (creativeId, callback);
		}




		/// <summary>
		/// Obsolete in favour of GetCreatives, yet it still forwards to the service.
		/// </summary>
		[Obsolete("Please use \"GetCreatives\"")]
		public static void GetAppList(uint count, Action<IList<App>, ListMeta, Error> callback)
		{
			FAS.Instance.Client.AdvertisementService.GetAppList(count, callback);
		}

		[Obsolete("Please use \"GetCreatives\"")]
		public static void GetThreadList(uint count, Action<IList<Thread>, ListMeta, Error> callback){
			FAS.Instance.Client.AdvertisementService.GetThreadList(count, callback);
		}

		[Obsolete("Please use \"GetCreatives\"")]
		public static void GetVideoList(uint count, Action<IList<Video>, ListMeta, Error> callback){
			FAS.Instance.Client.AdvertisementService.GetVideoList(count, callback);
		}

		[Obsolete("Please use \"GetCreatives\"")]
		public static void GetEventList(uint count, Action<IList<GameEvent>, ListMeta, Error> callback){
			FAS.Instance.Client.AdvertisementService.GetEventList(count, callback);
		}

    }
}
