/*
 * An invitation tied by id to a matchmaking request, with its message.
 */
namespace Cyvanix.AppSteroid.Models
{
	public class MatchMakingInvitation
	{
		public string Id { get; set; }
		public string MatchMakingRequestId { get; set; }
		public string InvitationMessage { get; set; }
	}
}
