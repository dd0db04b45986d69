/*
 * Checks what Host.Start leaves after FAS.Init, and that calls fail with 401 without a session or
 * with a wrong secret key.
 */
using Cyvanix.AppSteroid;
using Cyvanix.AppSteroid.Models;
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
			// Host.Start never sets this name, so it comes from start-up.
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
			// The UUID is now encrypted with the configured app id, and the environment that was
			// left as Development reads Production.
			Assert.Equal(FASConfig.Instance.appId, Cipher.Decrypt(PlayerPrefs.GetString("AppSteroidUUID"), FASConfig.Instance.appId));
			Assert.Equal("Production", PlayerPrefs.GetString("FASEnvironment"));
		}

		[Fact]
		public void CallsWithoutASessionOrWithAWrongKeyAnswerErrors()
		{
			Host.Start();
			FASUser.LogOut();
			Assert.False(FASUser.IsLoggedIn());
			Assert.Equal(401, Host.Call<User>(FASUser.GetAccount).Item2.Code);
			// RelogIn after LogOut answers no error and restores the session.
			Assert.Null(Host.Call(FASUser.RelogIn));
			Assert.True(FASUser.IsLoggedIn());

			var secretKey = FASConfig.Instance.secretKey;
			// Even with a session, a wrong key answers 401; finally puts the key back so that
			// later calls work.
			FASConfig.Instance.secretKey = "not-the-key";
			try
			{
				Assert.Equal(401, Host.Call<User>(FASUser.GetAccount).Item2.Code);
			}
			finally
			{
				FASConfig.Instance.secretKey = secretKey;
			}
			Assert.Equal(FAS.CurrentUser.Id, Host.Call<User>(FASUser.GetAccount).Item1.Id);
		}
	}
}
