/*
 * Static pass-throughs to the shared client's key-value storage service. They cover
 * synchronization, listing entries or keys, and setting, getting or removing a value by key, each
 * reporting through a callback that carries an error.
 */
using System;
using System.Collections.Generic;
using Cyvanix.AppSteroid.Models;

namespace Cyvanix.AppSteroid
{
	public class FASStorage
	{

		/// <summary>
		/// Runs the service's synchronization; the callback receives only an error.
		/// </summary>
		public static void Synchronize(Action<Error> callback)
		{
			FAS.Instance.Client.KeyValueDataStorageService.Synchronize(callback);
		}

		public static void GetAllKeyValueData(Action<List<KeyValue>, Error> callback)
		{
			FAS.Instance.Client.KeyValueDataStorageService.GetAllKeyValueData(callback);
		}

		/// <summary>
		/// Same listing, with the prefix passed on to the service.
		/// </summary>
		public static void GetAllKeyValueData(string prefix, Action<List<KeyValue>, Error> callback)
		{
			FAS.Instance.Client.KeyValueDataStorageService.GetAllKeyValueData(prefix, callback);
		}

		public static void GetAllKeys(Action<List<string>, Error> callback)
		{
			FAS.Instance.Client.KeyValueDataStorageService.GetAllKeys(callback);
		}

		/// <summary>
		/// The callback receives a list of key-value entries, not the single stored value.
		/// </summary>
		public static void SetObjectForKey(object value, string key, Action<List<KeyValue>, Error> callback)
		{
			FAS.Instance.Client.KeyValueDataStorageService.SetObjectForKey(value, key, callback);
		}

		public static void GetObjectForKey(string key, Action<object, Error> callback)
		{
			FAS.Instance.Client.KeyValueDataStorageService.GetObjectForKey(key, callback);
		}

		public static void RemoveObjectForKey(string key, Action<Error> callback)
		{
			FAS.Instance.Client.KeyValueDataStorageService.RemoveObjectForKey(key, callback);
		}

	}
}
