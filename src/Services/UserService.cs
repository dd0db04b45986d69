/*
 * Manages the accounts made on this device and the login session. SignUp creates a user and
 * appends it, password included, to a JSON list kept in PlayerPrefs. RelogIn posts the last stored
 * user's id and password to sessions. It then stores the token and expiry in PlayerPrefs and puts
 * the user on the client. IsLoggedIn checks all three, so a successful SignUp has to come before
 * RelogIn can work.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using UnityEngine;
using Cyvanix.AppSteroid.Models;
using Cyvanix.AppSteroid.Util;

namespace Cyvanix.AppSteroid.Services
{
	public class UserService
	{
		private static readonly string SignUpUserListKey = "SignUpUserList";

		private FASClient client;

		public UserService(FASClient client)
		{
			this.client = client;
		}

		/// <summary>
		/// The shape of the sessions reply, read only by RelogIn.
		/// </summary>
		private class Session
		{
			public string AccessToken { get; set; }
			public string ExpiresAt { get; set; }
			public User User { get; set; }
		}

		public static void DeleteSignUpUserList()
		{
			PlayerPrefs.DeleteKey(SignUpUserListKey);
		}

		public static void ClearAccessTokenAndCache()
		{
			// These are the keys RelogIn writes. Unlike LogOut, this also clears TextCache and
			// leaves client.User as it is.
			PlayerPrefs.DeleteKey("AccessToken");
			PlayerPrefs.DeleteKey("ExpiresAt");
			TextCache.Clear();
		}

		public List<User> LoadSignedUpUsers()
		{
			var text = PlayerPrefs.GetString(SignUpUserListKey, string.Empty);
			// A missing or empty entry gives a new empty list. The text is read with the same
			// FASClient.JsonSettings that SignUp writes it with.
			return string.IsNullOrEmpty(text) ? new List<User>() : JsonConvert.DeserializeObject<List<User>>(text, FASClient.JsonSettings);
		}

		public bool IsLoggedIn()
		{
			DateTime expiresAt;
			// All three must hold: a user on the client, a stored token, and an expiry that parses
			// and is later than now. A missing or unparsable ExpiresAt counts as logged out.
			// RoundtripKind keeps a trailing "Z" as UTC before the comparison in UTC.
			return client.User != null && PlayerPrefs.HasKey("AccessToken")
				&& DateTime.TryParse(PlayerPrefs.GetString("ExpiresAt", string.Empty), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out expiresAt)
				&& expiresAt.ToUniversalTime() > DateTime.UtcNow;
		}

		public void SignUp(Action<User, Error> callback)
		{
			client.Item<User>("POST", "users", new { name = FASConfig.Instance.defaultUserName }, (user, error) =>
			{
				if (error == null)
				{
					// The list is re-read and appended to on every sign-up, so users build up;
					// nothing checks for duplicates.
					var users = LoadSignedUpUsers();
					users.Add(user);
					PlayerPrefs.SetString(SignUpUserListKey, JsonConvert.SerializeObject(users, FASClient.JsonSettings));
				}
				callback(user, error);
			});
		}

		// Logs in as the user who signed up last.
		public void RelogIn(Action<Error> callback)
		{
			var users = LoadSignedUpUsers();
			if (users.Count == 0)
			{
				callback(new Error { Message = "No user has signed up on this device." });
				return;
			}
			// The last element is the most recent successful sign-up.
			var user = users[users.Count - 1];
			client.Item<Session>("POST", "sessions", new { user_id = user.Id, password = user.Password }, (session, error) =>
			{
				if (error == null)
				{
					PlayerPrefs.SetString("AccessToken", session.AccessToken);
					PlayerPrefs.SetString("ExpiresAt", session.ExpiresAt);
					// These are written only on success, so a failed login keeps any earlier token
					// and expiry.
					client.User = session.User;
				}
				callback(error);
			});
		}

		public void LogOut()
		{
			PlayerPrefs.DeleteKey("AccessToken");
			PlayerPrefs.DeleteKey("ExpiresAt");
			// The signed-up user list is kept, so RelogIn can sign in again afterwards.
			client.User = null;
		}

		public void GetAccount(Action<User, Error> callback)
		{
			client.Item("GET", "account", null, callback);
		}

		public void SendStats(uint launchCount, uint launchTime, Action<User, Error> callback)
		{
			client.Item("PUT", "account", new { launch_count = launchCount, launch_time = launchTime }, callback);
		}

		public void GetOfficialUser(Action<User, Error> callback)
		{
			client.Item("GET", "users/official", null, callback);
		}
	}
}
