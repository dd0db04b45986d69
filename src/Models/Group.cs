/*
 * A chat group. Pair, Subscribed and Hidden match the flags GroupService sets through CreatePair,
 * Subscribe and HideGroup, and LatestMessage nests one GroupMessage.
 */
namespace Cyvanix.AppSteroid.Models
{
	public class Group
	{
		public string Id { get; set; }
		public string Name { get; set; }
		public string UserId { get; set; }
		public string[] UserIds { get; set; }
		public bool Pair { get; set; }
		public bool Subscribed { get; set; }
		public bool Hidden { get; set; }
		public GroupMessage LatestMessage { get; set; }
	}
}
