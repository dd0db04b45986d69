using System;
using System.Collections;
using System.Collections.Generic;
using Cyvanix.AppSteroid.Models;

namespace Cyvanix.AppSteroid
{
	/// <summary>
	/// Static facade over the match-making service of the shared client. Every call forwards to
	/// FAS.Instance.Client, so the client must be set up before any of these run.
	/// </summary>
	public class FASMatchMaking
	{
		/// <summary>
		/// Player-count defaults exposed to callers. The forwarding overloads below pass null
		/// rather than these values.
		/// </summary>
		public static readonly uint DefaultMinNumberOfPlayers = 2;
		public static readonly uint DefaultMaxNumberOfPlayers = 2;

		public enum IncomingMatchMakingInvitationBehavior
		{
			Ask,
			AutoAccept,
			DoNothing
		}

		/// <summary>
		/// Target of Real time match making
		/// </summary>
		public enum Recipient
		{
			/// <summary>
		    /// Everyone (default)
		    /// </summary>
			Everyone,
			/// <summary>
		    /// Friends only
		    /// </summary>
			FriendOnly
		}

		/// <summary>
		/// Defaults to Ask, the first enum member, until a setter call changes it.
		/// </summary>
		private static IncomingMatchMakingInvitationBehavior incomingMatchMakingInvitationBehavior;

		public static IncomingMatchMakingInvitationBehavior GetIncomingMatchMakingInvitationBehavior()
		{
			return incomingMatchMakingInvitationBehavior;
		}

		public static void SetIncomingMatchMakingInvitationBehavior(IncomingMatchMakingInvitationBehavior incomingMatchMakingInvitationBehavior)
		{
			FASMatchMaking.incomingMatchMakingInvitationBehavior = incomingMatchMakingInvitationBehavior;
		}

		/// <summary>
		/// Shared static slots with no locking. Anything that writes them decides what later
		/// readers see.
		/// </summary>
		public static Cyvanix.AppSteroid.Models.Match currentMatch;
		public static Cyvanix.AppSteroid.Models.GameContext latestGameContext;

		/// <summary>
		/// Stays null until the game sets it; callers must handle a null scene name.
		/// </summary>
		private static string returnSceneNameAfterAcceptedMatchMaking = null;
		public static void SetReturnSceneNameAfterIncomingMatchMakingAccepted(string sceneName)
		{
			returnSceneNameAfterAcceptedMatchMaking = sceneName;
		}

		public static string GetReturnSceneNameAfterIncomingMatchMakingAccepted()
		{
			return returnSceneNameAfterAcceptedMatchMaking;
		}

		/// <summary>
		/// Uses the service's own overload, so the defaults come from the service and not from this
		/// class.
		/// </summary>
		public static void CreateMatchMakingRequest(Action<MatchMakingRequest, Error> callback)
		{
			// Use default values for parameters
			FAS.Instance.Client.MatchMakingService.CreateMatchMakingRequest(callback);
		}

		/// <summary>
		/// Only the minimum is set. Maximum, invitees, message and segment go as null, and the
		/// target is Everyone.
		/// </summary>
		public static void CreateMatchMakingRequest(uint? minNumberOfPlaysers, Action<MatchMakingRequest, Error> callback)
		{
			// Use nulls for rest parameters
			FAS.Instance.Client.MatchMakingService.CreateMatchMakingRequest(minNumberOfPlaysers, null, null, null, null, Recipient.Everyone, callback);
		}

		/// <summary>
		/// A string array picks this overload over the invitationMessage one, so a null literal
		/// argument is ambiguous and needs a cast.
		/// </summary>
		public static void CreateMatchMakingRequest(string[] inviteUsers, Action<MatchMakingRequest, Error> callback)
		{
			FAS.Instance.Client.MatchMakingService.CreateMatchMakingRequest(inviteUsers, callback);
		}

		/// <summary>
		/// Passes a null segment to the two-string service overload.
		/// </summary>
		public static void CreateMatchMakingRequest(string invitationMessage, Action<MatchMakingRequest, Error> callback)
		{
			FAS.Instance.Client.MatchMakingService.CreateMatchMakingRequest(invitationMessage, null, callback);
		}

