/*
 * Sends every web request of the service classes and turns the answers into objects. Each service
 * gets this client when it is built and calls Item, Send, List or FromCache. These build a URL on
 * FAS.Host, Request serializes the body, Headers adds the device, session and signature headers,
 * and the request runs through fas.WWWRunner. Answers reach callbacks as text or as an Error, and
 * Parse and AnswerList turn the text into models with the shared snake_case JsonSettings. List
 * answers can be saved to TextCache and later replayed through FromCache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using UnityEngine;
using Cyvanix.AppSteroid.Models;
using Cyvanix.AppSteroid.Services;
using Cyvanix.AppSteroid.Util;

namespace Cyvanix.AppSteroid
{
	// Builds, signs and sends every request of the services, and reads their answers.
	public class FASClient
	{
		/// <summary>
		/// With snake-case names, UserId maps to user_id in both directions, and enums go as
		/// snake-case strings. Null properties are left out of bodies, and DateParseHandling.None
		/// keeps date-like strings as strings.
		/// </summary>
		public static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
		{
			ContractResolver = new DefaultContractResolver { NamingStrategy = new SnakeCaseNamingStrategy() },
			NullValueHandling = NullValueHandling.Ignore,
			DateParseHandling = DateParseHandling.None,
			Converters = { new StringEnumConverter(new SnakeCaseNamingStrategy()) }
		};

		/// <summary>
		/// The FAS object runs the coroutines and WWW requests and supplies the locale used in
		/// headers.
		/// </summary>
		private FAS fas;

		public User User { get; set; }

		public AdvertisementService AdvertisementService { get; private set; }
		public AppsService AppsService { get; private set; }
		public CustomMessageService CustomMessageService { get; private set; }
		public DirectMessageService DirectMessageService { get; private set; }
		public GroupService GroupService { get; private set; }
		public KeyValueDataStorageService KeyValueDataStorageService { get; private set; }
		public MatchMakingService MatchMakingService { get; private set; }
		public NotificationService NotificationService { get; private set; }
		public PlayStatsService PlayStatsService { get; private set; }
		public StickerService StickerService { get; private set; }
		public UserService UserService { get; private set; }
		public VideoService VideoService { get; private set; }

		/// <summary>
		/// All twelve services share this one client, so they share its headers, signing and JSON
		/// settings.
		/// </summary>
		public FASClient(FAS fas)
		{
			this.fas = fas;
			AdvertisementService = new AdvertisementService(this);
			AppsService = new AppsService(this);
			CustomMessageService = new CustomMessageService(this);
			DirectMessageService = new DirectMessageService(this);
			GroupService = new GroupService(this);
			KeyValueDataStorageService = new KeyValueDataStorageService(this);
			MatchMakingService = new MatchMakingService(this);
			NotificationService = new NotificationService(this);
			PlayStatsService = new PlayStatsService(this);
			StickerService = new StickerService(this);
			UserService = new UserService(this);
			VideoService = new VideoService(this);
		}

		/// <summary>
		/// iOS and Android map to FAS constants, and any other platform sends its enum name, so
		/// WindowsPlayer is sent as "WindowsPlayer".
		/// </summary>
		public static string Platform
		{
			get
			{
				if (Application.platform == RuntimePlatform.IPhonePlayer)
				{
					return FAS.PlatformIOS;
				}
				return Application.platform == RuntimePlatform.Android ? FAS.PlatformAndroid : Application.platform.ToString();
			}
		}

		/// <summary>
		/// Every list answer is read in this shape, for example
		/// {"data":[...],"meta":{"current_page":1,"next_page":2,"total_count":40}}.
		/// </summary>
		private class ListAnswer<T>
		{
			public IList<T> Data { get; set; }
			public ListMeta Meta { get; set; }
		}

		internal Coroutine StartCoroutine(IEnumerator routine)
		{
			return fas.StartCoroutine(routine);
		}

		internal static string ApiUrl(string path)
		{
			return FAS.SchemeHttps + "://" + FAS.Host + "/" + path;
		}

		/// <summary>
		/// Never throws. A parse failure returns default(T) with an Error that holds only the
		/// exception message, with Code left at 0.
		/// </summary>
		internal static T Parse<T>(string text, out Error error)
		{
			error = null;
			try
			{
				return JsonConvert.DeserializeObject<T>(text, JsonSettings);
			}
			catch (Exception e)
			{
				error = new Error { Message = e.Message };
				return default(T);
			}
		}

		// body is null, a WWWForm, or an object sent as JSON; verbs other than GET and POST go as
		// POST with X-HTTP-Method-Override.
		internal void Request(string method, string url, object body, Action<string, Error> callback, Action<float> uploadProgress = null)
		{
			// A GET with no body sends no data. Any other verb always sends a JSON body, and a
			// null body becomes "{}", so a DELETE still carries {}.
			byte[] data = null;
			var contentType = "application/json";
			var form = body as WWWForm;
			if (form != null)
			{
				data = form.data;
				// The form supplies its own multipart Content-Type, including the boundary its
				// data uses.
				contentType = form.headers["Content-Type"];
			}
			else if (body != null || method != "GET")
			{
				data = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body ?? new object(), JsonSettings));
			}
			// Headers are built only after the body bytes exist, because the signature covers
			// them.
			var headers = Headers(url, data, contentType);
			// WWW picks GET when data is null and POST otherwise, so PATCH, PUT and DELETE travel
			// as POST with the real verb in this header.
			if (method != "GET" && method != "POST")
			{
				headers["X-HTTP-Method-Override"] = method;
			}
			fas.WWWRunner.Run(new WWW(url, data, headers), www =>
			{
				if (string.IsNullOrEmpty(www.error))
				{
					callback(www.text, null);
				}
				else
				{
					callback(null, ReadError(www));
				}
			}, uploadProgress);
		}

		/// <summary>
		/// Prefers the error object under "error" in the JSON answer. If the text is not JSON or
		/// has no such object, the exception is swallowed and the status text is used instead. "404
		/// Not Found" gives Code 404, and a first word that is not a number gives 0.
		/// </summary>
		private static Error ReadError(WWW www)
		{
			try
			{
				var error = JObject.Parse(www.text)["error"].ToObject<Error>(JsonSerializer.Create(JsonSettings));
				if (error != null)
				{
					return error;
				}
			}
			catch (Exception)
			{
			}
			int code;
			int.TryParse(www.error.Split(' ')[0], out code);
			return new Error { Code = code, Message = www.error };
		}

		/// <summary>
		/// The token is read from PlayerPrefs "AccessToken" on every call, so a token stored there
		/// applies from the next request. The session token and ad session headers are left out
		/// while they are empty, and Content-Type is sent only with a body.
		/// </summary>
		private Dictionary<string, string> Headers(string url, byte[] data, string contentType)
		{
			var headers = new Dictionary<string, string>();
			headers[FAS.ReqestHeaderFieldAccept] = FAS.HeaderAcceptMediaType;
			headers[FAS.HeaderApplicationId] = FASConfig.Instance.appId;
			headers[FAS.HeaderApplicationVersion] = FASConfig.Instance.playerSettingsAppVersion;
			headers[FAS.HeaderDeviceId] = SystemInfo.deviceUniqueIdentifier;
			headers[FAS.HeaderDeviceTrackableId] = SystemInfo.deviceUniqueIdentifier;
			headers[FAS.HeaderDevicePlatform] = Platform;
			headers[FAS.HeaderDeviceSystemVersion] = SystemInfo.operatingSystem;
			headers[FAS.HeaderDeviceModel] = SystemInfo.deviceModel;
			headers[FAS.HeaderDeviceLocale] = fas.locale;
			var token = PlayerPrefs.GetString("AccessToken", string.Empty);
			if (!string.IsNullOrEmpty(token))
			{
				headers[FAS.HeaderSessionToken] = token;
			}
			headers[FAS.HeaderSDKVersion] = FAS.Version;
			if (!string.IsNullOrEmpty(FAS.AdSessionId))
			{
				headers[FAS.HeaderSessionId] = FAS.AdSessionId;
			}
			if (data != null)
			{
				headers[FAS.HeaderContentType] = contentType;
			}
			headers[FAS.HeaderSignature] = Sign(url, data);
			return headers;
		}

		// Base64 HMAC-SHA256 keyed by the secret key over the path and query, then the body.
		private static string Sign(string url, byte[] data)
		{
			Uri uri;
			var target = Uri.TryCreate(url, UriKind.Absolute, out uri) ? uri.PathAndQuery : url;
			var signed = new List<byte>(Encoding.UTF8.GetBytes(target));
			if (data != null)
			{
				signed.AddRange(data);
			}
			return Convert.ToBase64String(HMACSHA256.HashData(Encoding.UTF8.GetBytes(FASConfig.Instance.secretKey), signed.ToArray()));
		}

		/// <summary>
		/// Parsing runs only after the request succeeded. A parse failure is reported through the
		/// same error argument, with a default item.
		/// </summary>
		internal void Fetch<T>(string method, string url, object body, Action<T, Error> callback, Action<float> uploadProgress = null)
		{
			Request(method, url, body, (text, error) =>
			{
				var item = error == null ? Parse<T>(text, out error) : default(T);
				callback(item, error);
			}, uploadProgress);
		}

		internal void Item<T>(string method, string path, object body, Action<T, Error> callback)
		{
			Fetch(method, ApiUrl(path), body, callback);
		}

		/// <summary>
		/// The answer text is dropped, so only success or the Error reaches the caller.
		/// </summary>
		internal void Send(string method, string path, object body, Action<Error> callback)
		{
			Request(method, ApiUrl(path), body, (text, error) => callback(error));
		}

		// query holds name and value pairs; empty values are left out. A list answer is kept in
		// TextCache under cacheKey when one is given.
		internal void List<T>(string path, uint? page, uint? perPage, string cacheKey, Action<IList<T>, ListMeta, Error> callback, params string[] query)
		{
			// Names and values are read two at a time, so query must hold an even count. For
			// example, page 2 with no perPage and "query","" yields only "page=2". Values are
			// escaped, but names are not.
			var pairs = new List<string>();
			var all = new List<string> { "page", page.HasValue ? page.ToString() : null, "per_page", perPage.HasValue ? perPage.ToString() : null };
			all.AddRange(query);
			for (int i = 0; i < all.Count; i += 2)
			{
				if (!string.IsNullOrEmpty(all[i + 1]))
				{
					pairs.Add(all[i] + "=" + Uri.EscapeDataString(all[i + 1]));
				}
			}
			// No "?" is added when every value was empty.
			var url = ApiUrl(pairs.Count > 0 ? path + "?" + string.Join("&", pairs) : path);
			Request("GET", url, null, (text, error) =>
			{
				// Only successful answers are cached. The raw text is stored, so FromCache parses
				// it exactly as a live answer.
				if (error == null && cacheKey != null)
				{
					TextCache.Save(cacheKey, text);
				}
				AnswerList(text, error, callback);
			});
		}

		/// <summary>
		/// Sends no request. A missing entry becomes an Error with Code 0.
		/// </summary>
		internal void FromCache<T>(string cacheKey, Action<IList<T>, ListMeta, Error> callback)
		{
			var text = TextCache.Load(cacheKey);
			AnswerList(text, text == null ? new Error { Message = "Nothing is cached under " + cacheKey } : null, callback);
		}

		/// <summary>
		/// The callback gets the list and meta together, or both as null with the error.
		/// </summary>
		private static void AnswerList<T>(string text, Error error, Action<IList<T>, ListMeta, Error> callback)
		{
			var answer = error == null ? Parse<ListAnswer<T>>(text, out error) : null;
			if (answer == null)
			{
				callback(null, null, error);
			}
			else
			{
				callback(answer.Data, answer.Meta, null);
			}
		}
	}
}
