/*
 * Checks text lookup and the GUI entry points. FASText answers English text or the key itself, and
 * FASGui show methods switch scenes and keep their arguments in static fields. FASPlayVideo
 * records files and opens the sharing GUI. GUI tests call Host.Start first, then check
 * Application.loadedLevelName and FASGui fields, and go back with BackToGameScene; static config
 * and scene-list changes are undone in finally.
 */
using System.IO;
using Cyvanix.AppSteroid;
using Cyvanix.AppSteroid.Models;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class GuiTests
	{
		[Fact]
		public void TextInEnglishAndTheKeyWhenMissing()
		{
			Assert.Equal("Loading...", FASText.Get("Loading"));
			// The text keeps the %AppName placeholder, and the caller replaces it, as this line
			// does.
			Assert.StartsWith("Space Bakery needs the microphone", FASText.Get("MicrophoneNotPermissionMsg").Replace("%AppName", "Space Bakery"));
			// A key with no entry comes back as the key itself.
			Assert.Equal("NoSuchKey", FASText.Get("NoSuchKey"));

			// The resource ends with a line break, so its last row is empty: SetUp logs it and goes on.
			typeof(FASText).GetField("dictionary", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
			// With the private dictionary set to null, SetUp rebuilds it from the resource, and
			// the text still keeps its raw placeholder.
			FASText.SetUp(SystemLanguage.English);
			Assert.StartsWith("%AppName needs the microphone", FASText.Get("MicrophoneNotPermissionMsg"));
		}

		[Fact]
		public void GuiSceneRoundTrips()
		{
			Host.Start();
			Application.LoadLevel("Main");
			using (var log = new LogCapture())
			{
				// An empty scene name still leaves ReturnSceneName as "Main", the scene loaded
				// before the call, and Forum ends as both the selected and the home mode.
				FASGui.ShowGUI(FASGui.Mode.Leaderboards, "", FASGui.Mode.Forum);
				Assert.Contains("Progress spinner:  | Loading...", log.Text);
			}
			Assert.Equal(("AppSteroidUI", "Main", FASGui.Mode.Forum, FASGui.Mode.Forum), (Application.loadedLevelName, FASGui.ReturnSceneName, FASGui.SelectedMode, FASGui.HomeMode));
			// The mode field holds the OR of five flags, more than the two modes passed in.
			Assert.Equal(FASGui.Mode.Leaderboards | FASGui.Mode.MoreApps | FASGui.Mode.Forum | FASGui.Mode.GroupMessage | FASGui.Mode.MyProfile, FASGui.mode);
			FASGui.BackToGameScene();
			Assert.Equal("Main", Application.loadedLevelName);

			FASGui.ShowLeaderboardWithLogin("player-1", "token-1", "board-1", "Missing");
			Assert.Equal(("player-1", "token-1", "board-1", FASGui.Mode.Leaderboards), (FASGui.LoginUserId, FASGui.LoginUserToken, FASGui.LeaderboardId, FASGui.SelectedMode));
			FASGui.BackToGameScene();
			Assert.Equal("Main", Application.loadedLevelName);

			FASConfig.Instance.isProLicence = true;
			try
			{
				FASGui.ShowMatchMakingGuiWithLogin("player-2", "token-2", 2, 4, new[] { "official" }, "Bake off?", "pros", FASMatchMaking.Recipient.FriendOnly);
				// The matchmaking GUI loads its scene later: right after the call the level is
				// still "Main", so Host.Wait pumps the loop until AppSteroidUI is loaded.
				Assert.Equal("Main", Application.loadedLevelName);
				Host.Wait(() => Application.loadedLevelName == "AppSteroidUI");
				Assert.Equal(("player-2", (uint?)2, (uint?)4, "Bake off?", "pros", FASMatchMaking.Recipient.FriendOnly, FASGui.Mode.MatchMaking), (FASGui.LoginUserId, FASGui.MatchMakingMinNumberOfPlaysers, FASGui.MatchMakingMaxNumberOfPlaysers, FASGui.MatchMakingInvitationMessage, FASGui.MatchMakingSegment, FASGui.MatchMakingRecipient, FASGui.SelectedMode));
				FASGui.BackToGameScene();
				// A third scene is listed so that the invited-match path can load
				// CyvanixGUILoading, which the wait below expects.
				EngineLoop.SetScenes("Main", "AppSteroidUI", "CyvanixGUILoading");
				var invitation = new MatchMakingInvitation { Id = "invitation-1" };
				var match = new Match { Id = "match-1" };
				FASGui.ShowInvitedMatchMakingGui(invitation, match);
				Host.Wait(() => Application.loadedLevelName == "CyvanixGUILoading");
				Assert.Same(invitation, FASGui.matchMakingInvitation);
				Assert.Same(match, FASGui.invitedMatch);
			}
			finally
			{
				FASConfig.Instance.isProLicence = false;
				EngineLoop.SetScenes("Main", "AppSteroidUI");
			}

			var ended = 0;
			FASGui.ShowGUI(isModal: true, appSteroidModalGuiEnded: () => ended++);
			// A modal GUI is loaded beside the game: both scenes are listed while the current
			// level stays "Main".
			Assert.Equal(new[] { "Main", "AppSteroidUI" }, EngineLoop.LoadedScenes);
			Assert.Equal("Main", Application.loadedLevelName);
			Assert.True(FASGui.IsModal);
			FASGui.BackToGameScene();
			Assert.Equal(1, ended);
			Assert.Equal("Main", Application.loadedLevelName);
		}

		[Fact]
		public void RecordingAndTheSharingGui()
		{
			Host.Start();
			Assert.True(FASPlayVideo.InitializeRecording());
			var callbackObject = GameObject.Find(FASPlayVideo.callbackGameObjectName);
			Assert.True(FASPlayVideo.InitializeRecording());
			Assert.Same(callbackObject, GameObject.Find(FASPlayVideo.callbackGameObjectName));
			FASPlayVideo.SetMaxRecordingSecondsLength(45);
			// A limit of 45 reads back as 30, while 10 below is kept as set.
			Assert.Equal(30f, FASPlayVideo.GetMaxRecordingSecondsLength());
			FASPlayVideo.SetMaxRecordingSecondsLength(10);
			Assert.Equal(10f, FASPlayVideo.GetMaxRecordingSecondsLength());

			Assert.True(FASPlayVideo.StartRecording());
			Assert.True(FASPlayVideo.IsRecording());
			FASPlayVideo.StopRecording();
			// StopRecording finishes later, so the test waits for IsRecording to go false before
			// reading the path.
			Host.Wait(() => !FASPlayVideo.IsRecording());
			var stopped = FASPlayVideo.GetLatestRecordedVideoPath();
			Assert.True(File.Exists(stopped));

			// With a 0.3-second limit the recording ends by itself, with no StopRecording call,
			// and leaves a new file.
			FASPlayVideo.SetMaxRecordingSecondsLength(0.3f);
			Assert.True(FASPlayVideo.StartRecording());
			Host.Wait(() => !FASPlayVideo.IsRecording());
			var latest = FASPlayVideo.GetLatestRecordedVideoPath();
			Assert.NotEqual(stopped, latest);
			Assert.True(File.Exists(latest));

			// The sharing GUI keeps "Main" as the return scene and the latest file path, and a
			// VideoSharingGUI clone appears.
			Assert.True(FASPlayVideo.ShowLatestVideoSharingGUI("Main"));
			Assert.Equal(("Main", latest), (FASGui.ReturnSceneName, FASVideo.SharingGuiVideoFilePath));
			Assert.NotNull(GameObject.Find("VideoSharingGUI(Clone)"));

			var ended = 0;
			File.Delete(latest);
			// Only the uGUI call takes the callback: with its file deleted it returns false and
			// still calls it, so the count is 1 after both calls.
			Assert.False(FASPlayVideo.ShowLatestVideoSharingGUIWithUGUI("Main", () => ended++, true));
			Assert.False(FASPlayVideo.ShowVideoSharingGUI(string.Empty, "Main"));
			Assert.Equal(1, ended);
		}
	}
}
