using System.IO;
using UnityEngine;

namespace Cyvanix.AppSteroid.Util
{
	// Answer texts kept by key in files under the temporary cache folder.
	public static class TextCache
	{
		private static string Folder
		{
			get
			{
				return Path.Combine(Application.temporaryCachePath, "AppSteroidTextCache");
			}
		}

		private static string FilePath(string key)
		{
			foreach (var c in Path.GetInvalidFileNameChars())
			{
				key = key.Replace(c, '_');
			}
			return Path.Combine(Folder, key + ".txt");
		}

		public static void Save(string key, string text)
		{
			Directory.CreateDirectory(Folder);
			File.WriteAllText(FilePath(key), text);
		}

		// Null when nothing is kept under the key.
		public static string Load(string key)
		{
			var path = FilePath(key);
			return File.Exists(path) ? File.ReadAllText(path) : null;
		}

		public static void Clear()
		{
			if (Directory.Exists(Folder))
			{
				Directory.Delete(Folder, true);
			}
		}
	}
}
