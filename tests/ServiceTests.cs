/*
 * Checks reads and writes of the apps, advertisement, sticker, play stats and custom message
 * services against the seeded server. Each call goes through Host.Call or Host.List, which also
 * gives the list meta. Paging is checked with page and size numbers, and writes are read back,
 * some through the raw client. Warning 618, use of an obsolete member, is turned off for the file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyvanix.AppSteroid;
using Cyvanix.AppSteroid.Models;
using Newtonsoft.Json.Linq;
using Xunit;

#pragma warning disable 618

namespace Tests
{
	public class ServiceTests
	{
		[Fact]
		public void Apps()
		{
			Assert.Equal("Puzzle Garden", Host.Call<App>(callback => FASApps.GetApp("puzzle-garden", callback)).Item1.Name);
			// Page 1 with size 2 holds 2 of the 3 threads and points to page 2; page 2 holds the
			// last thread and has no next page.
			var (threads, meta, error) = Host.List<Thread>(callback => FASApps.GetThreadList(1, 2, "puzzle-garden", callback));
			Assert.Null(error);
			Assert.Equal((2, (uint?)2, 3u), (threads.Count, meta.NextPage, meta.TotalCount));
			var (lastPage, lastMeta, _) = Host.List<Thread>(callback => FASApps.GetThreadList(2, 2, "puzzle-garden", callback));
			Assert.Equal(("pg-thread-3", (uint?)null), (lastPage.Single().Id, lastMeta.NextPage));
			// With no size, the whole list of 3 comes in one page.
			Assert.Equal(3, Host.List<Thread>(callback => FASApps.GetThreadList(1, null, "puzzle-garden", callback)).Item1.Count);
			Assert.Equal("pg-video-2", Host.List<Video>(callback => FASApps.GetVideoList("puzzle-garden", 1, null, "speedrun", callback)).Item1.Single().Id);
			Assert.Equal("pg-event-1", Host.List<GameEvent>(callback => FASApps.GetEventList(1, null, "puzzle-garden", callback)).Item1.Single().Id);
		}

		[Fact]
		public void Advertisement()
		{
			// Each GenerateSession call makes a new id, so the two new ids and the start-up id are
			// three distinct values.
			var sessions = new[] { Host.Call<string>(FASAdvertisement.GenerateSession), Host.Call<string>(callback => FASAdvertisement.GenerateSession(true, callback)) };
			Assert.Equal(3, sessions.Select(session => session.Item1).Append(FAS.AdSessionId).Distinct().Count());

			var apps = Host.Call<IList<Creative>>(callback => FASAdvertisement.GetCreatives(Creative.CreativeType.App, callback)).Item1;
			Assert.Equal(3, apps.Count);
			Assert.All(apps, creative => Assert.Equal(Creative.CreativeType.App, creative.Type));
			// Of the 3 app creatives, a limit of 2 returns 2.
			Assert.Equal(2, Host.Call<IList<Creative>>(callback => FASAdvertisement.GetCreatives(Creative.CreativeType.App, 2, callback)).Item1.Count);

			// Single requires exactly one video creative, whose id is used for every event below.
			var id = Host.Call<IList<Creative>>(callback => FASAdvertisement.GetCreatives(Creative.CreativeType.Video, callback)).Item1.Single().Id;
			Assert.Null(Host.Call(callback => FASAdvertisement.SendListed(id, callback)));
			Assert.Null(Host.Call(callback => FASAdvertisement.SendVideoPlayback(id, callback)));
			Assert.Null(Host.Call(callback => FASAdvertisement.SendAppDetailShown(id, callback)));
			Assert.Null(Host.Call(callback => FASAdvertisement.SendConverted(id, callback)));
			// The events are read through the client's List with a raw path, so they come back as
			// JObject, in the order they were sent.
			var events = Host.List<JObject>(callback => FAS.Instance.Client.List("creatives/" + id + "/events", null, null, null, callback)).Item1;
			Assert.Equal(new[] { "listed", "video_playback", "app_detail_shown", "converted" }, events.Select(e => (string)e["type"]));
			Assert.All(events, e => Assert.Equal(id, (string)e["creative_id"]));

			Assert.Equal(2, Host.List<App>(callback => FASAdvertisement.GetAppList(2, callback)).Item1.Count);
			Assert.Equal("thread-1", Host.List<Thread>(callback => FASAdvertisement.GetThreadList(1, callback)).Item1.Single().Id);
			Assert.Contains(Host.List<Video>(callback => FASAdvertisement.GetVideoList(10, callback)).Item1, video => video.Id == "video-2");
			Assert.Equal(2, Host.List<GameEvent>(callback => FASAdvertisement.GetEventList(10, callback)).Item1.Count);
		}

		[Fact]
		public void Stickers()
		{
			// Sticker sets list by id, a set lists its stickers, and a sticker names its set.
			Assert.Equal(new[] { "animals", "food" }, Host.List<StickerSet>(callback => FASSticker.GetStickerSetList(1, callback)).Item1.Select(set => set.Id));
			Assert.Equal(new[] { "cat", "dog" }, Host.Call<StickerSet>(callback => FASSticker.GetStickerSet("animals", callback)).Item1.Stickers.Select(sticker => sticker.Id));
			Assert.Equal("food", Host.Call<Sticker>(callback => FASSticker.GetSticker("cake", callback)).Item1.StickerSetId);
		}

		[Fact]
		public void PlayStats()
		{
			// SendStats records a launch count of 7 and a time of 600 for the current user, and
			// both stat calls below read these back.
			Assert.Null(Host.Call<User>(callback => FASUser.SendStats(7, 600, callback)).Item2);
			var stats = Host.List<Stat>(callback => FASPlayStats.GetStatList(new[] { "official", FAS.CurrentUser.Id }, callback)).Item1;
			Assert.Equal(2, stats.Count);
			var mine = stats.Single(stat => stat.Id == FAS.CurrentUser.Id);
			Assert.Equal((7u, 600u), (mine.LaunchCount, mine.LaunchTime));
			var account = Host.List<Stat>(FASPlayStats.GetAccountStat).Item1.Single();
			Assert.Equal((FAS.CurrentUser.Id, 7u, 600u), (account.Id, account.LaunchCount, account.LaunchTime));
		}

		[Fact]
		public void CustomMessages()
		{
			// A message sent with only channel and action has null text fields and both push flags
			// true.
			var plain = Host.Call<CustomMessage>(callback => FASCustomMessage.SendCustomMessage("news", "open", callback)).Item1;
			Assert.Equal(("news", "open", null, null, null, null, true, true), (plain.ChannelName, plain.Action, plain.ChannelParams, plain.Parameters, plain.Subject, plain.Sound, plain.ApnsEnabled, plain.GcmEnabled));
			var full = Host.Call<CustomMessage>(callback => FASCustomMessage.SendCustomMessage("news", "bake", "{\"oven\":1}", "{\"temp\":200}", "Hot", "ding", false, true, callback)).Item1;
			Assert.Equal(("news", "bake", "{\"oven\":1}", "{\"temp\":200}", "Hot", "ding", false, true), (full.ChannelName, full.Action, full.ChannelParams, full.Parameters, full.Subject, full.Sound, full.ApnsEnabled, full.GcmEnabled));

			var ids = new[] { plain.Id, full.Id };
			// Assert.Subset takes the larger set first, so both new ids must be in the full list.
			Assert.Subset(new HashSet<string>(Host.List<CustomMessage>(FASCustomMessage.GetCustomMessageList).Item1.Select(message => message.Id)), new HashSet<string>(ids));
			// The time argument filters by sending time: an hour back keeps both messages, and a
			// minute ahead drops them.
			Assert.Subset(new HashSet<string>(Host.List<CustomMessage>(callback => FASCustomMessage.GetCustomMessageList(1, DateTime.UtcNow.AddHours(-1), callback)).Item1.Select(message => message.Id)), new HashSet<string>(ids));
			Assert.DoesNotContain(Host.List<CustomMessage>(callback => FASCustomMessage.GetCustomMessageList(1, DateTime.UtcNow.AddMinutes(1), callback)).Item1, message => ids.Contains(message.Id));
		}

		[Fact]
		public void UnknownIdsAnswerErrors()
		{
			// Unknown app and sticker ids answer 404 in the error, with no exception.
			Assert.Equal(404, Host.Call<App>(callback => FASApps.GetApp("no-such-app", callback)).Item2.Code);
			Assert.Equal(404, Host.Call<Sticker>(callback => FASSticker.GetSticker("no-such-sticker", callback)).Item2.Code);
		}
	}
}
