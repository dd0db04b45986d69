using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Cyvanix.AppSteroid.Models;
using Cyvanix.AppSteroid.Services;

namespace Cyvanix.AppSteroid
{
	/// <summary>
	/// グループチャットに関連するメソッドのうち、
	/// 使用頻度が高いメソッドを集めたクラスです。
	/// </summary>
	public class FASGroup
	{
		/// <summary>
		/// サーバにグループを作成するリクエストを送ります。
		/// コールバックでは作成されたグループのオブジェクトが返されます。
		/// </summary>
		/// <param name="callback">コールバック</param>
		public static void CreateGroup (System.Action<Group, Cyvanix.AppSteroid.Models.Error> callback)
		{
			// Every method here reads FAS.Instance.Client at call time, so the SDK instance and
			// its client must be set up before any of these are called.
			FAS.Instance.Client.GroupService.CreateGroup (callback);
		}
		
		/// <summary>
		/// サーバにグループを作成するリクエストを送ります。
		/// コールバックでは作成されたグループのオブジェクトが返されます。
		/// </summary>
		/// <param name="name">グループ名</param>
		/// <param name="callback">コールバック</param>
		public static void CreateGroup (string name, System.Action<Group, Cyvanix.AppSteroid.Models.Error> callback)
		{
			FAS.Instance.Client.GroupService.CreateGroup (name, callback);
		}
		
		/// <summary>
		/// サーバにグループを作成するリクエストを送ります。
		/// コールバックでは作成されたグループのオブジェクトが返されます。
		/// </summary>
		/// <param name="userIds">ユーザーIDのリスト</param>
		/// <param name="callback">コールバック</param>
		public static void CreateGroup (string[] userIds, System.Action<Group, Cyvanix.AppSteroid.Models.Error> callback)
		{
			FAS.Instance.Client.GroupService.CreateGroup (userIds, callback);
		}
		
		/// <summary>
		/// サーバにグループを作成するリクエストを送ります。
		/// コールバックでは作成されたグループのオブジェクトが返されます。
		/// </summary>
		/// <param name="name">グループ名</param>
		/// <param name="userIds">ユーザーIDのリスト</param>
		/// <param name="callback">コールバック</param>
		public static void CreateGroup (string name, string[] userIds, System.Action<Group, Cyvanix.AppSteroid.Models.Error> callback)
		{
			FAS.Instance.Client.GroupService.CreateGroup (name, userIds, callback);	
		}
		
		/// <summary>
		/// サーバからグループのリストを取得します。
		/// コールバックではユーザーが所属及びサブスクライブしているグループが返されます。
		/// </summary>
		/// <param name="callback">コールバック</param>
		public static void GetGroupList (System.Action<IList<Group>, Cyvanix.AppSteroid.Models.Error> callback)
		{
			// This overload asks for the default page and drops the ListMeta in the adapter below,
			// so the caller cannot tell whether more pages exist; use the ListMeta overloads for
			// paging.
			FAS.Instance.Client.GroupService.GetGroupList (
				GroupService.DefaultPageNumber,
				delegate (
				IList<Group> groups, 
				ListMeta meta, 
				Cyvanix.AppSteroid.Models.Error error) {
				// The groups and error are passed through unchanged, so the caller must check the
				// error itself; nothing here turns a failure into an empty list.
				callback (groups, error);	
			});
		}
		
		/// <summary>
		/// サーバからグループのリストを取得します。
		/// コールバックではユーザーが所属及びサブスクライブしているグループが返されます。
		/// ListMetaには取得できたグループの件数や、
		/// 次のページから取得可能かどうかが返却されます。
		/// </summary>
		/// <param name="callback">コールバック</param>
		public static void GetGroupList 
			(System.Action<IList<Group>, 
				ListMeta, 
				Cyvanix.AppSteroid.Models.Error> callback)
		{
			// Without a page argument, the request always uses GroupService.DefaultPageNumber, as
			// every overload in this class does.
			FAS.Instance.Client.GroupService.GetGroupList (
				GroupService.DefaultPageNumber, 
				callback);
		}
		
