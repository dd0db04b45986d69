/*
 * Exercises the plug-in's device-side behaviour against the server through the Host helpers:
 * remote-notification registration on each platform, tapped direct messages, and the resume path.
 * Each test starts the plug-in with Host.Start and drives it through FAS calls. Results that
 * arrive later are waited for with Host.Wait or EngineLoop.RunUntil. The tests change shared
 * engine state (Application.platform, the loaded scene, Console.Out) and afterwards set it back to
 * the iPhone platform and the Main scene. LogCapture swaps Console.Out so that Debug.Log output
 * can be searched.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Cyvanix.AppSteroid;
using Cyvanix.AppSteroid.Models;
using Cyvanix.AppSteroid.Util;
using UnityEngine;
using Xunit;

namespace Tests
{
	// Host starts the plug-in on an iPhone with push registration on start.
	public class DeviceTests
	{
		/// <summary>
		/// Lists notification_registries through the plug-in's client, passing 100 as the count
		/// argument, and keeps only the items of the Host.List tuple.
		/// </summary>
		private static System.Collections.Generic.IList<NotificationRegistryInformation> Registrations()
		{
			return Host.List<NotificationRegistryInformation>(callback => FAS.Instance.Client.List("notification_registries", null, 100, null, callback)).Item1;
		}

		private static User Account()
		{
			return Host.Call<User>(FASUser.GetAccount).Item1;
		}

		[Fact]
		public void PushRegistrationOnADeviceAndAnErrorOnADesktop()
		{
			Host.Start();
			// Registration runs on start. The stored NotificationRegistryId shows it has finished
			// before the test registers again by hand.
			Host.Wait(() => PlayerPrefs.HasKey("NotificationRegistryId"));
			var (registered, error) = Host.Call<NotificationRegistryInformation>(FASNotification.RegisterRemoteNotification);
			Assert.Null(error);
			Assert.Equal(FAS.PlatformIOS, registered.Platform);
			Assert.Matches("^[0-9a-f]{64}$", registered.Token);
			Assert.Contains(Registrations(), registration => registration.Id == registered.Id && registration.Token == registered.Token);
			Assert.Null(Host.Call(callback => FASNotification.UnregisterRemoteNotification(callback)));
			Assert.DoesNotContain(Registrations(), registration => registration.Id == registered.Id);
			// Registered again after the unregister, so the device ends this part registered, as
			// it began.
			Assert.Null(Host.Call(callback => FASNotification.RegisterRemoteNotification(callback)));

			Application.platform = RuntimePlatform.LinuxPlayer;
			try
			{
				// On a desktop platform registration must fail, through both the error-only form
				// and the typed callback form.
				Assert.NotNull(Host.Call(callback => FASNotification.RegisterRemoteNotification(callback)));
				Assert.NotNull(Host.Call<NotificationRegistryInformation>(FASNotification.RegisterRemoteNotification).Item2);
				Application.platform = RuntimePlatform.Android;
				var android = Host.Call<NotificationRegistryInformation>(FASNotification.RegisterRemoteNotification).Item1;
				Assert.Contains(Registrations(), registration => registration.Id == android.Id && registration.Platform == FAS.PlatformAndroid && registration.Token == android.Token);
			}
			finally
			{
				// Restored in finally so that a failed assert does not leave later tests on a
				// desktop or Android platform.
				Application.platform = RuntimePlatform.IPhonePlayer;
			}
		}

		[Fact]
		public void TappedDirectMessagesShowOnce()
		{
			Host.Start();
			using (var log = new LogCapture())
			{
				FASEvent.TapDirectMessageCreated("{\"id\":\"welcome\"}");
				Host.Wait(() => log.Text.Contains("Welcome aboard | Thanks for baking with us."));
				FASEvent.TapDirectMessageCreated("{\"id\":\"welcome\"}");
				// The condition never holds, so this runs the engine loop for the full 0.3
				// seconds, giving a second display of the repeated tap time to appear.
				EngineLoop.RunUntil(() => false, 0.3f);
				Assert.Single(Regex.Matches(log.Text, "Welcome aboard"));

				Application.platform = RuntimePlatform.Android;
				FASEvent.TapDirectMessageCreated("{\"id\":\"tapped\",\"subject\":\"Oven ready\",\"text\":\"Come back\"}");
				// Asserted at once, without waiting: on Android a tapped message is expected to be
				// shown within the same call.
				Assert.Contains("Oven ready | Come back", log.Text);

				// With the plug-in's own GUI scene loaded, a tapped message must not be shown at
				// all.
				Application.LoadLevel(FASGui.CyvanixGUISceneName);
				FASEvent.TapDirectMessageCreated("{\"id\":\"in-gui\",\"subject\":\"Hidden\",\"text\":\"Not shown\"}");
				Assert.DoesNotContain("Hidden", log.Text);
			}
			Application.platform = RuntimePlatform.IPhonePlayer;
			Application.LoadLevel("Main");
		}

		[Fact]
		public void ResumeLogsInAgainAndSendsOneMoreLaunch()
		{
			Host.Start();
			Host.Wait(() => Account().LaunchCount > 0);
			var before = Account();
			var token = PlayerPrefs.GetString("AccessToken");
			var preference = FAS.AppPreference;
			// Emptied so that the Skin entry reappearing shows the resume fetched it again.
			TextCache.Clear();

			// Pause(false) is the resume. The test expects one more launch on the account, a new
			// AccessToken from a fresh login, and a new AppPreference object.
			EngineLoop.Pause(false);
			Host.Wait(() => Account().LaunchCount == before.LaunchCount + 1);
			Assert.True(Account().LaunchTime >= before.LaunchTime);
			Host.Wait(() => FAS.AppPreference != preference && TextCache.Load("Skin") != null);
			Assert.NotEqual(token, PlayerPrefs.GetString("AccessToken"));

			// Deleted first, so a positive value read after Quit can only have been written by
			// quitting.
			PlayerPrefs.DeleteKey("unrepotedLaunchTime");
			EngineLoop.Quit();
			Assert.True(PlayerPrefs.GetFloat("unrepotedLaunchTime") > 0f);
		}
	}

	public sealed class LogCapture : IDisposable
	{
		/// <summary>
		/// Saved at construction and put back by Dispose. Only Debug.Log output reaches the
		/// capture, because the stub's LogWarning and LogError write to Console.Error.
		/// </summary>
		private readonly TextWriter saved = Console.Out;
		private readonly StringWriter writer = new StringWriter();

		public LogCapture()
		{
			Console.SetOut(writer);
		}

		public string Text
		{
			get { return writer.ToString(); }
		}

		public void Dispose()
		{
			Console.SetOut(saved);
		}
	}
}
