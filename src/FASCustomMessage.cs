using System;
using System.Collections.Generic;
using Cyvanix.AppSteroid.Models;

namespace Cyvanix.AppSteroid
{
	/// <summary>
	/// Static pass-through to the custom message service; every call requires FAS.Instance to
	/// exist.
	/// </summary>
	public class FASCustomMessage
	{
		/// <summary>
		/// デフォルトのページ番号
		/// </summary>
		public static readonly uint DefaultPageNumber = 1;

		/// <summary>
		/// カスタムメッセージを送信する
		/// </summary>
		/// <param name="channelName">チャンネル名</param>
		/// <param name="action">アクション名</param>
		/// <param name="callback">カスタムメッセージを送信後の処理</param>
		public static void SendCustomMessage(string channelName, string action, Action<CustomMessage, Error> callback)
		{
		    // The short form sends no channel parameters, parameters, subject or sound, and turns
		    // on both the APNs and GCM pushes.
		    FAS.Instance.Client.CustomMessageService.SendCustomMessage(channelName, action, null, null, null, null, true, true, callback);
		}

		/// <summary>
		/// カスタムメッセージを送信する
		/// </summary>
		/// <param name="channelName">チャンネル名</param>
		/// <param name="action">アクション名</param>
		/// <param name="channelParams">チャンネルパラメータ</param>
		/// <param name="parameters">パラメータ</param>
		/// <param name="subject">件名</param>
		/// <param name="sound">サウンド</param>
		/// <param name="apnsEnabled">APNsのプッシュ通知を有効化するか</param>
		/// <param name="gcmEnabled">GCMのプッシュ通知を有効化するか</param>
		/// <param name="callback">カスタムメッセージを送信後の処理</param>
		public static void SendCustomMessage(string channelName, string action, string channelParams, string parameters, string subject, string sound, bool apnsEnabled, bool gcmEnabled, Action<CustomMessage, Error> callback)
		{
		    FAS.Instance.Client.CustomMessageService.SendCustomMessage(channelName, action, channelParams, parameters, subject, sound, apnsEnabled, gcmEnabled, callback);
		}

        /// <summary>
        /// 受信済みカスタムメッセージ一覧を取得する
        /// </summary>
        /// <param name="callback">カスタムメッセージ一覧取得後の処理</param>
        public static void GetCustomMessageList(Action<IList<CustomMessage>, ListMeta, Error> callback)
		{
			// DateTime.MinValue as the start time places no lower bound on the date, and page 1 is
			// requested.
			FAS.Instance.Client.CustomMessageService.GetCustomMessageList(DefaultPageNumber, DateTime.MinValue, callback);
		}

		/// <summary>
		/// 受信済みカスタムメッセージ一覧を取得する
		/// </summary>
		/// <param name="page">ページ</param>
		/// <param name="startTime">開始日時（指定した日時以降のデータを取得する）</param>
		/// <param name="callback">カスタムメッセージ一覧取得後の処理</param>
		public static void GetCustomMessageList(uint? page, DateTime startTime, Action<IList<CustomMessage>, ListMeta, Error> callback)
		{
			FAS.Instance.Client.CustomMessageService.GetCustomMessageList(page, startTime, callback);
		}
	}
}
