/*
 * A registered push token together with its platform and environment names.
 */
namespace Cyvanix.AppSteroid.Models
{
	public class NotificationRegistryInformation
	{
		public string Id { get; set; }
		public string Token { get; set; }
		public string Platform { get; set; }
		public string Environment { get; set; }
	}
}
