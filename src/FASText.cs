using System;
using System.Collections.Generic;
using UnityEngine;

namespace Cyvanix.AppSteroid
{
	/// <summary>
	/// Localized text loaded once from the tab-separated AppSteroidLanguages resource. Column 0
	/// holds keys and row 0 holds language names.
	/// </summary>
	public class FASText
	{
		public enum FontStyle
		{
			Light,
			Regular,
			Semibold,
			Bold,
			Extrabold
		}

		private static Dictionary<string, string> dictionary;

		public FASText()
		{
			//no use
		}

		/// <summary>
		/// Set Up FASText with specified SystemLanguage to use for the localized strings.
		/// </summary>
		/// <param name="systemLanguage">System language.</param>
		public static void SetUp(SystemLanguage systemLanguage, string stringSystemLanguage = "")
		{
			// Loads only on the first call. Later calls with another language are ignored.
			if (dictionary != null)
			{
				return;
			}
			// load config csv file
			TextAsset configCsv = Resources.Load("AppSteroidLanguages") as TextAsset;

			dictionary = new Dictionary<string, string>();
			// Only CRLF counts as a row break. With LF-only line endings the file reads as a
			// single row.
			var rows = configCsv.text.Split(new[] { "\r\n" }, StringSplitOptions.None);

			// find language index
			int index = 1;
			string[] items = rows[0].Split('\t');
			string systemLanguageString = string.IsNullOrEmpty(stringSystemLanguage) ? systemLanguage.ToString() : stringSystemLanguage;

			for (int i = 1; i < items.Length; i++)
			{
				// Prefix match, e.g. "Chinese (Traditional)" matches a header that starts with it.
				if (items[i].IndexOf(systemLanguageString) == 0)
				{
					index = i;
					break;
				}
			}
			// extract dict
			for (int i = 1; i < rows.Length; i++)
			{
				// A duplicate key or a short row (such as the empty one after a final line break)
				// is logged and skipped.
				string[] keyAndValue = rows[i].Split('\t');
				try
				{
					dictionary.Add(keyAndValue[0], keyAndValue[index]);
				}
				catch
				{
					Debug.LogError("FASText Dictionary Error : " + rows[i]);
				}
			}
		}

		/// <summary>
		/// Gets the localized string at the specified key.
		/// </summary>
		/// <param name="key">String key.</param>
		public static string Get(string key)
		{
			if (dictionary == null)
			{
				if (Application.systemLanguage == SystemLanguage.Chinese)
				{
					string locale = FASUtility.GetLocale().ToUpper();
					Debug.Log(locale);
					if (locale == "ZH_TW" || locale.Contains("ZH-HANT"))
					{
						// Only the first SetUp loads anything, so this choice wins and the locale
						// call after it does nothing.
						SetUp(Application.systemLanguage, "Chinese (Traditional)");
					}
					else
					{
						SetUp(Application.systemLanguage, "Chinese (Simplified)");
					}
					SetUp(Application.systemLanguage, FASUtility.GetLocale());
				}
				else
				{
					SetUp(Application.systemLanguage);
				}
			}

			string value;
			try
			{
				// A missing key gives back the key itself, so text never comes out null.
				value = dictionary[key];
			}
			catch
			{
				Debug.LogError("FASText Error : " + key);
				value = key;
			}

			return value;
		}

	}
}
