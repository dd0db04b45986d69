/*
 * Checks the plug-in's group API against the server. It covers creating, listing, editing and
 * toggling groups; pair groups and members; then messages, uploads and the local caches. Each call
 * goes through Host.Call, which gives a value and an error, or Host.List, which also gives the
 * page meta. Later steps in a test build on earlier ones: ids, member counts and message counts
 * all come from what that test itself created. Server errors surface as an error object carrying a
 * status code rather than as exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cyvanix.AppSteroid;
using Cyvanix.AppSteroid.Models;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class GroupTests
	{
		/// <summary>
		/// Builds a one-pixel texture from the embedded image bytes, used for the image and
		/// thumbnail uploads.
		/// </summary>
		public static Texture2D Png()
		{
			var texture = new Texture2D(1, 1);
			texture.LoadImage(Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg=="));
			return texture;
		}

		[Fact]
		public void GroupsPairsAndMembers()
		{
			// One call per CreateGroup overload: name only, members only, both, and neither, which
			// leaves Name null.
			var (named, error) = Host.Call<Group>(callback => FASGroup.CreateGroup("Bakers", callback));
			Assert.Null(error);
			Assert.Equal("Bakers", named.Name);
			Assert.Equal(new[] { "official" }, Host.Call<Group>(callback => FASGroup.CreateGroup(new[] { "official" }, callback)).Item1.UserIds);
			var both = Host.Call<Group>(callback => FASGroup.CreateGroup("Both", new[] { "official" }, callback)).Item1;
			Assert.Equal("Both", both.Name);
			Assert.Equal(new[] { "official" }, both.UserIds);
			var neither = Host.Call<Group>(callback => FASGroup.CreateGroup(callback)).Item1;
			Assert.Null(neither.Name);

			Assert.Contains(Host.Call<IList<Group>>(callback => FASGroup.GetGroupList(callback)).Item1, group => group.Id == named.Id);
			var (groups, meta, listError) = Host.List<Group>(callback => FASGroup.GetGroupList(callback));
			Assert.Null(listError);
			// Page 1 holds every group, so the meta's total equals the item count. Page 2 is
			// empty, yet its meta still reports page 2.
			Assert.Equal(1u, meta.CurrentPage);
			Assert.Equal(groups.Count, (int)meta.TotalCount);
			Assert.Empty(Host.Call<IList<Group>>(callback => FASGroup.GetGroupList(2, callback)).Item1);
			Assert.Equal(2u, Host.List<Group>(callback => FASGroup.GetGroupList(2, callback)).Item2.CurrentPage);

			Assert.Equal("Master Bakers", Host.Call<Group>(callback => FASGroup.EditGroup(named.Id, "Master Bakers", callback)).Item1.Name);
			Assert.Equal("Master Bakers", Host.Call<Group>(callback => FASGroup.GetGroup(named.Id, callback)).Item1.Name);
			// Subscribe/Unsubscribe and Hide/Show each answer with the updated group, so one call
			// checks each state change.
			Assert.True(Host.Call<Group>(callback => FASGroup.Subscribe(named.Id, callback)).Item1.Subscribed);
			Assert.False(Host.Call<Group>(callback => FASGroup.Unsubscribe(named.Id, callback)).Item1.Subscribed);
			Assert.True(Host.Call<Group>(callback => FASGroup.HideGroup(named.Id, callback)).Item1.Hidden);
			Assert.False(Host.Call<Group>(callback => FASGroup.ShowGroup(named.Id, callback)).Item1.Hidden);

			var pair = Host.Call<Group>(callback => FASGroup.CreatePair("official", callback)).Item1;
			Assert.True(pair.Pair);
			var members = Host.Call<IList<Member>>(callback => FASGroup.GetGroupMemberList(pair.Id, callback)).Item1;
			// A pair holds the other user and the current user. Both sides are sorted because
			// member order is not part of the check.
			Assert.Equal(new[] { "official", FAS.CurrentUser.Id }.OrderBy(id => id), members.Select(member => member.UserId).OrderBy(id => id));
			Assert.Equal("baker-2", Host.Call<Member>(callback => FASGroup.AddMember(pair.Id, "baker-2", callback)).Item1.UserId);
			// Three members after adding baker-2, checked through both the list form and the paged
			// form.
			Assert.Equal(3, Host.List<Member>(callback => FASGroup.GetGroupMemberList(pair.Id, callback)).Item1.Count);
			Assert.Equal(3, Host.Call<IList<Member>>(callback => FASGroup.GetGroupMemberList(pair.Id, 1, callback)).Item1.Count);
			Assert.Null(Host.Call(callback => FASGroup.DeleteMember(pair.Id, "baker-2", callback)));
			Assert.DoesNotContain(Host.List<Member>(callback => FASGroup.GetGroupMemberList(pair.Id, 1, callback)).Item1, member => member.UserId == "baker-2");

			// After deletion, looking the group up must answer with an error.
			Assert.Null(Host.Call(callback => FASGroup.DeleteGroup(neither.Id, callback)));
			Assert.NotNull(Host.Call<Group>(callback => FASGroup.GetGroup(neither.Id, callback)).Item2);
		}

		[Fact]
		public void MessagesUploadsAndCaches()
		{
			var group = Host.Call<Group>(callback => FASGroup.CreateGroup("Kitchen chat", callback)).Item1;
			var quiet = Host.Call<Group>(callback => FASGroup.CreateGroup("Kitchen quiet", callback)).Item1;
			// Before any list has been fetched, the cache has nothing for this group, so an error
			// is expected.
			Assert.NotNull(Host.List<GroupMessage>(callback => FASGroup.GetGroupMessageListFromCache(group.Id, callback)).Item3);

			// Six sends follow, one per kind: text, in-game, sticker, image, video object and
			// video id. The upload below makes seven.
			var text = Host.Call<GroupMessage>(callback => FASGroup.SendGroupMessage(group.Id, "Fresh bread!", callback)).Item1;
			Assert.Equal("Fresh bread!", text.Text);
			Assert.Equal(group.Id, text.GroupId);
			Assert.True(Host.Call<GroupMessage>(callback => FASGroup.SendGroupMessageInGames(group.Id, "gg", callback)).Item1.InGames);
			Assert.Equal("cat", Host.Call<GroupMessage>(callback => FASGroup.SendGroupMessageSticker(group.Id, "cat", callback)).Item1.StickerId);
			Assert.Contains("/files/", Host.Call<GroupMessage>(callback => FASGroup.SendGroupMessage(group.Id, Png(), callback)).Item1.ImageUrl);
			Assert.Equal("video-1", Host.Call<GroupMessage>(callback => FASGroup.SendGroupMessage(group.Id, new Video { Id = "video-1" }, callback)).Item1.VideoId);
			Assert.Equal("video-2", Host.Call<GroupMessage>(callback => FASGroup.SendGroupMessageVideo(group.Id, "video-2", callback)).Item1.VideoId);

			var file = Path.Combine(Application.temporaryCachePath, "clip.mp4");
			// 300000 zero bytes are written as the clip to upload. progress collects every
			// upload-progress report, and the last one must be 1.
			File.WriteAllBytes(file, new byte[300000]);
			var progress = new List<float>();
			var (uploaded, error) = Host.Call<GroupMessage>(callback => FASGroup.SendGroupMessage(group.Id, file, Png(), callback, progress.Add));
			Assert.Null(error);
			Assert.Equal(1f, progress.Last());
#pragma warning disable 618
			var videos = Host.List<Video>(callback => FASAdvertisement.GetVideoList(100, callback)).Item1;
#pragma warning restore 618
			// The uploaded message's video must exist with both a video URL and a thumbnail URL.
			Assert.Contains(videos, v => v.Id == uploaded.VideoId && v.VideoUrl != null && v.ThumbnailUrl != null);
			var answers = 0;
			// A missing file must answer exactly once with an error, and before SendGroupMessage
			// returns, since nothing waits here.
			FASGroup.SendGroupMessage(group.Id, file + ".missing", Png(), (message, e) => { answers++; Assert.NotNull(e); }, p => { });
			Assert.Equal(1, answers);

			var messages = Host.Call<IList<GroupMessage>>(callback => FASGroup.GetGroupMessageList(group.Id, callback)).Item1;
			// The six sends plus the upload. The list is ordered oldest first, so the upload is
			// last.
			Assert.Equal(7, messages.Count);
			Assert.Equal(uploaded.VideoId, messages.Last().VideoId);
			Assert.Equal(7u, Host.List<GroupMessage>(callback => FASGroup.GetGroupMessageList(group.Id, callback)).Item2.TotalCount);
			Assert.Equal(7, Host.Call<IList<GroupMessage>>(callback => FASGroup.GetGroupMessageList(group.Id, 1, callback)).Item1.Count);
			Assert.Equal(7, Host.List<GroupMessage>(callback => FASGroup.GetGroupMessageList(group.Id, 1, callback)).Item1.Count);
			IList<GroupMessage> cached = null;
			// The fetches above fill the cache, and the cache read is expected to call back before
			// returning, so cached is set on the next line.
			FASGroup.GetGroupMessageListFromCache(group.Id, (list, meta, e) => cached = list);
			Assert.Equal(messages.Select(message => message.Id), cached.Select(message => message.Id));

			// Filtered by the name "Kitchen" and limited to groups with messages. The quiet group
			// has none, so it is left out even though its name matches.
			var withMessages = Host.List<Group>(callback => FASGroup.GetGroupMessageGroupList(1, "Kitchen", callback)).Item1;
			Assert.Contains(withMessages, g => g.Id == group.Id && g.LatestMessage.Id == uploaded.Id);
			Assert.DoesNotContain(withMessages, g => g.Id == quiet.Id);
			Assert.Empty(Host.List<Group>(callback => FASGroup.GetGroupMessageGroupList(1, "no such name", callback)).Item1);
			Assert.Contains(Host.Call<IList<Group>>(callback => FASGroup.GetGroupMessageGroupList(callback)).Item1, g => g.Id == group.Id);
			Assert.Contains(Host.Call<IList<Group>>(callback => FASGroup.GetGroupMessageGroupList(1, callback)).Item1, g => g.Id == group.Id);
			Assert.Contains(Host.List<Group>(callback => FASGroup.GetGroupMessageGroupList(callback)).Item1, g => g.Id == group.Id);
			var all = Host.List<Group>(callback => FASGroup.GetGroupMessageGroupList(1, callback)).Item1;
			IList<Group> cachedGroups = null;
			// Compared with the page-1 fetch just before it, which is what the cache is expected
			// to hold.
			FASGroup.GetGroupMessageGroupListFromCache((list, meta, e) => cachedGroups = list);
			Assert.Equal(all.Select(g => g.Id), cachedGroups.Select(g => g.Id));

			Assert.Null(Host.Call(callback => FASGroup.MarkAsReadGroupMessage(group.Id, text.Id, callback)));
			// First() is the oldest message, the text message marked read just above.
			Assert.True(Host.Call<IList<GroupMessage>>(callback => FASGroup.GetGroupMessageList(group.Id, callback)).Item1.First().Read);
			// Clears the group's messages, so the next fetch must be empty.
			Assert.Null(Host.Call(callback => FASGroup.DeleteMessages(group.Id, callback)));
			Assert.Empty(Host.Call<IList<GroupMessage>>(callback => FASGroup.GetGroupMessageList(group.Id, callback)).Item1);
		}

		[Fact]
		public void AnUnknownGroupAnswersAnError()
		{
			var (group, error) = Host.Call<Group>(callback => FASGroup.GetGroup("no-such-group", callback));
			Assert.Null(group);
			// The error carries the HTTP status code of the failed lookup.
			Assert.Equal(404, error.Code);
		}
	}
}
