// Stand-in for the native movie recorder plug-in (MovieMaker), written for running outside Unity.
// It records nothing: stopping writes a small placeholder file at the path.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class MovieMaker
{
	static bool recording;
	static string moviePath;
	static float startTime;
	static float maxLength;
	static Action<string> onFinished;

	public static bool Init(bool withAudio)
	{
		return true;
	}

	// copyToCameraRoll is ignored: this machine has no camera roll.
	public static bool StartRecording(string path, float maxSeconds, bool copyToCameraRoll, Action<string> finished)
	{
		if (recording)
		{
			return false;
		}
		recording = true;
		moviePath = path;
		startTime = Time.time;
		maxLength = maxSeconds;
		onFinished = finished;
		return true;
	}

	public static void StopRecording()
	{
		if (recording)
		{
			Stop();
		}
	}

	public static bool IsRecording
	{
		get { return recording; }
	}

	internal static void Update()
	{
		if (recording && Time.time - startTime >= maxLength)
		{
			Stop();
		}
	}

	static void Stop()
	{
		float length = Mathf.Min(Time.time - startTime, maxLength);
		recording = false;
		string folder = Path.GetDirectoryName(Path.GetFullPath(moviePath));
		Directory.CreateDirectory(folder);
		File.WriteAllText(moviePath, "Placeholder movie from the MovieMaker stand-in, "
			+ length.ToString("0.00", CultureInfo.InvariantCulture) + " seconds long.\n");
		Action<string> finished = onFinished;
		onFinished = null;
		if (finished != null)
		{
			finished(moviePath);
		}
	}
}
