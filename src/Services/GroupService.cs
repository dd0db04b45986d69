/*
 * Manages chat groups, their members and messages through the shared client. The create overloads
 * all lead into one private CreateGroup, the send variants lead into SendMessage, and flag changes
 * are PATCHes with a one-field body. Two lists keep their last good answer in TextCache: groups
 * that have messages, and a group's messages. The FromCache methods can then answer without a
 * request. Each list and its FromCache partner must use the same cache key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Cyvanix.AppSteroid.Models;

namespace Cyvanix.AppSteroid.Services
{
	public class GroupService
	{
		public static readonly uint DefaultPageNumber = 1;

		private static readonly string GroupMessageGroupListCacheKey = "GroupMessageGroupList";
		/// <summary>
		/// The key is this prefix plus the group id, so group 7 uses "GroupMessageList_7".
		/// </summary>
		private static readonly string GroupMessageListCacheKey = "GroupMessageList_";

		private FASClient client;

		public GroupService(FASClient client)
		{
			this.client = client;
		}

		public void CreateGroup(Action<Group, Error> callback)
		{
			CreateGroup(null, null, callback);
		}

		public void CreateGroup(string name, Action<Group, Error> callback)
		{
			CreateGroup(name, null, callback);
		}

		public void CreateGroup(string[] userIds, Action<Group, Error> callback)
		{
			CreateGroup(null, userIds, callback);
		}

		public void CreateGroup(string name, string[] userIds, Action<Group, Error> callback)
		{
			CreateGroup(name, userIds, false, callback);
		}

		/// <summary>
		/// A pair is a group created with one other user id and pair set to true.
		/// </summary>
		public void CreatePair(string userId, Action<Group, Error> callback)
		{
			CreateGroup(null, new[] { userId }, true, callback);
		}

		// The caller always joins the group's members, so user_ids goes even when empty.
		private void CreateGroup(string name, string[] userIds, bool pair, Action<Group, Error> callback)
		{
			// A null name is dropped from the JSON by the shared settings, while pair always goes.
			client.Item("POST", "groups", new { name, user_ids = userIds ?? new string[0], pair }, callback);
		}

		public void GetGroupList(uint page, Action<IList<Group>, ListMeta, Error> callback)
		{
			client.List("groups", page, null, null, callback);
		}

		public void GetGroupMessageGroupList(uint page, string query, Action<IList<Group>, ListMeta, Error> callback)
		{
			// has_messages always goes as true, and an empty query is left out, so page 1 asks for
			// groups?page=1&has_messages=true.
			client.List("groups", page, null, GroupMessageGroupListCacheKey, callback, "has_messages", "true", "query", query);
		}

		public void GetGroupMessageGroupListFromCache(Action<IList<Group>, ListMeta, Error> callback)
		{
			// Answers with the last saved list, which may be older than the server's. It gives an
			// Error when nothing has been saved yet.
			client.FromCache(GroupMessageGroupListCacheKey, callback);
		}

		public void GetGroup(string groupId, Action<Group, Error> callback)
		{
			client.Item("GET", "groups/" + groupId, null, callback);
		}

		public void EditGroup(string groupId, string name, Action<Group, Error> callback)
		{
			// A null name is dropped, so the PATCH body is then just {}.
			client.Item("PATCH", "groups/" + groupId, new { name }, callback);
		}

		public void DeleteGroup(string groupId, Action<Error> callback)
		{
			// The DELETE travels as POST with the override header and an empty JSON body.
			client.Send("DELETE", "groups/" + groupId, null, callback);
		}

		public void Subscribe(string groupId, Action<Group, Error> callback)
		{
			// Subscribe and Unsubscribe differ only in the flag they send, and each returns the
			// updated group.
			client.Item("PATCH", "groups/" + groupId, new { subscribed = true }, callback);
		}

		public void Unsubscribe(string groupId, Action<Group, Error> callback)
		{
			client.Item("PATCH", "groups/" + groupId, new { subscribed = false }, callback);
		}

		public void HideGroup(string groupId, Action<Group, Error> callback)
		{
			client.Item("PATCH", "groups/" + groupId, new { hidden = true }, callback);
		}

		public void ShowGroup(string groupId, Action<Group, Error> callback)
		{
			client.Item("PATCH", "groups/" + groupId, new { hidden = false }, callback);
		}

		public void GetGroupMemberList(string groupId, uint page, Action<IList<Member>, ListMeta, Error> callback)
		{
			client.List("groups/" + groupId + "/members", page, null, null, callback);
		}

		public void AddMember(string groupId, string userId, Action<Member, Error> callback)
		{
			client.Item("POST", "groups/" + groupId + "/members", new { user_id = userId }, callback);
		}

		public void DeleteMember(string groupId, string userId, Action<Error> callback)
		{
			client.Send("DELETE", "groups/" + groupId + "/members/" + userId, null, callback);
		}

		public void SendGroupMessage(string groupId, string text, Action<GroupMessage, Error> callback)
		{
			SendMessage(groupId, new { text }, callback);
		}

		public void SendGroupMessage(string groupId, Texture2D clipImage, Action<GroupMessage, Error> callback)
		{
			// The image goes as a multipart form with one PNG part named "image", and the form's
			// own Content-Type replaces the JSON one.
			var form = new WWWForm();
			form.AddBinaryData("image", clipImage.EncodeToPNG(), "image.png", "image/png");
			SendMessage(groupId, form, callback);
		}

		public void SendGroupMessageInGames(string groupId, string text, Action<GroupMessage, Error> callback)
		{
			SendMessage(groupId, new { text, in_games = true }, callback);
		}

		public void SendGroupMessageVideo(string groupId, string videoId, Action<GroupMessage, Error> callback)
		{
			SendMessage(groupId, new { video_id = videoId }, callback);
		}

		public void SendGroupMessageSticker(string groupId, string stickerId, Action<GroupMessage, Error> callback)
		{
			SendMessage(groupId, new { sticker_id = stickerId }, callback);
		}

		private void SendMessage(string groupId, object body, Action<GroupMessage, Error> callback)
		{
			client.Item("POST", "groups/" + groupId + "/messages", body, callback);
		}

		public void GetGroupMessageList(string groupId, uint page, Action<IList<GroupMessage>, ListMeta, Error> callback)
		{
			// Each group's pages overwrite the same per-group cache entry, so the cache holds only
			// the latest page fetched.
			client.List("groups/" + groupId + "/messages", page, null, GroupMessageListCacheKey + groupId, callback);
		}

		public void GetGroupMessageListFromCache(string groupId, Action<IList<GroupMessage>, ListMeta, Error> callback)
		{
			client.FromCache(GroupMessageListCacheKey + groupId, callback);
		}

		public void DeleteMessges(string groupId, Action<Error> callback)
		{
			// Sends DELETE to the group's whole messages collection, not to a single message.
			client.Send("DELETE", "groups/" + groupId + "/messages", null, callback);
		}

		public void MarkAsReadGroupMessage(string groupId, string groupMessageId, Action<Error> callback)
		{
			// The answer text is discarded, and only success or the Error reaches the caller.
			client.Send("PATCH", "groups/" + groupId + "/messages/" + groupMessageId, new { read = true }, callback);
		}
	}
}