		/// <summary>
		/// サーバからグループのリストを取得します。
		/// コールバックではユーザーが所属及びサブスクライブしているグループが返されます。
		/// pageでページを指定します。
		/// </summary>
		/// <param name="page">ページ番号</param>
		/// <param name="callback">コールバック</param>
		public static void GetGroupList 
			(uint page, 
				System.Action<IList<Group>, 
				Cyvanix.AppSteroid.Models.Error> callback)
		{
			// The explicit page is forwarded as given; the uint type rules out negative pages, and
			// any range check is left to the service.
			FAS.Instance.Client.GroupService.GetGroupList (
				page,
				delegate (
				IList<Group> groups, 
				ListMeta meta, 
				Cyvanix.AppSteroid.Models.Error error) {
				callback (groups, error);	
			});
		}
		
		/// <summary>
		/// サーバからグループのリストを取得します。
		/// コールバックではユーザーが所属及びサブスクライブしているグループが返されます。
		/// ListMetaには取得できたグループの件数や、
		/// 次のページから取得可能かどうかが返却されます。
		/// pageでページを指定します。
		/// </summary>
		/// <param name="page">ページ番号</param>
		/// <param name="callback">コールバック</param>
		public static void GetGroupList 
			(uint page, 
				System.Action<IList<Group>, 
				ListMeta, 
				Cyvanix.AppSteroid.Models.Error> callback)
		{
			FAS.Instance.Client.GroupService.GetGroupList (
				page,
				callback);
		}
		
		/// <summary>
		/// サーバからメッセージのある グループのリストを取得します。
		/// コールバックではユーザーが所属及びサブスクライブしており、グループメッセージがあるグループが返されます。
		/// </summary>
		/// <param name="callback">コールバック</param>
		public static void GetGroupMessageGroupList(
			System.Action<
				IList<Group>, 
			Cyvanix.AppSteroid.Models.Error> callback
		)
		{
			// The query is always passed as an empty string in the overloads without a query
			// parameter, so only the page-and-query overload can narrow the list.
			FAS.Instance.Client.GroupService.GetGroupMessageGroupList (
				GroupService.DefaultPageNumber,
				string.Empty,
				delegate (
				IList<Group> groups, 
				ListMeta meta, 
				Cyvanix.AppSteroid.Models.Error error) {
				callback (groups, error);	
			});
		}

		/// <summary>
		/// サーバからメッセージのある グループのリストを取得します。
		/// コールバックではユーザーが所属及びサブスクライブしており、グループメッセージがあるグループが返されます。
		/// pageでページを指定します。
		/// </summary>
		/// <param name="page">ページ番号</param>
		/// <param name="callback">コールバック</param>
		public static void GetGroupMessageGroupList(
			uint page,
			System.Action<
				IList<Group>, 
			Cyvanix.AppSteroid.Models.Error> callback
		)
		{
			FAS.Instance.Client.GroupService.GetGroupMessageGroupList (
				page,
				string.Empty,
				delegate (
				IList<Group> groups, 
				ListMeta meta, 
				Cyvanix.AppSteroid.Models.Error error) {
				callback (groups, error);	
			});
		}
		
		/// <summary>
		/// サーバからメッセージのある グループのリストを取得します。
		/// コールバックではユーザーが所属及びサブスクライブしており、グループメッセージがあるグループが返されます。
		/// ListMetaには取得できたグループの件数や、
		/// 次のページから取得可能かどうかが返却されます。
		/// </summary>
		/// <param name="callback">コールバック</param>
		public static void GetGroupMessageGroupList (
			System.Action<IList<Group>, 
				ListMeta, 
				Cyvanix.AppSteroid.Models.Error> callback
		)
		{
			// This matches the overload above, except that ListMeta reaches the caller for paging.
			FAS.Instance.Client.GroupService.GetGroupMessageGroupList (
				GroupService.DefaultPageNumber,
				string.Empty,
				callback);
		}
		
		/// <summary>
		/// サーバからメッセージのある グループのリストを取得します。
		/// コールバックではユーザーが所属及びサブスクライブしており、グループメッセージがあるグループが返されます。
		/// ListMetaには取得できたグループの件数や、
		/// 次のページから取得可能かどうかが返却されます。
		/// pageでページを指定します。
		/// </summary>
		/// <param name="page">ページ番号</param>
		/// <param name="callback">コールバック</param>
		public static void GetGroupMessageGroupList (
			uint page,
			System.Action<IList<Group>, 
				ListMeta, 
				Cyvanix.AppSteroid.Models.Error> callback
		)
		{
			FAS.Instance.Client.GroupService.GetGroupMessageGroupList (
				page,
				string.Empty,
				callback);
		}
		
