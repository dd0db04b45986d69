/*
 * An app's title and default user name, read from apps/{id}/preference.
 */
namespace Cyvanix.AppSteroid.Models
{
	public class AppPreference
	{
		public string Title { get; set; }
		public string DefaultUserName { get; set; }
	}
}
