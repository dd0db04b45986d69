/*
 * Links one user to one group as a member entry.
 */
namespace Cyvanix.AppSteroid.Models
{
	public class Member
	{
		public string Id { get; set; }
		public string UserId { get; set; }
		public string GroupId { get; set; }
	}
}
