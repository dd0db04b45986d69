/*
 * One message in a group. It holds text, a sticker id, a video id or an image URL, matching the
 * kinds GroupService sends.
 */
namespace Cyvanix.AppSteroid.Models
{
	public class GroupMessage
	{
		public string Id { get; set; }
		public string GroupId { get; set; }
		public string UserId { get; set; }
		public string Text { get; set; }
		public bool InGames { get; set; }
		public string StickerId { get; set; }
		public string VideoId { get; set; }
		public string ImageUrl { get; set; }
		public bool Read { get; set; }
	}
}
