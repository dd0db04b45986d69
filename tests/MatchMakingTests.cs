/*
 * Runs matchmaking calls through Host.Call and checks what the server echoes back. Every
 * CreateMatchMakingRequest overload is tried. Invitation calls then change the status of the
 * user's current request, and cancelling that request leaves nothing to fetch. The second test
 * reads, joins, completes, lists and disposes the matches "seed-match" and "test-match". It also
 * updates a game context step by step, where a field not passed keeps its earlier value.
 */
using System;
using Cyvanix.AppSteroid;
using Cyvanix.AppSteroid.Models;
using Xunit;

namespace Tests
{
	public class MatchMakingTests
	{
		private static readonly string[] Users = { "official" };

		/// <summary>
		/// Runs one create call and requires no error. Min, max, message, segment and recipient
		/// must come back as given, with an omitted value as null. The request is returned.
		/// </summary>
		private static MatchMakingRequest Created(Action<Action<MatchMakingRequest, Error>> create, uint? min, uint? max, string[] users, string message, string segment, FASMatchMaking.Recipient recipient = FASMatchMaking.Recipient.Everyone)
		{
			var (request, error) = Host.Call(create);
			Assert.Null(error);
			Assert.Equal((min, max, message, segment, recipient), (request.MinNumberOfPlayers, request.MaxNumberOfPlayers, request.InvitationMessage, request.Segment, request.Recipient));
			Assert.Equal(users, request.InviteUsers);
			return request;
		}

		private static string Status(string requestId)
		{
			// GetMatchMakingRequest takes only a callback and answers the user's current request,
			// so the id check shows which request that is.
			var (request, error) = Host.Call<MatchMakingRequest>(FASMatchMaking.GetMatchMakingRequest);
			Assert.Equal(requestId, request.Id);
			return request.Status;
		}

		[Fact]
		public void RequestsAndInvitations()
		{
			// With no arguments the request gets 2 as both min and max. A single number sets only
			// the min, so 3 gives min 3 and max null.
			Created(callback => FASMatchMaking.CreateMatchMakingRequest(callback), 2, 2, null, null, null);
			Created(callback => FASMatchMaking.CreateMatchMakingRequest((uint?)3, callback), 3, null, null, null, null);
			Created(callback => FASMatchMaking.CreateMatchMakingRequest(Users, callback), null, null, Users, null, null);
			Created(callback => FASMatchMaking.CreateMatchMakingRequest("Bake off?", callback), null, null, null, "Bake off?", null);
			Created(callback => FASMatchMaking.CreateMatchMakingRequest("Bake off?", "pros", callback), null, null, null, "Bake off?", "pros");
			Created(callback => FASMatchMaking.CreateMatchMakingRequest(Users, "Bake off?", callback), null, null, Users, "Bake off?", null);
			Created(callback => FASMatchMaking.CreateMatchMakingRequest(Users, "Bake off?", "pros", callback), null, null, Users, "Bake off?", "pros");
			Created(callback => FASMatchMaking.CreateMatchMakingRequest(3, Users, "Bake off?", "pros", callback), 3, null, Users, "Bake off?", "pros");
			Created(callback => FASMatchMaking.CreateMatchMakingRequest(3, 4, Users, "Bake off?", "pros", callback), 3, 4, Users, "Bake off?", "pros");
			var last = Created(callback => FASMatchMaking.CreateMatchMakingRequest(3, 4, Users, "Bake off?", "pros", FASMatchMaking.Recipient.FriendOnly, callback), 3, 4, Users, "Bake off?", "pros", FASMatchMaking.Recipient.FriendOnly);
			// A new request has no status yet.
			Assert.Null(Status(last.Id));

			// Accept answers the request with status "accepted". Decline and cancel answer only an
			// error, so Status reads each result back.
			Assert.Equal("accepted", Host.Call<MatchMakingRequest>(callback => FASMatchMaking.AcceptMatchMakingInvitation(last.Id, callback)).Item1.Status);
			Assert.Null(Host.Call(callback => FASMatchMaking.DeclineMatchMakingInvitation(last.Id, callback)));
			Assert.Equal("declined", Status(last.Id));
			Assert.Null(Host.Call(callback => FASMatchMaking.CancelMatchMakingInvitation(last.Id, callback)));
			Assert.Equal("canceled", Status(last.Id));

			Assert.Null(Host.Call(callback => FASMatchMaking.CancelMatchMakingRequest(last.Id, callback)));
			// Once the request is cancelled, fetching the current request answers 404.
			Assert.Equal(404, Host.Call<MatchMakingRequest>(FASMatchMaking.GetMatchMakingRequest).Item2.Code);
		}

