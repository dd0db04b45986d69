/*
 * Starts everything once for the whole run. It starts the server from data.json, uses a fresh data
 * folder and writes values that another app id and environment would leave. It then loads the
 * config from the file's first app and runs FAS.Init, pumping EngineLoop until start-up finishes.
 * Call and List turn the callback APIs into blocking calls by pumping until the callback runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Cyvanix.AppSteroid;
using Cyvanix.AppSteroid.Models;
using Cyvanix.AppSteroid.Util;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	// Does what the start does, once for the whole run, on an iPhone with push registration on
	// start, after leaving what another app id and another environment would have left.
	public static class Host
	{
		/// <summary>
		/// Set before any work, so a start that fails is not tried again by later calls.
		/// </summary>
		private static bool started;

		public static string BaseUrl { get; private set; }

		public static void Start()
		{
			if (started)
			{
				return;
			}
			started = true;
			var dataFile = Path.Combine(AppContext.BaseDirectory, "data.json");
			BaseUrl = Server.StandInServer.Start(dataFile);
			// A new folder per run keeps files from earlier runs out of this one.
			Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "AppSteroidTests", Guid.NewGuid().ToString("N"));
			Application.temporaryCachePath = Path.Combine(Application.persistentDataPath, "Cache");
			EngineLoop.SetScenes("Main", "AppSteroidUI");
			Application.platform = RuntimePlatform.IPhonePlayer;

			// These are written before FAS.Init so that Init finds them already there;
			// StartUpTests checks what Init did with each.
			PlayerPrefs.SetString("FASEnvironment", "Development");
			PlayerPrefs.SetString("AppSteroidUUID", Cipher.Encrypt("another-app", "another-app"));
			PlayerPrefs.SetString("SignUpUserList", "[{\"id\":\"stale-user\",\"password\":\"stale\"}]");
			File.WriteAllText(Path.Combine(Application.persistentDataPath, "AppSteroidKeyValues.json"), "[{\"key\":\"stale\",\"value\":1}]");

			// The app comes from the same file the server loaded, so its id and secret key match.
			var app = JsonDocument.Parse(File.ReadAllText(dataFile)).RootElement.GetProperty("apps")[0];
			FASConfig.Instance = ScriptableObject.CreateInstance<FASConfig>();
			FASConfig.Instance.appId = app.GetProperty("id").GetString();
			FASConfig.Instance.secretKey = app.GetProperty("secret_key").GetString();
			FASConfig.Instance.registerPushRequestOnStart = true;
			FASConfig.Instance.gcmProjectNumber = "123456789012";
			FASConfig.Instance.gcmApiKey = "gcm-key";
			FAS.ProvisioningEndPoint = BaseUrl;
			FAS.Init();
			// Each condition is one start-up step: login, ad session, official user and app
			// preference, with 60 seconds for all of them.
			Assert.True(EngineLoop.RunUntil(() => FASUser.IsLoggedIn() && FAS.AdSessionId != string.Empty && FAS.OfficialUser != null && FAS.AppPreference.Title != null, 60f), "start-up did not finish");
		}

		public static void Wait(Func<bool> done)
		{
			Assert.True(EngineLoop.RunUntil(done, 20f), "no answer in time");
		}

		public static (T, Error) Call<T>(Action<Action<T, Error>> call)
		{
			// Start runs here so that a test can use Call without calling Start first.
			Start();
			var answered = false;
			T item = default(T);
			Error error = null;
			call((i, e) => { item = i; error = e; answered = true; });
			Wait(() => answered);
			return (item, error);
		}

		public static (IList<T>, ListMeta, Error) List<T>(Action<Action<IList<T>, ListMeta, Error>> call)
		{
			ListMeta meta = null;
			// The meta is stored before the inner callback sets answered, so it is ready when the
			// wait ends.
			var (items, error) = Call<IList<T>>(callback => call((i, m, e) => { meta = m; callback(i, e); }));
			return (items, meta, error);
		}

		public static Error Call(Action<Action<Error>> call)
		{
			return Call<object>(callback => call(e => callback(null, e))).Item2;
		}
	}
}
