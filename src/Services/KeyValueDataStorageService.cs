/*
 * Keeps key-value data in a JSON file under the persistent data path and mirrors changes to the
 * server. The reads (GetAllKeyValueData, GetAllKeys, GetObjectForKey) only load the file and
 * answer at once. The writes go to the server first and touch the file only after the server
 * succeeds. Synchronize rebuilds the file from the server's pages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;
using Cyvanix.AppSteroid.Models;

namespace Cyvanix.AppSteroid.Services
{
	// Keeps a local store of key-value data in step with the server's key_values collection.
	public class KeyValueDataStorageService
	{
		private FASClient client;

		public KeyValueDataStorageService(FASClient client)
		{
			this.client = client;
		}

		private static string LocalPath
		{
			get
			{
				// The path follows Application.persistentDataPath at call time, so changing that
				// path moves the store.
				return Path.Combine(Application.persistentDataPath, "AppSteroidKeyValues.json");
			}
		}

		public static void DeleteLocalDB()
		{
			if (File.Exists(LocalPath))
			{
				File.Delete(LocalPath);
			}
		}

		private static List<KeyValue> Load()
		{
			// An absent file reads as an empty list, so every read works before the first save.
			return File.Exists(LocalPath) ? JsonConvert.DeserializeObject<List<KeyValue>>(File.ReadAllText(LocalPath), FASClient.JsonSettings) : new List<KeyValue>();
		}

		private static void Save(List<KeyValue> keyValues)
		{
			// The folder is created first, because the first save may happen before it exists.
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(LocalPath, JsonConvert.SerializeObject(keyValues, FASClient.JsonSettings));
		}

		// Replaces the local store with every page of the server's list.
		public void Synchronize(Action<Error> callback)
		{
			Synchronize(1, new List<KeyValue>(), callback);
		}

		/// <summary>
		/// Collects every page into one list and writes the file only after the last page, so a
		/// failure part way through leaves the old file in place. If the next pages are 2, 3 and
		/// then null, three requests are made and the file is saved once.
		/// </summary>
		private void Synchronize(uint page, List<KeyValue> keyValues, Action<Error> callback)
		{
			client.List<KeyValue>("key_values", page, null, null, (list, meta, error) =>
			{
				if (error != null)
				{
					callback(error);
					return;
				}
				keyValues.AddRange(list);
				if (meta.NextPage.HasValue)
				{
					Synchronize(meta.NextPage.Value, keyValues, callback);
				}
				else
				{
					Save(keyValues);
					callback(null);
				}
			});
		}

		public void GetAllKeyValueData(Action<List<KeyValue>, Error> callback)
		{
			callback(Load(), null);
		}

		public void GetAllKeyValueData(string prefix, Action<List<KeyValue>, Error> callback)
		{
			// The match is ordinal and case-sensitive, and an empty prefix matches every key.
			callback(Load().FindAll(keyValue => keyValue.Key.StartsWith(prefix, StringComparison.Ordinal)), null);
		}

		public void GetAllKeys(Action<List<string>, Error> callback)
		{
			callback(Load().ConvertAll(keyValue => keyValue.Key), null);
		}

		public void SetObjectForKey(object value, string key, Action<List<KeyValue>, Error> callback)
		{
			// The key is escaped in the path, so "a b" becomes "a%20b", but it goes unescaped in
			// the body. The PUT travels as POST with the override header.
			client.Send("PUT", "key_values/" + Uri.EscapeDataString(key), new { key, value }, error =>
			{
				if (error != null)
				{
					callback(null, error);
					return;
				}
				var keyValues = Load();
				// Removing before adding keeps one entry per key, and the updated key moves to the
				// end of the list.
				keyValues.RemoveAll(keyValue => keyValue.Key == key);
				keyValues.Add(new KeyValue { Key = key, Value = value });
				Save(keyValues);
				callback(Load(), null);
			});
		}

		public void GetObjectForKey(string key, Action<object, Error> callback)
		{
			// Reads only the local file and sends no request, so values written elsewhere appear
			// only after Synchronize. A missing key gives an Error with Code 0.
			var found = Load().Find(keyValue => keyValue.Key == key);
			if (found == null)
			{
				callback(null, new Error { Message = "No value is stored for the key " + key });
			}
			else
			{
				callback(found.Value, null);
			}
		}

		public void RemoveObjectForKey(string key, Action<Error> callback)
		{
			client.Send("DELETE", "key_values/" + Uri.EscapeDataString(key), null, error =>
			{
				// The local entry is removed only when the server call succeeded, so a failure
				// leaves both copies unchanged.
				if (error == null)
				{
					var keyValues = Load();
					keyValues.RemoveAll(keyValue => keyValue.Key == key);
					Save(keyValues);
				}
				callback(error);
			});
		}
	}
}
