// The start: does the host game's part against the engine and server stand-ins, then prints
// what the plug-in's start-up reached.
using System;
using System.IO;
using System.Text.Json;
using Cyvanix.AppSteroid;
using UnityEngine;

namespace Example
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			// Start returns the base URL that is later given to FAS.ProvisioningEndPoint. The same
			// data file also supplies the app id and secret key.
			var dataFile = Path.Combine(AppContext.BaseDirectory, "data.json");
			var baseUrl = Server.StandInServer.Start(dataFile);

			// A new GUID folder keeps each run's saved files, such as the key-value store, apart
			// from earlier runs.
			Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "AppSteroidExample", Guid.NewGuid().ToString("N"));
			Application.temporaryCachePath = Path.Combine(Application.persistentDataPath, "Cache");
			EngineLoop.SetScenes("Main", "AppSteroidUI");
			if (args.Length > 0)
			{
				// The argument must name a RuntimePlatform member exactly, or Enum.Parse throws.
				// The platform chosen changes the platform header sent with every request.
				Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[0]);
			}

			// Only the first entry under "apps" is used.
			var app = JsonDocument.Parse(File.ReadAllText(dataFile)).RootElement.GetProperty("apps")[0];
			FASConfig.Instance = ScriptableObject.CreateInstance<FASConfig>();
			FASConfig.Instance.appId = app.GetProperty("id").GetString();
			FASConfig.Instance.secretKey = app.GetProperty("secret_key").GetString();
			FAS.ProvisioningEndPoint = baseUrl;
			FAS.Init();

			// Waits, with a limit of 30f, until login, an ad session and the app title have all
			// arrived. The result becomes the exit code: 0 if they arrived, 1 if not.
			var ready = EngineLoop.RunUntil(() => FASUser.IsLoggedIn() && !string.IsNullOrEmpty(FAS.AdSessionId) && !string.IsNullOrEmpty(FAS.AppPreference.Title), 30f);
			Console.WriteLine("API host: " + FAS.Host);
			// CurrentUser can still be null when the wait ran out.
			if (FAS.CurrentUser != null)
			{
				Console.WriteLine("User: " + FAS.CurrentUser.Id + " (" + FAS.CurrentUser.Name + ")");
			}
			Console.WriteLine("App title: " + FASConfig.Instance.Title);
			Console.WriteLine("Ad session: " + FAS.AdSessionId);
			EngineLoop.Quit();
			return ready ? 0 : 1;
		}
	}
}
