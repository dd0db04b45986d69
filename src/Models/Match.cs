/*
 * A match with its status and the user ids in it.
 */
namespace Cyvanix.AppSteroid.Models
{
	public class Match
	{
		public string Id { get; set; }
		public string Status { get; set; }
		public string[] UserIds { get; set; }
	}
}
