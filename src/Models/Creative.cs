/*
 * An advertised item. Type is read as a snake-case string, so "video" becomes Video.
 */
namespace Cyvanix.AppSteroid.Models
{
	public class Creative
	{
		public enum CreativeType
		{
			App,
			Thread,
			Video,
			Event
		}

		public string Id { get; set; }
		public CreativeType Type { get; set; }
		public string Title { get; set; }
		public string AppId { get; set; }
	}
}