		public static void CreateMatchMakingRequest(string invitationMessage, string segment, Action<MatchMakingRequest, Error> callback)
		{
			FAS.Instance.Client.MatchMakingService.CreateMatchMakingRequest(invitationMessage, segment, callback);
		}

		/// <summary>
		/// Segment is null, so this behaves the same as the four-argument overload with segment
		/// omitted.
		/// </summary>
		public static void CreateMatchMakingRequest(string[] inviteUsers, string invitationMessage, Action<MatchMakingRequest, Error> callback)
		{
			FAS.Instance.Client.MatchMakingService.CreateMatchMakingRequest(inviteUsers, invitationMessage, null, callback);
		}

		public static void CreateMatchMakingRequest(string[] inviteUsers, string invitationMessage, string segment, Action<MatchMakingRequest, Error> callback)
		{
			FAS.Instance.Client.MatchMakingService.CreateMatchMakingRequest(inviteUsers, invitationMessage, segment, callback);
		}

		/// <summary>
		/// The maximum goes as null while the minimum is kept, so the service decides the upper
		/// bound.
		/// </summary>
		public static void CreateMatchMakingRequest(uint? minNumberOfPlaysers, string[] inviteUsers, string invitationMessage, string segment, Action<MatchMakingRequest, Error> callback)
		{
			FAS.Instance.Client.MatchMakingService.CreateMatchMakingRequest(minNumberOfPlaysers, null, inviteUsers, invitationMessage, segment, Recipient.Everyone, callback);
		}

		/// <summary>
		/// The target is fixed to Everyone. Use the overload with Recipient to ask for FriendOnly.
		/// </summary>
		public static void CreateMatchMakingRequest(uint? minNumberOfPlaysers, uint? maxNumberOfPlaysers, string[] inviteUsers, string invitationMessage, string segment, Action<MatchMakingRequest, Error> callback)
		{
			FAS.Instance.Client.MatchMakingService.CreateMatchMakingRequest(minNumberOfPlaysers, maxNumberOfPlaysers, inviteUsers, invitationMessage, segment, Recipient.Everyone, callback);
		}

		/// <summary>
		/// The only overload that lets the caller choose the Recipient. The "recipent" spelling is
		/// the parameter name callers use.
		/// </summary>
		public static void CreateMatchMakingRequest(uint? minNumberOfPlaysers, uint? maxNumberOfPlaysers, string[] inviteUsers, string invitationMessage, string segment, Recipient recipent ,Action<MatchMakingRequest, Error> callback)
		{
			FAS.Instance.Client.MatchMakingService.CreateMatchMakingRequest(minNumberOfPlaysers, maxNumberOfPlaysers, inviteUsers, invitationMessage, segment, recipent, callback);
		}

		/// <summary>
		/// Cancels a match request. Request id is returned from <see cref="CreateMatchMakingRequest"/>
		/// </summary>
		public static void CancelMatchMakingRequest(string requestId, Action<Error> callback)
		{
			FAS.Instance.Client.MatchMakingService.CancelMatchMakingRequest(requestId, callback);
		}

		/// <summary>
		/// Gets a match request status.
		/// </summary>
		public static void GetMatchMakingRequest(Action<MatchMakingRequest, Error> callback)
		{
			FAS.Instance.Client.MatchMakingService.GetMatchMakingRequest(callback);
		}

		/// <summary>
		/// Accepts the invitation.
		/// </summary>
		public static void AcceptMatchMakingInvitation(string requestId, Action<MatchMakingRequest, Error> callback)
		{
			FAS.Instance.Client.MatchMakingService.AcceptMatchMakingInvitation(requestId, callback);
		}

		/// <summary>
		/// Declines an invitation
		/// </summary>
		public static void DeclineMatchMakingInvitation(string requestId, Action<Error> callback)
		{
			FAS.Instance.Client.MatchMakingService.DeclineMatchMakingInvitation(requestId, callback);
		}

		/// <summary>
		/// Cancels an invitation
		/// </summary>
		public static void CancelMatchMakingInvitation(string requestId, Action<Error> callback)
		{
			FAS.Instance.Client.MatchMakingService.CancelMatchMakingInvitation(requestId, callback);
		}

