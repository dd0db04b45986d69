using System;
using System.Security.Cryptography;
using System.Text;

namespace Cyvanix.AppSteroid.Util
{
	// AES-GCM keyed by the SHA-256 of the password; the text is base64 of nonce, tag and cipher text.
	public static class Cipher
	{
		private const int NonceSize = 12;
		private const int TagSize = 16;

		public static string Encrypt(string text, string password)
		{
			var plain = Encoding.UTF8.GetBytes(text);
			var output = new byte[NonceSize + TagSize + plain.Length];
			RandomNumberGenerator.Fill(output.AsSpan(0, NonceSize));
			using (var aes = new AesGcm(Key(password), TagSize))
			{
				aes.Encrypt(output.AsSpan(0, NonceSize), plain, output.AsSpan(NonceSize + TagSize), output.AsSpan(NonceSize, TagSize));
			}
			return Convert.ToBase64String(output);
		}

		// Gives back an empty string when the text was not made with this password.
		public static string Decrypt(string text, string password)
		{
			try
			{
				var input = Convert.FromBase64String(text);
				var plain = new byte[input.Length - NonceSize - TagSize];
				using (var aes = new AesGcm(Key(password), TagSize))
				{
					aes.Decrypt(input.AsSpan(0, NonceSize), input.AsSpan(NonceSize + TagSize), input.AsSpan(NonceSize, TagSize), plain);
				}
				return Encoding.UTF8.GetString(plain);
			}
			catch (Exception)
			{
				return string.Empty;
			}
		}

		private static byte[] Key(string password)
		{
			return SHA256.HashData(Encoding.UTF8.GetBytes(password));
		}
	}
}
