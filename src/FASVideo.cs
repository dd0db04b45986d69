using System;
using System.IO;
using UnityEngine;

namespace Cyvanix.AppSteroid
{
	// Records through the native movie recorder into the temporary cache folder.
	public static class FASVideo
	{
		private static Action<string> onStopped;

		public static string SharingGuiVideoFilePath { get; private set; }

		public static bool isRecording
		{
			get
			{
				return MovieMaker.IsRecording;
			}
		}

		// onFinished gets the file's path when the recording stops, on request or at maxSeconds.
		public static bool StartRecording(bool copyToCameraRoll, float maxSeconds, Action<string> onFinished)
		{
			var path = Path.Combine(Application.temporaryCachePath, "AppSteroidVideo_" + DateTime.UtcNow.Ticks + ".mp4");
			return MovieMaker.StartRecording(path, maxSeconds, copyToCameraRoll, videoFilePath =>
			{
				onFinished(videoFilePath);
				var stopped = onStopped;
				onStopped = null;
				if (stopped != null)
				{
					stopped(videoFilePath);
				}
			});
		}

		public static void StopRecording(Action<string> onStopped)
		{
			FASVideo.onStopped = onStopped;
			MovieMaker.StopRecording();
		}

		public static void SetSharingGuiVideoFilePath(string videoFilePath)
		{
			SharingGuiVideoFilePath = videoFilePath;
		}
	}
}