		/// <summary>
		/// Gets match information
		/// </summary>
		public static void GetMatch(string matchId, Action<Match, Error> callback)
		{
			FAS.Instance.Client.MatchMakingService.GetMatch(matchId, callback);
		}

		/// <summary>
		/// Gets match information list
		/// </summary>
		public static void GetMatchList(Action<IList<Match>, Error> callback)
		{
			FAS.Instance.Client.MatchMakingService.GetMatchList(callback);
		}

		/// <summary>
		/// Gets match information list
		/// </summary>
		public static void GetMatchList(uint page, Action<IList<Match>, Error> callback)
		{
			FAS.Instance.Client.MatchMakingService.GetMatchList(page, callback);
		}

		/// <summary>
		/// Joins the match.
		/// </summary>
		public static void JoinMatch(string matchId, Action<MatchMakingRequest, Error> callback)
		{
			FAS.Instance.Client.MatchMakingService.JoinMatch(matchId, callback);
		}

		/// <summary>
		/// Gets the game context.
		/// </summary>
		public static void GetGameContext(string matchId, Action<GameContext, Error> callback)
		{
			FAS.Instance.Client.MatchMakingService.GetGameContext(matchId, callback);
		}

		/// <summary>
		/// Updates the game context with the updated count, without a next player ID.
		/// </summary>
		public static void UpdateGameContext(string matchId, string json, uint updatedCount, Action<GameContext, Error> callback)
		{
			// A non-nullable count makes this overload win over the string one when a number is
			// passed; nextPlayerId goes as null.
			FAS.Instance.Client.MatchMakingService.UpdateGameContext(matchId, json, null, updatedCount, callback);
		}

		/// <summary>
		/// Updates the game context with the next player ID, without an updated count.
		/// </summary>
		public static void UpdateGameContext(string matchId, string json, string nextPlayerId, Action<GameContext, Error> callback)
		{
			// The updated count goes as null here, so only the turn owner changes.
			FAS.Instance.Client.MatchMakingService.UpdateGameContext(matchId, json, nextPlayerId, null, callback);
		}

		/// <summary>
		/// Updates the game context.
		/// </summary>
		public static void UpdateGameContext(string matchId, string json, Action<GameContext, Error> callback)
		{
			// Both nextPlayerId and updatedCount go as null; only the json payload is sent.
			FAS.Instance.Client.MatchMakingService.UpdateGameContext(matchId, json, null, null, callback);
		}

		/// <summary>
		/// Updates the game context.
		/// </summary>
		public static void UpdateGameContext(string matchId, string json, string nextPlayerId, uint? updatedCount, Action<GameContext, Error> callback)
		{
			// Full form. Either optional value may be null, and the service then leaves it out.
			FAS.Instance.Client.MatchMakingService.UpdateGameContext(matchId, json, nextPlayerId, updatedCount, callback);
		}

		/// <summary>
		/// Disposes the match.
		/// Match status is changed to EXPIRED, and soft-deleted.
		/// </summary>
		public static void DisposeMatch(string matchId, Action<Match, Error> callback)
		{
			FAS.Instance.Client.MatchMakingService.DisposeMatch(matchId, callback);
		}

		/// <summary>
		/// Force completes the match.
		/// Match status is changed to COMPLETED.
		/// ST : turn by turn only.
		/// RT : anytime
		/// </summary>
		public static void ForceCompleteMatch(string matchId, Action<Match, Error> callback)
		{
			FAS.Instance.Client.MatchMakingService.ForceCompleteMatch(matchId, callback);
		}

		/// <summary>
		/// Sets the time out seconds for continuous GameContext fetch
		/// </summary>
		/// <param name="timeoutSeconds">Timeout seconds.</param>
		public static void SetMatchMakingTimeOutSeconds(float timeoutSeconds)
		{
			// Stored on the static service, so the timeout holds for every match-making call in
			// the process.
			Cyvanix.AppSteroid.Services.MatchMakingService.SetTimeoutSeconds(timeoutSeconds);
		}

		public static float GetMatchMakingTimeOutSeconds()
		{
			return Cyvanix.AppSteroid.Services.MatchMakingService.GetTimeoutSeconds();
		}

	}
}
