/*
 * One direct message with its subject and text, fetched by id.
 */
namespace Cyvanix.AppSteroid.Models
{
	public class DirectMessage
	{
		public string Id { get; set; }
		public string Subject { get; set; }
		public string Text { get; set; }
	}
}
