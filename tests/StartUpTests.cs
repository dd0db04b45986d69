using Cyvanix.AppSteroid;
using Cyvanix.AppSteroid.Util;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class StartUpTests
	{
		[Fact]
		public void InitProvisionsSignsUpLogsInAndLoadsThePreference()
		{
			Host.Start();
			Assert.Equal(Host.BaseUrl, "https://" + FAS.Host + "/");
			var user = Assert.Single(FASUser.LoadSignedUpUsers());
			Assert.True(FASUser.IsLoggedIn());
			Assert.Equal(user.Id, FAS.CurrentUser.Id);
			Assert.Equal("Space Bakery Deluxe", FAS.AppPreference.Title);
			Assert.Equal("Baker", FASConfig.Instance.defaultUserName);
			Assert.NotEmpty(FAS.AdSessionId);
			Assert.Equal("official", FAS.OfficialUser.Id);
		}

		[Fact]
		public void InitDropsWhatAnotherAppIdAndEnvironmentLeft()
		{
			Host.Start();
			Assert.DoesNotContain(FASUser.LoadSignedUpUsers(), user => user.Id == "stale-user");
			var (keys, error) = Host.Call<System.Collections.Generic.List<string>>(callback => FASStorage.GetAllKeys(callback));
			Assert.Null(error);
			Assert.DoesNotContain("stale", keys);
			Assert.Equal(FASConfig.Instance.appId, Cipher.Decrypt(PlayerPrefs.GetString("AppSteroidUUID"), FASConfig.Instance.appId));
			Assert.Equal("Production", PlayerPrefs.GetString("FASEnvironment"));
		}
	}
}