		/// <summary>
		/// サーバからメッセージのある グループのリストを取得します。
		/// コールバックではユーザーが所属及びサブスクライブしており、グループメッセージがあるグループが返されます。
		/// ListMetaには取得できたグループの件数や、
		/// 次のページから取得可能かどうかが返却されます。
		/// pageでページを指定します。
		/// queryはグループリスト取得の問い合わせ条件としてサーバに渡されます。
		/// </summary>
		/// <param name="page">ページ番号</param>
		/// <param name="query">問い合わせ条件</param>
		/// <param name="callback">コールバック</param>
		public static void GetGroupMessageGroupList (
			uint page,
			string query,
			System.Action<IList<Group>, 
				ListMeta, 
				Cyvanix.AppSteroid.Models.Error> callback
		)
		{
			// This is the only overload where the caller's query reaches the server; the other
			// message-group list overloads hard-code an empty one.
			FAS.Instance.Client.GroupService.GetGroupMessageGroupList (
				page,
				query,
				callback);
		}

		/// <summary>
		/// キャッシュからメッセージのある グループのリストを取得します。
		/// コールバックではユーザーが所属及びサブスクライブしており、グループメッセージがあるグループが返されます。
		/// ListMetaには取得できたグループの件数や、
		/// 次のページから取得可能かどうかが返却されます。
		/// </summary>
		/// <param name="callback">コールバック</param>
		public static void GetGroupMessageGroupListFromCache (
			System.Action<IList<Group>, 
				ListMeta, 
				Cyvanix.AppSteroid.Models.Error> callback
		)
		{
			// The cache variant takes neither a page nor a query, so it returns whatever the
			// service has cached, in the same callback shape as the server version.
			FAS.Instance.Client.GroupService.GetGroupMessageGroupListFromCache (callback);
		}

		/// <summary>
		/// サーバからグループを取得します。
		/// コールバックでは特定のグループが返されます。
		/// </summary>
		/// <param name="groupId">グループId</param>
		/// <param name="callback">コールバック</param>
		public static void GetGroup(
			string groupId,
				System.Action<Group, Cyvanix.AppSteroid.Models.Error> callback)
		{
			FAS.Instance.Client.GroupService.GetGroup(groupId, callback);
		}

		/// <summary>
		/// サーバにグループの編集リクエストを送ります。
		/// コールバックでは編集されたグループのオブジェクトが返されます。
		/// </summary>
		/// <param name="groupId">グループId</param>
		/// <param name="name">グループの新名称</param>
		/// <param name="callback">コールバック</param>
		public static void EditGroup(
				string groupId, string name, 
				System.Action<Group, Cyvanix.AppSteroid.Models.Error> callback)
		{
			FAS.Instance.Client.GroupService.EditGroup(groupId, name, callback);
		}

		/// <summary>
		/// サーバにグループの削除リクエストを送ります。
		/// </summary>
		/// <param name="groupId">グループId</param>
		/// <param name="callback">コールバック</param>
		public static void DeleteGroup(
			string groupId, 
				System.Action<Cyvanix.AppSteroid.Models.Error> callback)
		{
			// Only an error is reported back, so a null error is the only sign that the deletion
			// succeeded.
			FAS.Instance.Client.GroupService.DeleteGroup(groupId, callback);	
		}

		/// <summary>
		/// サーバにグループのサブスクライブリクエストを送ります。
		/// コールバックではグループのオブジェクトが返されます。
		/// </summary>
		/// <param name="groupId">グループId</param>
		/// <param name="callback">コールバック</param>
		public static void Subscribe(string groupId, 
			System.Action<Group , Cyvanix.AppSteroid.Models.Error>
			callback)
		{
			FAS.Instance.Client.GroupService.Subscribe (groupId, callback);
		}

