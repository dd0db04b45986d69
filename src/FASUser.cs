/*
 * Static shortcuts that pass each user call to FAS.Instance.Client.UserService. Each call reads
 * FAS.Instance at call time, so it needs FAS.Instance and its client to be in place. IsLoggedIn
 * and LoadSignedUpUsers answer at once, and the rest answer through callbacks.
 */
using System;
using System.Collections.Generic;
using Cyvanix.AppSteroid.Models;

namespace Cyvanix.AppSteroid
{
	public static class FASUser
	{
		public static bool IsLoggedIn()
		{
			return FAS.Instance.Client.UserService.IsLoggedIn();
		}

		public static void SignUp(Action<User, Error> callback)
		{
			FAS.Instance.Client.UserService.SignUp(callback);
		}

		public static void RelogIn(Action<Error> callback)
		{
			FAS.Instance.Client.UserService.RelogIn(callback);
		}

		public static void LogOut()
		{
			FAS.Instance.Client.UserService.LogOut();
		}

		public static List<User> LoadSignedUpUsers()
		{
			return FAS.Instance.Client.UserService.LoadSignedUpUsers();
		}

		public static void GetAccount(Action<User, Error> callback)
		{
			FAS.Instance.Client.UserService.GetAccount(callback);
		}

		public static void SendStats(uint launchCount, uint launchTime, Action<User, Error> callback)
		{
			FAS.Instance.Client.UserService.SendStats(launchCount, launchTime, callback);
		}

		public static void GetOfficialUser(Action<User, Error> callback)
		{
			FAS.Instance.Client.UserService.GetOfficialUser(callback);
		}
	}
}
