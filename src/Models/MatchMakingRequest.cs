/*
 * A matchmaking request. Player counts that are not set, and null strings, are left out of the
 * JSON it sends, because the shared settings ignore null values.
 */
namespace Cyvanix.AppSteroid.Models
{
	public class MatchMakingRequest
	{
		public string Id { get; set; }
		public string UserId { get; set; }
		public string MatchId { get; set; }
		public uint? MinNumberOfPlayers { get; set; }
		public uint? MaxNumberOfPlayers { get; set; }
		public string[] InviteUsers { get; set; }
		public string InvitationMessage { get; set; }
		public string Segment { get; set; }
		public FASMatchMaking.Recipient Recipient { get; set; }
		public string Status { get; set; }
	}
}
