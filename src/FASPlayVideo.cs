/*
 * Records gameplay video through FASVideo and opens a sharing GUI for a recorded file.
 * InitializeRecording creates one hidden host object, runs the microphone permission step and then
 * initializes MovieMaker. StartRecording and StopRecording both store the file path that FASVideo
 * reports, and the latest-video methods read it. The Show methods set shared static state (GUI
 * mode, end callback, transition flag, sharing path, return scene) before instantiating the
 * VideoSharingGUI resource. A stored end callback runs once through GuiEndCallback.
 */
using System;
using System.IO;
using Cyvanix.AppSteroid.Util;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Cyvanix.AppSteroid
{
	public class FASPlayVideo: MonoBehaviour
	{
		/// <summary>
		/// Awake sets this to the first component. InitializeRecording creates a host object only
		/// while it is null.
		/// </summary>
		private static FASPlayVideo instance;

		public static readonly string callbackGameObjectName = "FASPlayVideoHandleCallbackGameObject";

		private const int MicroPhoneAccessPermitted = 1;

		/// <summary>
		/// Path of the last file that FASVideo reported on start or stop, read by every
		/// latest-video method.
		/// </summary>
		static string latestVideoFileName;

		static Action guiEndCallback;

		static bool copyToCameraRoll = false;

		public static void SetCopyToCameraRoll(bool copyToCameraRoll)
		{
			FASPlayVideo.copyToCameraRoll = copyToCameraRoll;
		}

		private static readonly float RecordingMaxTime = 30.0f;
		private static float recordingMaxTime = RecordingMaxTime;

		public static void SetMaxRecordingSecondsLength(float sec)
		{
			// Clamps to the 30-second cap: passing 45 stores 30, and passing 10 stores 10.
			recordingMaxTime = Mathf.Min(RecordingMaxTime, sec);
		}

		public static string GetLatestRecordedVideoPath()
		{
			// Returns an empty string when nothing has been recorded or the file no longer exists.
			return LatestVideoExists() ? latestVideoFileName : string.Empty;
		}

		public static float GetMaxRecordingSecondsLength()
		{
			return recordingMaxTime;
		}

		//no doc, internal
		public enum VideoShareGuiMode
		{
			WithLegacyGUI,
			WithUGUI
		}

		//no doc, internal
		public static VideoShareGuiMode videoShareGuiMode = VideoShareGuiMode.WithLegacyGUI;

		public static bool sceneTransition = true;

		public static bool InitializeRecording(bool withAudio = true)
		{
			//Create callback object
			if (instance == null)
			{
				var gameObj = new GameObject(FASPlayVideo.callbackGameObjectName);
				gameObj.AddComponent<FASPlayVideo>();
				// The host is hidden from the hierarchy and not saved. AddComponent has already
				// run Awake, which registered it as instance.
				gameObj.hideFlags = HideFlags.HideAndDontSave;
			}

			//Execute record permission on the android device
			if (GetMicroPhoneAccessPermissionStatus() == MicroPhoneAccessPermitted)
			{
				// permited
			}
			else
			{
				// not permited
				RequestRecordPermission((bool allowed) => { recordingAllowed = allowed; });
			}

			return MovieMaker.Init(withAudio);
		}

		static bool recordingAllowed = false;

		public static bool StartRecording()
		{
			// Proceeds when a permission request reported true or when the status check returns
			// the permitted value.
			if (recordingAllowed || GetMicroPhoneAccessPermissionStatus() == MicroPhoneAccessPermitted)
			{
				// Keeps the length just under the cap: with the default of 30, FASVideo gets 29.9,
				// and after setting 12 it gets 12.
				float recordMaxTime = Mathf.Min(RecordingMaxTime - 0.1f, recordingMaxTime);
				return FASVideo.StartRecording(copyToCameraRoll, recordMaxTime, (string videoFileName) => { latestVideoFileName = videoFileName; });
			}
			else
			{
				// All three dialog labels use the localized Close text, and the message
				// substitutes the configured app name for %AppName.
				DialogManager.Instance.SetLabel(FASText.Get("Close"), FASText.Get("Close"), FASText.Get("Close"));
				DialogManager.Instance.ShowSubmitDialog(FASText.Get("MicrophoneNotPermissionTitle"),
					FASText.Get("MicrophoneNotPermissionMsg").Replace("%AppName", FASConfig.Instance.appName), (bool del) => { });
				return false;
			}
		}

		public static bool IsRecording()
		{
			return FASVideo.isRecording;
		}

		public static void StopRecording()
		{
			if(FASVideo.isRecording)
			{
				FASVideo.StopRecording((string videoFileName) => { latestVideoFileName = videoFileName; });
			}
		}

		public static bool LatestVideoExists()
		{
			return File.Exists(latestVideoFileName);
		}

		/// <summary>
		/// Shows the video sharing GUI for the latest recorded video.
		/// </summary>
		//no doc, user of legacy gui
		public static bool ShowLatestVideoSharingGUI(string returnSceneName)
		{
			// The mode is a shared static, so the most recent Show call decides which GUI style
			// applies.
			videoShareGuiMode = VideoShareGuiMode.WithLegacyGUI;
			return ShowVideoSharingGUI(latestVideoFileName, returnSceneName, true);
		}

		//no doc, user of uGUI
		public static bool ShowLatestVideoSharingGUIWithUGUI(string returnSceneName)
		{
			videoShareGuiMode = VideoShareGuiMode.WithUGUI;
			return ShowVideoSharingGUI(latestVideoFileName, returnSceneName, true);
		}

		//no doc, user of uGUI
		public static bool ShowLatestVideoSharingGUIWithUGUI(string returnSceneName, bool sceneTransition)
		{
			videoShareGuiMode = VideoShareGuiMode.WithUGUI;
			return ShowVideoSharingGUI(latestVideoFileName, returnSceneName, sceneTransition);
		}

		//no doc, user of uGUI
		public static bool ShowLatestVideoSharingGUIWithUGUI(string returnSceneName, Action guiEndCallback, bool sceneTransition)
		{
			// Stored for GuiEndCallback. It also fires at once if the file check below fails.
			FASPlayVideo.guiEndCallback = guiEndCallback;
			videoShareGuiMode = VideoShareGuiMode.WithUGUI;
			return ShowVideoSharingGUI(latestVideoFileName, returnSceneName, sceneTransition);
		}

		//no doc, user of legacy gui
		public static bool ShowLatestVideoSharingGUIWithLegacyGUI(string returnSceneName)
		{
			videoShareGuiMode = VideoShareGuiMode.WithLegacyGUI;
			return ShowVideoSharingGUI(latestVideoFileName, returnSceneName, true);
		}

		/// <summary>
		/// Shows the video sharing GUI for the specified video file.
		/// </summary>
		public static bool ShowVideoSharingGUI(string videoFilePath, string returnSceneName)
		{
			return ShowVideoSharingGUI(videoFilePath, returnSceneName, true);
		}

		public static bool ShowVideoSharingGUI(string videoFilePath, string returnSceneName, bool sceneTransition)
		{
			// A null or empty path, or a missing file, runs and clears any stored end callback and
			// returns false without building the GUI.
			if(string.IsNullOrEmpty(videoFilePath))
			{
				GuiEndCallback();
				return false;
			}

			if(!File.Exists(videoFilePath))
			{
				GuiEndCallback();
				return false;
			}

			// The transition flag, sharing path and return scene are all written before the prefab
			// is created.
			FASPlayVideo.sceneTransition = sceneTransition;

			FASVideo.SetSharingGuiVideoFilePath(videoFilePath);

			FASGui.ReturnSceneName = returnSceneName;

			// Instantiates the VideoSharingGUI resource; true means the GUI was created.
			Object.Instantiate(Resources.Load("VideoSharingGUI"));
			return true;
		}

		/// <summary>
		/// Shows the video sharing GUI for the latest recorded video.
		/// </summary>
		/// no doc, user of legacy gui
		public static bool ShowLatestVideoSharingGUI(string returnSceneName, Action guiEndCallback)
		{
			FASPlayVideo.guiEndCallback = guiEndCallback;
			return ShowVideoSharingGUI(latestVideoFileName, returnSceneName, true);
		}

		//no doc, user of uGUI
		public static bool ShowLatestVideoSharingGUI(string returnSceneName, Action guiEndCallback, bool sceneTransition)
		{
			FASPlayVideo.guiEndCallback = guiEndCallback;
			return ShowVideoSharingGUI(latestVideoFileName, returnSceneName, sceneTransition);
		}

		public static void GuiEndCallback()
		{
			// The callback is cleared after it runs, so a second call does nothing until a Show
			// overload stores a new one.
			if (guiEndCallback != null)
			{
				guiEndCallback();
				guiEndCallback = null;
			}
		}

		void Awake()
		{
			// Keeps the first instance and destroys the whole GameObject of any later one.
			if (instance == null)
			{
				instance = this;
			}
			else
			{
				Destroy(this.gameObject);
			}
		}

		//Android Only
		public static void RequestRecordPermission(Action<bool> requestRecordPermissionResult)
		{
			// Reports true synchronously without asking the user.
			requestRecordPermissionResult(true);
		}

		public static int GetMicroPhoneAccessPermissionStatus()
		{
			return MicroPhoneAccessPermitted;
		}

		private Action<bool> requestRecordPermissionResult;

		/// <summary>
		/// "true" or "false" in any letter case passes that value, and any other text passes false.
		/// The handler is then cleared so it fires once.
		/// </summary>
		public void RequestRecordPermissionResultCallback(string result)
		{
			bool resultBool = false;
			if (requestRecordPermissionResult != null && bool.TryParse(result, out resultBool))
			{
				requestRecordPermissionResult(resultBool);
			}
			else if (requestRecordPermissionResult != null)
			{
				requestRecordPermissionResult(false);
			}

			requestRecordPermissionResult = null;
		}
	}
}
