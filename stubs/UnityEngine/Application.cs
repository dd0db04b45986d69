// Stand-in for the Unity 4 engine, written for running the plug-in outside Unity.
// The application, the device, time, a little maths and the log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public enum ScreenOrientation
	{
		Unknown = 0,
		AutoRotation = 5
	}

	public enum SystemLanguage
	{
		Chinese = 6,
		English = 10,
		Japanese = 22
	}

	public static class Application
	{
		internal static readonly List<string> buildScenes = new List<string>();
		internal static readonly List<string> loadedScenes = new List<string>();
		static readonly List<PendingLoad> pendingLoads = new List<PendingLoad>();

		sealed class PendingLoad
		{
			public string name;
			public bool additive;
			public AsyncOperation operation;
		}

		/// <summary>
		/// Settable here so tests can switch platforms; in Unity, Application.platform is read-only
		/// and fixed by the build.
		/// </summary>
		public static RuntimePlatform platform { get; set; } = OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer
			: OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : RuntimePlatform.LinuxPlayer;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "UnityStandIn", "PersistentData");
		public static string temporaryCachePath { get; set; } = Path.Combine(Path.GetTempPath(), "UnityStandIn", "Cache");
		public static string loadedLevelName { get; private set; } = "";

		public static void LoadLevel(string name)
		{
			Load(name, false);
		}

		public static void LoadLevel(int index)
		{
			if (index < 0 || index >= buildScenes.Count)
			{
				Debug.LogError("Level '" + index + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			Load(buildScenes[index], false);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			return LoadLater(name, false);
		}

		public static void LoadLevelAdditive(string name)
		{
			Load(name, true);
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			return LoadLater(name, true);
		}

		public static bool CanStreamedLevelBeLoaded(string name)
		{
			return buildScenes.Contains(name);
		}

		internal static void SetScenes(string[] scenes)
		{
			buildScenes.Clear();
			buildScenes.AddRange(scenes);
			loadedScenes.Clear();
			loadedLevelName = "";
			if (scenes.Length > 0)
			{
				Load(scenes[0], false);
			}
		}

		// Runs the async loads asked for since the last frame.
		internal static void FinishPendingLoads()
		{
			PendingLoad[] loads = pendingLoads.ToArray();
			pendingLoads.Clear();
			foreach (PendingLoad load in loads)
			{
				Load(load.name, load.additive);
				load.operation.done = true;
			}
		}

		static void Load(string name, bool additive)
		{
			if (!CanStreamedLevelBeLoaded(name))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (!additive)
			{
				loadedLevelName = name;
				loadedScenes.Clear();
			}
			loadedScenes.Add(name);
		}

		// A scene not in the build is refused at once, with an operation that is already done.
		static AsyncOperation LoadLater(string name, bool additive)
		{
			if (!CanStreamedLevelBeLoaded(name))
			{
				Load(name, additive);
				return new AsyncOperation(true);
			}
			AsyncOperation operation = new AsyncOperation(false);
			pendingLoads.Add(new PendingLoad { name = name, additive = additive, operation = operation });
			return operation;
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get { return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant(); }
		}

		public static string deviceModel
		{
			get { return Environment.MachineName; }
		}

		public static string operatingSystem
		{
			get { return RuntimeInformation.OSDescription; }
		}
	}

	public static class Time
	{
		static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		internal static int frames;

		// Real seconds since the engine started.
		public static float time
		{
			// In Unity, Time.time holds the time at the start of the current frame. Here the clock
			// is read on every call, so two reads in one frame can differ.
			get { return (float)clock.Elapsed.TotalSeconds; }
		}

		public static int frameCount
		{
			get { return frames; }
		}
	}

	public static class Mathf
	{
		public static float Min(float a, float b)
		{
			return a < b ? a : b;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Out.WriteLine(Text(message));
		}

		public static void LogWarning(object message)
		{
			Console.Error.WriteLine("Warning: " + Text(message));
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine("Error: " + Text(message));
		}

		static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}
	}
}