		/// <summary>
		/// サーバにグループのサブスクライブ解除のリクエストを送ります。
		/// コールバックではグループのオブジェクトが返されます。
		/// </summary>
		/// <param name="groupId">グループId</param>
		/// <param name="callback">コールバック</param>
		public static void Unsubscribe(string groupId, 
			System.Action<Group, Cyvanix.AppSteroid.Models.Error>
			callback)
		{
			FAS.Instance.Client.GroupService.Unsubscribe (groupId, callback);	
		}

		/// <summary>
		/// サーバからグループ参加メンバーを取得します。
		/// コールバックではグループ参加中のメンバーが返されます。
		/// </summary>
		/// <param name="groupId">グループId</param>
		/// <param name="callback">コールバック</param>
		public static void GetGroupMemberList(
			string groupId, 
			System.Action<IList<Member>, Error> callback)
		{
			// Like the group list, this adapter fetches only the default page and discards the
			// ListMeta, so a group with more members than one page returns a partial list with no
			// sign that it is partial.
			FAS.Instance.Client.GroupService.GetGroupMemberList (
				groupId, 
				GroupService.DefaultPageNumber,
				delegate (
				IList<Member> members, 
				ListMeta meta, 
				Cyvanix.AppSteroid.Models.Error error) {
				callback (members, error);	
			});
		}

		/// <summary>
		/// サーバからグループ参加メンバーを取得します。
		/// コールバックではグループ参加中のメンバーが返されます。
		/// ListMetaには取得できたユーザーの件数や、
		/// 次のページから取得可能かどうかが返却されます。
		/// </summary>
		/// <param name="groupId">グループId</param>
		/// <param name="callback">コールバック</param>
		public static void GetGroupMemberList
			(string groupId, 
				System.Action<IList<Member>, ListMeta, Cyvanix.AppSteroid.Models.Error> 
				callback)
		{
			FAS.Instance.Client.GroupService.GetGroupMemberList (
				groupId,
				GroupService.DefaultPageNumber,
				callback	
			);
		}

		/// <summary>
		/// サーバからグループ参加メンバーを取得します。
		/// コールバックではグループ参加中のメンバーが返されます。
		/// </summary>
		/// <param name="groupId">グループId</param>
		/// <param name="page">ページ番号</param>
		/// <param name="callback">コールバック</param>
		public static void GetGroupMemberList
			(string groupId, 
				uint page, 
				System.Action<IList<Member>, 
				Cyvanix.AppSteroid.Models.Error> callback)
		{
			// This uses the requested page but still drops ListMeta; the caller has to stop paging
			// on its own, for example when a page comes back empty.
			FAS.Instance.Client.GroupService.GetGroupMemberList (
				groupId, 
				page,
				delegate (
				IList<Member> members, 
				ListMeta meta, 
				Cyvanix.AppSteroid.Models.Error error) {
				callback (members, error);	
			});
		}
		
		/// <summary>
		/// サーバからグループ参加メンバーを取得します。
		/// コールバックではグループ参加中のメンバーが返されます。
		/// ListMetaには取得できたユーザーの件数や、
		/// 次のページから取得可能かどうかが返却されます。
		/// </summary>
		/// <param name="groupId">グループId</param>
		/// <param name="page">ページ番号</param>
		/// <param name="callback">コールバック</param>
		public static void GetGroupMemberList 
			(string groupId, 
				uint page, 
				System.Action<IList<Member>, ListMeta, Cyvanix.AppSteroid.Models.Error> callback)
		{
			FAS.Instance.Client.GroupService.GetGroupMemberList (
				groupId, 
				page, 
				callback			
			);
		}

		/// <summary>
		/// グループにメンバーを追加するリクエストを送ります。
		/// objectにはグループに参加されたユーザーのオブジェクトが返されます。
		/// </summary>
		/// <param name="groupId">グループId</param>
		/// <param name="userId">ユーザーId</param>
		/// <param name="callback">コールバック</param>
		public static void AddMember(string groupId, 
			string userId, 
			System.Action<Member, Cyvanix.AppSteroid.Models.Error> 
			callback)
		{
			// The callback returns the added Member, not the whole group.
			FAS.Instance.Client.GroupService.AddMember(groupId, userId, callback);
		}

