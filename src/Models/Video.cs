/*
 * A video with its file URL, its thumbnail URL and a user id.
 */
namespace Cyvanix.AppSteroid.Models
{
	public class Video
	{
		public string Id { get; set; }
		public string Title { get; set; }
		public string VideoUrl { get; set; }
		public string ThumbnailUrl { get; set; }
		public string UserId { get; set; }
	}
}
