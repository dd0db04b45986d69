/*
 * Stores values with FASStorage through Host.Call, reads them back by key, by prefix or as a
 * whole, and removes them. The second test wipes the local store and checks that Synchronize pulls
 * every key back from the server, including one set only there.
 */
using System.Collections.Generic;
using Cyvanix.AppSteroid;
using Cyvanix.AppSteroid.Models;
using Cyvanix.AppSteroid.Services;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
	public class StorageTests
	{
		/// <summary>
		/// Reads one key and requires no error.
		/// </summary>
		private static object Get(string key)
		{
			var (value, error) = Host.Call<object>(callback => FASStorage.GetObjectForKey(key, callback));
			Assert.Null(error);
			return value;
		}

		[Fact]
		public void SetGetListAndRemove()
		{
			var (stored, error) = Host.Call<List<KeyValue>>(callback => FASStorage.SetObjectForKey("rye", "pantry.flour", callback));
			Assert.Null(error);
			Assert.Contains(stored, keyValue => keyValue.Key == "pantry.flour");
			Host.Call<List<KeyValue>>(callback => FASStorage.SetObjectForKey(12, "pantry.eggs", callback));
			Host.Call<List<KeyValue>>(callback => FASStorage.SetObjectForKey(true, "settings.sound", callback));
			Host.Call<List<KeyValue>>(callback => FASStorage.SetObjectForKey(new { level = 3, name = "crust" }, "progress", callback));

			Assert.Equal("rye", Get("pantry.flour"));
			// An int comes back as a long, and the anonymous object comes back as JSON.
			Assert.Equal(12L, Get("pantry.eggs"));
			Assert.Equal(true, Get("settings.sound"));
			Assert.True(JToken.DeepEquals(JObject.Parse("{\"level\":3,\"name\":\"crust\"}"), (JToken)Get("progress")));

			// A prefix returns only its keys, in the order they were set.
			Assert.Equal(new[] { "pantry.flour", "pantry.eggs" }, Host.Call<List<KeyValue>>(callback => FASStorage.GetAllKeyValueData("pantry.", callback)).Item1.ConvertAll(keyValue => keyValue.Key));
			Assert.Subset(new HashSet<string>(Host.Call<List<KeyValue>>(FASStorage.GetAllKeyValueData).Item1.ConvertAll(keyValue => keyValue.Key)), new HashSet<string> { "pantry.flour", "pantry.eggs", "settings.sound", "progress" });
			Assert.Contains("progress", Host.Call<List<string>>(FASStorage.GetAllKeys).Item1);

			Assert.Null(Host.Call(callback => FASStorage.RemoveObjectForKey("pantry.eggs", callback)));
			// After removal, the local read answers an error.
			Assert.NotNull(Host.Call<object>(callback => FASStorage.GetObjectForKey("pantry.eggs", callback)).Item2);
			Assert.Null(Host.Call(FASStorage.Synchronize));
			Assert.DoesNotContain("pantry.eggs", Host.Call<List<string>>(FASStorage.GetAllKeys).Item1);
		}

		[Fact]
		public void SynchronizeBringsBackEveryPageAfterDeleteLocalDB()
		{
			for (var i = 0; i < 30; i++)
			{
				// The lambda runs inside Host.Call before i changes, so each key gets its own
				// number.
				Host.Call<List<KeyValue>>(callback => FASStorage.SetObjectForKey(i, "sync." + i, callback));
			}
			// Set on the server only, as another device would.
			Assert.Null(Host.Call(callback => FAS.Instance.Client.Send("PUT", "key_values/other.device", new { key = "other.device", value = "oven" }, callback)));
			// With the local store deleted, reading a key answers an error until Synchronize runs.
			KeyValueDataStorageService.DeleteLocalDB();
			Assert.NotNull(Host.Call<object>(callback => FASStorage.GetObjectForKey("sync.0", callback)).Item2);

			Assert.Null(Host.Call(FASStorage.Synchronize));
			Assert.Equal(29L, Get("sync.29"));
			Assert.Equal("oven", Get("other.device"));
			// All 30 sync keys come back, with 29 read as a long.
			Assert.Equal(30, Host.Call<List<KeyValue>>(callback => FASStorage.GetAllKeyValueData("sync.", callback)).Item1.Count);
		}

		[Fact]
		public void AMissingKeyAnswersAnError()
		{
			// A key that was never set answers a null value with an error.
			var (value, error) = Host.Call<object>(callback => FASStorage.GetObjectForKey("never.set", callback));
			Assert.Null(value);
			Assert.NotNull(error);
		}
	}
}
