/*
 * Returns the current culture's name, such as "fr-FR", or "en" when the name is empty, as it is
 * for the invariant culture.
 */
using System.Globalization;

namespace Cyvanix.AppSteroid.Util
{
	public static class Locale
	{
		public static readonly string DefaultLocale = "en";

		public static string GetBCP47()
		{
			var name = CultureInfo.CurrentCulture.Name;
			return string.IsNullOrEmpty(name) ? DefaultLocale : name;
		}
	}
}