		/// <summary>
		/// グループからメンバーを削除するリクエストを送ります。
		/// </summary>
		/// <param name="groupId">グループId</param>
		/// <param name="userId">ユーザーId</param>
		/// <param name="callback">コールバック</param>
		public static void DeleteMember(string groupId, 
			string userId, 
			System.Action<Cyvanix.AppSteroid.Models.Error> callback)
		{
			FAS.Instance.Client.GroupService.DeleteMember(groupId, userId, callback);
		}

		/// <summary>
		/// グループPAIRを作成します
		/// </summary>
		/// <param name="userId">指定ユーザーID</param>
		/// <param name="callback">コールバック</param>
		public static void CreatePair(string userId, 
			System.Action<Group, Cyvanix.AppSteroid.Models.Error> 
			callback)
		{
			// A pair is created from a single user ID, and the callback returns the resulting
			// Group, so it can be used with the other group calls here.
			FAS.Instance.Client.GroupService.CreatePair(userId, callback);
		}
		
		/// <summary>
		/// グループメッセージを送信するリクエストを送ります。
		/// resultには作成されたメッセージオブジェクトかエラーオブジェクトが返されます。
		/// </summary>
		/// <param name="groupId">グループID</param>
		/// <param name="text">メッセージ本文</param>
		/// <param name="callback">コールバック</param>
		public static void SendGroupMessage(string groupId, 
			string text, 
			System.Action<GroupMessage, Cyvanix.AppSteroid.Models.Error> 
			callback)
		{
			// Plain text goes through SendGroupMessage, whereas SendGroupMessageInGames below
			// calls a separate service method; the two are not interchangeable.
			FAS.Instance.Client.GroupService.SendGroupMessage(
				groupId, 
				text,
				 callback); 
		}

		/// <summary>
		/// グループメッセージを送信するリクエストを送ります。
		/// clipImageが送信する画像になります。
		/// resultには作成されたメッセージオブジェクトかエラーオブジェクトが返されます。
		/// </summary>
		/// <param name="groupId">グループID</param>
		/// <param name="clipImage">clipImage</param>
		/// <param name="callback">コールバック</param> 
		public static void SendGroupMessage(
			string		 groupId,
			Texture2D	 clipImage, 
			System.Action<GroupMessage, Cyvanix.AppSteroid.Models.Error> 
				callback
		)
		{
			// The Texture2D is handed straight to the service, which does whatever encoding and
			// upload the image needs.
			FAS.Instance.Client.GroupService.SendGroupMessage(
				groupId, 
				clipImage, 
				callback);
		}

		/// <summary>
		/// グループメッセージ（動画）を送信するリクエストを送ります。
		/// videoは送信する動画情報になります。
		/// resultには作成されたメッセージオブジェクトかエラーオブジェクトが返されます。
		/// </summary>
		/// <param name="groupId">グループID</param>
		/// <param name="video">動画オブジェクト</param>
		/// <param name="callback">コールバック</param>
		public static void SendGroupMessage(
			string groupId,
			Video video, 
			System.Action<GroupMessage, Cyvanix.AppSteroid.Models.Error> callback)
		{
			// Only the ID of the video is forwarded, so the Video must already exist on the
			// server; a null video throws here before any request is sent.
			FAS.Instance.Client.GroupService.SendGroupMessageVideo(
				groupId, 
				video.Id, 
				callback
			);
		}

		/// <summary>
		/// グループメッセージ（動画）を送信するリクエストを送ります。
		/// 本メソッドはファイルパスから動画を送信するメソッドになります。
		/// 本メソッドは送信最終結果の他、動画のアップロードの進捗を取得するためのコールバックをもちます。
		/// </summary>
		/// <param name="groupId">グループID</param>
		/// <param name="videoFilePath">動画ファイルパス</param>
		/// <param name="videoThumbnail">動画サムネイル画像</param>
		/// <param name="callback">コールバック</param>
		/// <param name="uploadProgressCallback">アップロード進捗状況のコールバック</param>
		public static void SendGroupMessage(
			string groupId,
			string videoFilePath,
			Texture2D videoThumbnail, 
			System.Action<GroupMessage, Cyvanix.AppSteroid.Models.Error> callback,
			System.Action<float> uploadProgressCallback)
		{
			// The upload is passed an empty string for its third argument; this overload gives the
			// caller no way to set it.
			FAS.Instance.Client.VideoService.UploadVideo(
				videoFilePath,
				videoThumbnail, string.Empty,
				delegate (Video video, Cyvanix.AppSteroid.Models.Error videoUploadError) {
					// When the upload fails, the caller gets a null message with the upload error,
					// and no send request is made, so the caller's callback still runs exactly
					// once on either path.
					if (videoUploadError != null) {
						callback (null, videoUploadError);
					} else {
						// Sending happens only after the upload has reported a video, so the
						// message always refers to an ID the server has already accepted; the
						// progress callback covers the upload alone, not this send.
						FAS.Instance.Client.GroupService.SendGroupMessageVideo(groupId, video.Id, callback);
					}				
				}, uploadProgressCallback
			);
		}

