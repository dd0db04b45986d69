/*
 * Static helpers for start-up data. They fetch the provisioning hosts and the app preference, save
 * the skin text to TextCache, keep the latest API host in PlayerPrefs and read the device locale.
 */
using System;
using UnityEngine;
using Cyvanix.AppSteroid.Models;
using Cyvanix.AppSteroid.Util;

namespace Cyvanix.AppSteroid
{
	public static class FASUtility
	{
		/// <summary>
		/// The fields are read from api_host, sip_host and video_upload_host through the snake-case
		/// settings.
		/// </summary>
		private class Provisioning
		{
			public string ApiHost { get; set; }
			public string SipHost { get; set; }
			public string VideoUploadHost { get; set; }
		}

		// Answers the API host, the SIP host and the video upload host.
		public static void GetProvisioning(string appId, FAS.ProvisioningEnvironment environment, Action<string, string, string, Error> callback)
		{
			// ProvisioningEndPoint is joined directly to "provisioning", so it needs its own
			// trailing slash. The environment is sent as its lowercased enum name.
			var url = FAS.ProvisioningEndPoint + "provisioning?app_id=" + Uri.EscapeDataString(appId) + "&environment=" + environment.ToString().ToLowerInvariant();
			// Uses Fetch with a full URL rather than Item, because this request goes to the
			// provisioning endpoint and not to FAS.Host.
			FAS.Instance.Client.Fetch<Provisioning>("GET", url, null, (provisioning, error) =>
			{
				if (error != null)
				{
					callback(null, null, null, error);
				}
				else
				{
					callback(provisioning.ApiHost, provisioning.SipHost, provisioning.VideoUploadHost, null);
				}
			});
		}

		public static void GetAppPreference(string appId, Action<AppPreference, Error> callback)
		{
			FAS.Instance.Client.Item("GET", "apps/" + appId + "/preference", null, callback);
		}

		// The skin is kept in TextCache for the GUI.
		public static void GetSkin(Action<Error> callback)
		{
			// The skin is stored as raw text and is not parsed here.
			FAS.Instance.Client.Request("GET", FASClient.ApiUrl("apps/" + FASConfig.Instance.appId + "/skin"), null, (text, error) =>
			{
				if (error == null)
				{
					TextCache.Save("Skin", text);
				}
				callback(error);
			});
		}

		/// <summary>
		/// Returns an empty string when no host has been saved.
		/// </summary>
		public static string LoadLatestApiHost()
		{
			return PlayerPrefs.GetString("LatestApiHost", string.Empty);
		}

		public static void SaveLatestApiHost(string apiHost)
		{
			PlayerPrefs.SetString("LatestApiHost", apiHost);
		}

		public static string GetLocale()
		{
			return Locale.GetBCP47();
		}
	}
}
