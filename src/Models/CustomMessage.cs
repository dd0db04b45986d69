/*
 * A custom message as returned by the server. SendCustomMessage posts the same fields in snake
 * case, such as channel_name and apns_enabled.
 */
namespace Cyvanix.AppSteroid.Models
{
	public class CustomMessage
	{
		public string Id { get; set; }
		public string UserId { get; set; }
		public string ChannelName { get; set; }
		public string Action { get; set; }
		public string ChannelParams { get; set; }
		public string Parameters { get; set; }
		public string Subject { get; set; }
		public string Sound { get; set; }
		public bool ApnsEnabled { get; set; }
		public bool GcmEnabled { get; set; }
	}
}