		/// <summary>
		/// グループメッセージ（動画）を送信するリクエストを送ります。
		/// </summary>
		/// <param name="groupId">グループID</param>
		/// <param name="videoId">動画ID</param>
		/// <param name="callback">コールバック</param>
		public static void SendGroupMessageVideo(
			string groupId,
			string videoId, 
			System.Action<GroupMessage, Cyvanix.AppSteroid.Models.Error> callback)
		{
			// This has the same effect as the Video overload, for callers who only hold the ID.
			FAS.Instance.Client.GroupService.SendGroupMessageVideo(
				groupId, 
				videoId, 
				callback
			);
		}

		/// <summary>
		/// グループメッセージ（スタンプ）を送信するリクエストを送ります。
		/// </summary>
		/// <param name="groupId">グループID</param>
		/// <param name="stickerId">スタンプID</param>
		/// <param name="callback">コールバック</param>
		public static void SendGroupMessageSticker(
			string groupId,
			string stickerId, 
			System.Action<GroupMessage, Cyvanix.AppSteroid.Models.Error> callback)
		{
			FAS.Instance.Client.GroupService.SendGroupMessageSticker(
				groupId, 
				stickerId, 
				callback
			);
		}
		
		/// <summary>
		/// グループメッセージのリストを取得します。
		/// resultsには対象グループに対するメッセージオブジェクトの配列が返されます。
		/// </summary>
		/// <param name="groupId">グループID</param>
		/// <param name="callback">コールバック</param>
		public static void GetGroupMessageList(
			string groupId, 
			System.Action<IList<GroupMessage>, 
				Cyvanix.AppSteroid.Models.Error> callback)
		{
			// This fetches only the default page of messages and hides the paging metadata.
			FAS.Instance.Client.GroupService.GetGroupMessageList (
				groupId,
				GroupService.DefaultPageNumber, 
				delegate (
				IList<GroupMessage> groupMessages, 
				ListMeta meta, 
				Cyvanix.AppSteroid.Models.Error error) {
				callback (groupMessages, error);	
			});
		}

		/// <summary>
		/// キャッシュからグループメッセージのリストを取得します。
		/// resultsには対象グループに対するメッセージオブジェクトの配列が返されます。
		/// </summary>
		/// <param name="groupId">グループId</param>
		/// <param name="callback">コールバック</param>
		public static void GetGroupMessageListFromCache (
			string groupId,
			System.Action<IList<GroupMessage>, 
				ListMeta, 
				Cyvanix.AppSteroid.Models.Error> callback)
		{
			// The cached message list is keyed only by group ID, with no page, unlike the server
			// overloads.
			FAS.Instance.Client.GroupService.GetGroupMessageListFromCache (
				groupId,
				callback
				);
		}
	
		/// <summary>
		/// グループメッセージのリストを取得します。
		/// resultsには対象グループに対するメッセージオブジェクトの配列が返されます。
		/// metaにはページング情報が返却されます。
		/// </summary>
		/// <param name="groupId">グループId</param>
		/// <param name="callback">コールバック</param>
		public static void GetGroupMessageList(
			string groupId, 
			System.Action<IList<GroupMessage>, 
				ListMeta, 
				Cyvanix.AppSteroid.Models.Error> callback)
		{
			FAS.Instance.Client.GroupService.GetGroupMessageList(
				groupId, 
				GroupService.DefaultPageNumber, 
				callback			
			);
		}

