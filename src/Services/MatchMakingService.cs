/*
 * Wraps the match-making and match endpoints of the API as callback methods over the shared
 * FASClient. Each method builds a path under match_making_requests or matches and, where needed,
 * an anonymous body object, then hands them to client.Item, client.Send or client.List, which call
 * back with the result or an Error. Apart from the client, the only per-instance state is
 * latestRequestId. It is set when a create call succeeds, so GetMatchMakingRequest reports an
 * error until CreateMatchMakingRequest has succeeded on this instance. The timeout is static, so
 * setting it affects every instance.
 */
using System;
using System.Collections.Generic;
using Cyvanix.AppSteroid.Models;

namespace Cyvanix.AppSteroid.Services
{
	public class MatchMakingService
	{
		/// <summary>
		/// Shared by all instances and 60 seconds until SetTimeoutSeconds changes it; any float,
		/// including zero or a negative value, is stored as given.
		/// </summary>
		private static float timeoutSeconds = 60f;

		private FASClient client;

		// The request this client made last, which GetMatchMakingRequest reads.
		private string latestRequestId;

		public MatchMakingService(FASClient client)
		{
			this.client = client;
		}

		public static void SetTimeoutSeconds(float seconds)
		{
			timeoutSeconds = seconds;
		}

		public static float GetTimeoutSeconds()
		{
			return timeoutSeconds;
		}

		public void CreateMatchMakingRequest(Action<MatchMakingRequest, Error> callback)
		{
			// Only this overload fills in the FASMatchMaking default player counts; the overloads
			// below pass null for both.
			CreateMatchMakingRequest(FASMatchMaking.DefaultMinNumberOfPlayers, FASMatchMaking.DefaultMaxNumberOfPlayers, null, null, null, FASMatchMaking.Recipient.Everyone, callback);
		}

		public void CreateMatchMakingRequest(string[] inviteUsers, Action<MatchMakingRequest, Error> callback)
		{
			// The shorter overloads all send recipient Everyone and pass every value they are not
			// given as null.
			CreateMatchMakingRequest(null, null, inviteUsers, null, null, FASMatchMaking.Recipient.Everyone, callback);
		}

		public void CreateMatchMakingRequest(string invitationMessage, string segment, Action<MatchMakingRequest, Error> callback)
		{
			CreateMatchMakingRequest(null, null, null, invitationMessage, segment, FASMatchMaking.Recipient.Everyone, callback);
		}

		public void CreateMatchMakingRequest(string[] inviteUsers, string invitationMessage, string segment, Action<MatchMakingRequest, Error> callback)
		{
			CreateMatchMakingRequest(null, null, inviteUsers, invitationMessage, segment, FASMatchMaking.Recipient.Everyone, callback);
		}

		/// <summary>
		/// All overloads end here. The anonymous object's property names become the field names of
		/// the request body, and segment and recipient take their parameter names.
		/// </summary>
		public void CreateMatchMakingRequest(uint? minNumberOfPlayers, uint? maxNumberOfPlayers, string[] inviteUsers, string invitationMessage, string segment, FASMatchMaking.Recipient recipient, Action<MatchMakingRequest, Error> callback)
		{
			var body = new
			{
				min_number_of_players = minNumberOfPlayers,
				max_number_of_players = maxNumberOfPlayers,
				invite_users = inviteUsers,
				invitation_message = invitationMessage,
				segment,
				recipient
			};
			client.Item<MatchMakingRequest>("POST", "match_making_requests", body, (request, error) =>
			{
				// Only a successful reply replaces latestRequestId; after a failure the earlier id
				// stays, so GetMatchMakingRequest still reads the older request.
				if (error == null)
				{
					latestRequestId = request.Id;
				}
				// The callback gets the request and error as the client gave them, in both cases.
				callback(request, error);
			});
		}

		public void CancelMatchMakingRequest(string requestId, Action<Error> callback)
		{
			// The id is appended as given; a null id gives the path "match_making_requests/".
			// Cancelling does not clear latestRequestId, so GetMatchMakingRequest still asks for
			// the cancelled request.
			client.Send("DELETE", "match_making_requests/" + requestId, null, callback);
		}

		public void GetMatchMakingRequest(Action<MatchMakingRequest, Error> callback)
		{
			// This check is local: no request is sent, and the callback runs before the method
			// returns.
			if (latestRequestId == null)
			{
				callback(null, new Error { Message = "No match-making request was made." });
				return;
			}
			client.Item("GET", "match_making_requests/" + latestRequestId, null, callback);
		}

		public void AcceptMatchMakingInvitation(string requestId, Action<MatchMakingRequest, Error> callback)
		{
			// Accept, decline and cancel-invitation all PATCH the same request path and differ
			// only in the status text; only accept passes the updated request back.
			client.Item("PATCH", "match_making_requests/" + requestId, new { status = "accepted" }, callback);
		}

		public void DeclineMatchMakingInvitation(string requestId, Action<Error> callback)
		{
			client.Send("PATCH", "match_making_requests/" + requestId, new { status = "declined" }, callback);
		}

		public void CancelMatchMakingInvitation(string requestId, Action<Error> callback)
		{
			client.Send("PATCH", "match_making_requests/" + requestId, new { status = "canceled" }, callback);
		}

		public void GetMatch(string matchId, Action<Match, Error> callback)
		{
			client.Item("GET", "matches/" + matchId, null, callback);
		}

		public void GetMatchList(Action<IList<Match>, Error> callback)
		{
			GetMatchList(FAS.DefaultPageNumber, callback);
		}

		public void GetMatchList(uint page, Action<IList<Match>, Error> callback)
		{
			// The list meta is dropped, so callers of these overloads get no paging details.
			client.List<Match>("matches", page, null, null, (matches, meta, error) => callback(matches, error));
		}

		public void JoinMatch(string matchId, Action<MatchMakingRequest, Error> callback)
		{
			// This POST carries no body, and unlike CreateMatchMakingRequest it does not change
			// latestRequestId.
			client.Item("POST", "matches/" + matchId + "/match_making_requests", null, callback);
		}

		public void GetGameContext(string matchId, Action<GameContext, Error> callback)
		{
			client.Item("GET", "matches/" + matchId + "/game_context", null, callback);
		}

		// Null values are left out of the request.
		public void UpdateGameContext(string matchId, string json, string nextPlayerId, uint? updatedCount, Action<GameContext, Error> callback)
		{
			client.Item("PUT", "matches/" + matchId + "/game_context", new { json, next_player_id = nextPlayerId, updated_count = updatedCount }, callback);
		}

		public void DisposeMatch(string matchId, Action<Match, Error> callback)
		{
			// Dispose and ForceComplete send the same PATCH to the match and differ only in the
			// status, "expired" versus "completed".
			client.Item("PATCH", "matches/" + matchId, new { status = "expired" }, callback);
		}

		public void ForceCompleteMatch(string matchId, Action<Match, Error> callback)
		{
			client.Item("PATCH", "matches/" + matchId, new { status = "completed" }, callback);
		}
	}
}