		[Fact]
		public void MatchesAndGameContext()
		{
			Assert.Equal("matching", Host.Call<Match>(callback => FASMatchMaking.GetMatch("seed-match", callback)).Item1.Status);
			Assert.Equal("seed-match", Host.Call<MatchMakingRequest>(callback => FASMatchMaking.JoinMatch("seed-match", callback)).Item1.MatchId);
			Assert.Equal("completed", Host.Call<Match>(callback => FASMatchMaking.ForceCompleteMatch("test-match", callback)).Item1.Status);
			Assert.Equal("completed", Host.Call<Match>(callback => FASMatchMaking.GetMatch("test-match", callback)).Item1.Status);
			// The list with no argument contains "test-match", and with 1 passed it contains
			// "seed-match".
			Assert.Contains(Host.Call<System.Collections.Generic.IList<Match>>(FASMatchMaking.GetMatchList).Item1, match => match.Id == "test-match");
			Assert.Contains(Host.Call<System.Collections.Generic.IList<Match>>(callback => FASMatchMaking.GetMatchList(1, callback)).Item1, match => match.Id == "seed-match");
			Assert.Equal("expired", Host.Call<Match>(callback => FASMatchMaking.DisposeMatch("seed-match", callback)).Item1.Status);

			var seeded = Host.Call<GameContext>(callback => FASMatchMaking.GetGameContext("seed-match", callback)).Item1;
			// The seeded context starts at turn 1, with official as next player and count 1.
			Assert.Equal(("{\"turn\":1}", "official", (uint?)1), (seeded.Json, seeded.NextPlayerId, seeded.UpdatedCount));
			Func<GameContext, (string, string, uint?)> fields = context => (context.Json, context.NextPlayerId, context.UpdatedCount);
			Assert.Equal(("{\"turn\":2}", "official", (uint?)2), fields(Host.Call<GameContext>(callback => FASMatchMaking.UpdateGameContext("seed-match", "{\"turn\":2}", 2, callback)).Item1));
			// Passing only a next player id changes it and leaves the count at 2. Passing only
			// JSON, on the next line, keeps both.
			Assert.Equal(("{\"turn\":3}", FAS.CurrentUser.Id, (uint?)2), fields(Host.Call<GameContext>(callback => FASMatchMaking.UpdateGameContext("seed-match", "{\"turn\":3}", FAS.CurrentUser.Id, callback)).Item1));
			Assert.Equal(("{\"turn\":4}", FAS.CurrentUser.Id, (uint?)2), fields(Host.Call<GameContext>(callback => FASMatchMaking.UpdateGameContext("seed-match", "{\"turn\":4}", callback)).Item1));
			// With all four values given, the stored context takes each of them.
			Host.Call<GameContext>(callback => FASMatchMaking.UpdateGameContext("seed-match", "{\"turn\":5}", "official", 5, callback));
			Assert.Equal(("{\"turn\":5}", "official", (uint?)5), fields(Host.Call<GameContext>(callback => FASMatchMaking.GetGameContext("seed-match", callback)).Item1));
			Host.Call<GameContext>(callback => FASMatchMaking.UpdateGameContext("test-match", "{}", callback));
			// For "test-match", writing only JSON leaves next player and count null.
			Assert.Equal(("{}", null, null), fields(Host.Call<GameContext>(callback => FASMatchMaking.GetGameContext("test-match", callback)).Item1));
		}

		[Fact]
		public void AnUnknownMatchAnswersAnError()
		{
			// An unknown match answers a null item together with a 404 error.
			var (match, error) = Host.Call<Match>(callback => FASMatchMaking.GetMatch("no-such-match", callback));
			Assert.Null(match);
			Assert.Equal(404, error.Code);
		}
	}
}
