// Stand-in for the Unity 4 engine, written for running the plug-in outside Unity.
// PlayerPrefs kept in PlayerPrefs.json under Application.persistentDataPath, written on each change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		sealed class Store
		{
			public Dictionary<string, string> Strings { get; set; }
			public Dictionary<string, float> Floats { get; set; }
			public Dictionary<string, int> Ints { get; set; }
		}

		static readonly JsonSerializerOptions options = new JsonSerializerOptions
		{
			WriteIndented = true,
			NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals
		};
		static readonly object gate = new object();
		static Store store;
		static string storeFolder;

		public static string GetString(string key, string defaultValue = "")
		{
			return Get(current => current.Strings, key, defaultValue);
		}

		public static void SetString(string key, string value)
		{
			Set(current => current.Strings, key, value);
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return Get(current => current.Floats, key, defaultValue);
		}

		public static void SetFloat(string key, float value)
		{
			Set(current => current.Floats, key, value);
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Get(current => current.Ints, key, defaultValue);
		}

		public static void SetInt(string key, int value)
		{
			Set(current => current.Ints, key, value);
		}

		static T Get<T>(Func<Store, Dictionary<string, T>> values, string key, T defaultValue)
		{
			lock (gate)
			{
				T value;
				return values(Current()).TryGetValue(key, out value) ? value : defaultValue;
			}
		}

		static void Set<T>(Func<Store, Dictionary<string, T>> values, string key, T value)
		{
			lock (gate)
			{
				DeleteKey(key, false);
				values(store)[key] = value;
				Write();
			}
		}

		public static bool HasKey(string key)
		{
			lock (gate)
			{
				Store current = Current();
				return current.Strings.ContainsKey(key) || current.Floats.ContainsKey(key) || current.Ints.ContainsKey(key);
			}
		}

		public static void DeleteKey(string key)
		{
			lock (gate)
			{
				DeleteKey(key, true);
			}
		}

		/// <summary>
		/// Unity writes PlayerPrefs to disk only on Save or on quit. Here every change has already
		/// been written, so Save reads the store if needed and rewrites it unchanged.
		/// </summary>
		public static void Save()
		{
			lock (gate)
			{
				Current();
				Write();
			}
		}

		// A key holds one value of one type, so setting it drops any value of another type.
		static void DeleteKey(string key, bool write)
		{
			Store current = Current();
			bool removed = current.Strings.Remove(key) | current.Floats.Remove(key) | current.Ints.Remove(key);
			if (removed && write)
			{
				Write();
			}
		}

		// Read lazily, and again when persistentDataPath has changed since.
		static Store Current()
		{
			string folder = Application.persistentDataPath;
			if (store != null && folder == storeFolder)
			{
				return store;
			}
			store = null;
			string file = Path.Combine(folder, "PlayerPrefs.json");
			if (File.Exists(file))
			{
				try
				{
					store = JsonSerializer.Deserialize<Store>(File.ReadAllText(file), options);
				}
				catch (JsonException e)
				{
					Debug.LogWarning("PlayerPrefs file " + file + " could not be read: " + e.Message);
				}
			}
			if (store == null)
			{
				store = new Store();
			}
			store.Strings = store.Strings ?? new Dictionary<string, string>();
			store.Floats = store.Floats ?? new Dictionary<string, float>();
			store.Ints = store.Ints ?? new Dictionary<string, int>();
			storeFolder = folder;
			return store;
		}

		static void Write()
		{
			Directory.CreateDirectory(storeFolder);
			File.WriteAllText(Path.Combine(storeFolder, "PlayerPrefs.json"), JsonSerializer.Serialize(store, options));
		}
	}
}