		/// <summary>
		/// グループメッセージのリストを取得します。
		/// resultsにはグループに対するメッセージオブジェクトの配列が返されます。
		/// </summary>
		/// <param name="groupId">グループId</param>
		/// <param name="page">ページ番号</param>
		/// <param name="callback">コールバック</param>
		public static void GetGroupMessageList
			(string groupId, 
				uint page, 
				System.Action<IList<GroupMessage>, 
				Cyvanix.AppSteroid.Models.Error> callback)
		{
			FAS.Instance.Client.GroupService.GetGroupMessageList (
				groupId, 
				page, 
				delegate (
				IList<GroupMessage> groupMessages, 
				ListMeta meta, 
				Cyvanix.AppSteroid.Models.Error error) {
				callback (groupMessages, error);	
			});
		}

		/// <summary>
		/// グループメッセージのリストを取得します。
		/// resultsにはグループに対するメッセージオブジェクトの配列が返されます。
		/// metaにはページング情報が返却されます。
		/// </summary>
		/// <param name="groupId">グループID</param>
		/// <param name="page">ページ番号</param>
		/// <param name="callback">コールバック</param>
		public static void GetGroupMessageList(
			string groupId, 
			uint page, 
			System.Action<IList<GroupMessage>, 
				ListMeta, 
				Cyvanix.AppSteroid.Models.Error> callback)
		{
			FAS.Instance.Client.GroupService.GetGroupMessageList(
				groupId, 
				page, 
				callback
			);
		}
		
		/// <summary>
		/// ゲーム内でグループメッセージを送信するリクエストを送ります。
		/// resultには作成されたメッセージオブジェクトかエラーオブジェクトが返されます。
		/// </summary>
		/// <param name="groupId">グループID</param>
		/// <param name="text">メッセージ本文</param>
		/// <param name="callback">コールバック</param>
		public static void SendGroupMessageInGames(string groupId, 
				string text, 
				System.Action<GroupMessage, Cyvanix.AppSteroid.Models.Error> callback)
		{
			// This uses the in-game send path of the service, which is a different call from
			// SendGroupMessage with text.
			FAS.Instance.Client.GroupService.SendGroupMessageInGames(groupId, text, callback);
		}

		/// <summary>
		/// 送信後メッセージを破棄します。
		/// </summary>
		/// <param name="groupId">グループID</param>
		/// <param name="callback">コールバック</param>
		public static void DeleteMessages(string groupId, System.Action<Cyvanix.AppSteroid.Models.Error> callback)
		{
			// The service method is called by its name as it stands; this facade exposes it as
			// DeleteMessages.
			FAS.Instance.Client.GroupService.DeleteMessges(groupId, callback);
		}

		/// <summary>
		/// メッセージを既読ステータスにします。
		/// </summary>
		/// <param name="groupId">グループID</param>
		/// <param name="groupMessageId">グループメッセージID</param>
		/// <param name="callback">コールバック</param>
		public static void MarkAsReadGroupMessage(string groupId, string groupMessageId, System.Action<Cyvanix.AppSteroid.Models.Error> callback)
		{
			// Both the group ID and the message ID are passed, so the message is identified within
			// its group.
			FAS.Instance.Client.GroupService.MarkAsReadGroupMessage(groupId, groupMessageId, callback);
		}

		/// <summary>
		/// グループを非表示にするリクエストを送ります。
		/// resultには更新されたグループ情報が返されます。
		/// </summary>
		/// <param name="groupId">グループID</param>
		/// <param name="callback">コールバック</param>
		public static void HideGroup(string groupId, System.Action<Group, Cyvanix.AppSteroid.Models.Error> callback)
		{
			// Hiding returns the updated group, so the caller can refresh its state from the
			// result rather than assume the change took effect.
			FAS.Instance.Client.GroupService.HideGroup(groupId, callback);
		}

		/// <summary>
		/// グループを表示にするリクエストを送ります。
		/// resultには更新されたグループ情報が返されます。
		/// </summary>
		/// <param name="groupId">グループID</param>
		/// <param name="callback">コールバック</param>
		public static void ShowGroup(string groupId, System.Action<Group, Cyvanix.AppSteroid.Models.Error> callback)
		{
			// This is the counterpart of HideGroup and also returns the updated group.
			FAS.Instance.Client.GroupService.ShowGroup(groupId, callback);
		}
	}
}
