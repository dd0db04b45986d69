// Stand-in for the Unity 4 engine, written for running the plug-in outside Unity.
// Assets loaded from the Resources folder, and the asset types themselves.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		// The Resources folder beside the running program.
		static readonly string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		// Looks for path.txt (a TextAsset), path.ttf (a Font), path.prefab (a GameObject asset); null when none.
		public static Object Load(string path)
		{
			string file = Path.Combine(folder, path);
			if (File.Exists(file + ".txt"))
			{
				TextAsset asset = new TextAsset();
				asset.name = Path.GetFileNameWithoutExtension(file + ".txt");
				asset.text = File.ReadAllText(file + ".txt");
				return asset;
			}
			if (File.Exists(file + ".ttf"))
			{
				Font font = new Font();
				font.name = Path.GetFileNameWithoutExtension(file + ".ttf");
				return font;
			}
			if (File.Exists(file + ".prefab"))
			{
				return GameObject.CreateAsset(Path.GetFileNameWithoutExtension(file + ".prefab"));
			}
			return null;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation(true);
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public sealed class Font : Object
	{
	}

	public sealed class Texture2D : Object
	{
		byte[] image;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public int width { get; private set; }

		public int height { get; private set; }

		// Keeps the bytes; a PNG gives its size from the IHDR header.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length == 0)
			{
				return false;
			}
			image = (byte[])data.Clone();
			byte[] signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
			bool png = data.Length >= 24 && data[12] == 'I' && data[13] == 'H' && data[14] == 'D' && data[15] == 'R';
			for (int i = 0; png && i < signature.Length; i++)
			{
				png = data[i] == signature[i];
			}
			if (png)
			{
				width = BigEndian(data, 16);
				height = BigEndian(data, 20);
			}
			return true;
		}

		public byte[] EncodeToPNG()
		{
			return image == null ? new byte[0] : (byte[])image.Clone();
		}

		static int BigEndian(byte[] data, int offset)
		{
			return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b) : this(r, g, b, 1f)
		{
		}

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}
}
