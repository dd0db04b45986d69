using UnityEngine;
using System;
using Cyvanix.AppSteroid.Models;
using System.Runtime.CompilerServices;

namespace Cyvanix.AppSteroid
{
	public class FASGui
	{
		[Flags]
		public enum Mode
		{
			Forum = 1, //"掲示板"
			Leaderboards = 2,
			MyProfile = 4, //"プロフィール"
			GroupMessage = 8,
			MatchMaking = 16,
			GroupConference = 32,
			MoreApps = 64, //"他のアプリ"
			LastSelected = 65536,
			All = (1 << 16) - 1,
			WithoutLeaderboards = All - Leaderboards - MatchMaking - GroupConference
		}
		
		public static int GuiDepthBase = -100;
		public static Mode mode = Mode.All;
		
		// SceneName
		private static readonly string CyvanixGUILoadingSceneName = "CyvanixGUILoading";
		public static readonly string CyvanixLegacyGUISceneName = "CyvanixGUI";
		private static readonly string CyvanixGUIType1SceneName = "AppSteroidUI";
		public static string CyvanixGUISceneName {

			get{
				return CyvanixGUIType1SceneName;
			}
			
		}
		
		/// <summary>
		/// Androidで使用するダイアログのテーマを設定
		/// </summary>
		/// <param name="theme">ダイアログのテーマ</param>
		public static void SetAndroidDialogTheme (Util.DialogManager.DialogTheme theme)
		{
			#if UNITY_ANDROID
			if (Application.platform == RuntimePlatform.Android) {	
				using (AndroidJavaClass aClass = new
					AndroidJavaClass ("com.cyvanix.sdk.unity.DialogManager")) {
					aClass.CallStatic("SetDialogTheme", (int)theme);
				}
			}
			#endif
		}
		
		private static void SetDialogTheme(){
			#if UNITY_ANDROID 
			SetAndroidDialogTheme(Util.DialogManager.DialogTheme.HOLO_LIGHT);
			#endif
		}
		
		/// <summary>
		/// AppSteroid SDKのUIを画面上に表示します。
		/// </summary>
		/// <param name="guiMode">Initial show mode</param>
		public static void ShowGUI ( Mode guiMode = Mode.All, string returnSceneName = "", Mode selectedMode=Mode.LastSelected, bool isModal = false, Action appSteroidModalGuiEnded = null)
		{
			FASGui.isModal = isModal;
			
			FASGui.appSteroidModalGuiEnded = appSteroidModalGuiEnded;
			
			SetDialogTheme();
			
			Util.DialogManager.ShowProgressSpinnerDialog(string.Empty, FASText.Get("Loading"), false);
			
			mode = guiMode | Mode.MoreApps | Mode.Forum | Mode.GroupMessage | Mode.MyProfile;
			if(selectedMode != Mode.LastSelected ) {
				HomeMode = SelectedMode = selectedMode;
			}

			if (string.IsNullOrEmpty (returnSceneName)) {
				if(Application.loadedLevelName != CyvanixGUISceneName ) {
					ReturnSceneName = Application.loadedLevelName;
				}
			}
			else {
				ReturnSceneName = returnSceneName;
			}
			#if UNITY_NACL 
			if (!isModal) {
				Application.LoadLevel (CyvanixGUISceneName);
			}
			else {

				if (isModalShowing == true)
				{
					if (appSteroidModalGuiEnded != null) {
						appSteroidModalGuiEnded();
					}
					return;
				}

				isModalShowing = true;
				Application.LoadLevelAdditive(CyvanixGUISceneName);
			}
			#else
			
			if (!isModal) {
				if (FASConfig.Instance.isProLicence) {				
					if(Application.CanStreamedLevelBeLoaded (CyvanixGUILoadingSceneName) ){
						Application.LoadLevelAsync (CyvanixGUILoadingSceneName);	
					}else{
						Application.LoadLevelAsync (CyvanixGUISceneName);
					}
				}
				else {
					Application.LoadLevel (CyvanixGUISceneName);
				}
			}
			else {
				
				if (isModalShowing == true)
				{
					return;
				}
				isModalShowing = true;
				if (FASConfig.Instance.isProLicence ) {
					Application.LoadLevelAdditiveAsync(CyvanixGUISceneName);
				}
				else {
					Application.LoadLevelAdditive(CyvanixGUISceneName);
				}
			}			
			#endif
		}
		
		private static bool isModal=false;
		/// <summary>
		/// Gets a value indicating whether this <see cref="Cyvanix.AppSteroid.FASGui"/> is modal.
		/// </summary>
		/// <value>
		/// <c>true</c> if is modal; otherwise, <c>false</c>.
		/// </value>
		public static bool IsModal {
			get {
				return isModal;
			}
		}
		
		private static bool isModalShowing = false;
		private static Action appSteroidModalGuiEnded;

		public static string ReturnSceneName;
		
		/// <summary>
		/// Shows the leaderboard.
		/// </summary>
		/// <param name="leaderboardId">Leaderboard identifier.</param>
		/// <param name="returnSceneName">Return scene name.</param>
		/// <param name="isModal">If set to <c>true</c> is modal.</param>
		/// <param name="appSteroidModalGuiEnded">App steroid modal GUI ended.</param>
		public static void ShowLeaderboard ( string leaderboardId, string returnSceneName = "", bool isModal = false, Action appSteroidModalGuiEnded = null )
		{
			SetLeaderboardId ( leaderboardId );
			
			ShowGUI(FASGui.Mode.All, returnSceneName, FASGui.Mode.Leaderboards, isModal, appSteroidModalGuiEnded );
		}

		/// <summary>
		/// Shows the leaderboard with login.
		/// </summary>
		/// <param name="userId">User identifier.</param>
		/// <param name="userToken">User token.</param>
		/// <param name="leaderboardId">Leaderboard identifier.</param>
		/// <param name="returnSceneName">Return scene name.</param>
		/// <param name="isModal">If set to <c>true</c> is modal.</param>
		/// <param name="appSteroidModalGuiEnded">App steroid modal GUI ended.</param>
		public static void ShowLeaderboardWithLogin ( 
			string userId,
			string userToken,
			string leaderboardId, 
			string returnSceneName = "", 
			bool isModal = false, 
			Action appSteroidModalGuiEnded = null )
		{
			LoginUserId = userId;
			LoginUserToken = userToken;
			
			SetLeaderboardId ( leaderboardId );
			
			ShowGUI(FASGui.Mode.All, returnSceneName, FASGui.Mode.Leaderboards, isModal,appSteroidModalGuiEnded );
		}
		/// <summary>
		/// Sets the user identifier and show gui.
		/// </summary>
		public static void ShowGUIWithLogin(
			string userId,
			string userToken,
			Mode guiMode = Mode.All,
			string returnSceneName = "",
			Mode selectedMode=Mode.MoreApps,
			bool isModal = false, 
			Action appSteroidModalGuiEnded = null
		){
			LoginUserId = userId;
			LoginUserToken = userToken;
			
			ShowGUI (guiMode, returnSceneName, selectedMode, isModal, appSteroidModalGuiEnded);
		}
		
        #region Matchmaking
		
		public static uint? MatchMakingMinNumberOfPlaysers;
		public static uint? MatchMakingMaxNumberOfPlaysers;
		public static MatchMakingInvitation matchMakingInvitation;
		public static Match invitedMatch;
		public static string[] MatchMakingInviteUsers;
		public static string MatchMakingInvitationMessage;
		public static string MatchMakingSegment;
		public static FASMatchMaking.Recipient MatchMakingRecipient;
		public static bool MatchmakingIsShowing;
		
		/// <summary>
		/// マッチメイキングユーザー検索のためのGUI画面を表示します。
		/// 本画面では、ユーザーのマッチメイキングのためのユーザー検索を行い、
		/// 相手にリクエストを送ることができます。
		/// マッチメイキングのためのユーザー検索の仕様は
		/// FASMatchMaking.SearchUserのドキュメントを参照してください。
		/// </summary>
		/// <param name="minNumberOfPlaysers">最小人数</param>
		/// <param name="maxNumberOfPlaysers">最大人数</param>
		/// <param name="inviteUsers">招待指定ユーザー</param>
		/// <param name="invitationMessage">招待メッセージ</param>
		/// <param name="segment">ユーザーセグメント</param>
		/// <param name="recipent">プッシュ通知メッセージ送信オプション</param>
		/// <param name="returnSceneName">戻り先シーン</param>
		/// <param name="isModal">モーダル画面から呼ばれているか</param>
		/// <param name="appSteroidModalGuiEnded">モーダルGUI終了のコールバック</param>
		public static void ShowMatchMakingGui (
			uint? minNumberOfPlaysers = null, 
			uint? maxNumberOfPlaysers = null, 
			string[] inviteUsers = null, 
			string invitationMessage = "", 
			string segment = "", 
			FASMatchMaking.Recipient recipent = FASMatchMaking.Recipient.Everyone,
			string returnSceneName = "", 
			bool isModal = false,
			Action appSteroidModalGuiEnded = null
		)
		{
			MatchMakingMinNumberOfPlaysers = minNumberOfPlaysers;
			MatchMakingMaxNumberOfPlaysers = maxNumberOfPlaysers;
			MatchMakingInviteUsers = inviteUsers;
			MatchMakingInvitationMessage = invitationMessage;
			MatchMakingSegment = segment;
			MatchMakingRecipient = recipent;
			ShowGUI(
				FASGui.Mode.MatchMaking,
				returnSceneName, 
				FASGui.Mode.MatchMaking, 
				isModal, 
				appSteroidModalGuiEnded
			);
		}
		
		/// <summary>
		/// 招待されたマッチをマッチメイキング画面から表示する
		/// </summary>
		/// <param name="invitation">マッチ招待オブジェクト</param>
		/// <param name="match">マッチオブジェクト</param>
		/// <param name="returnSceneName">戻り先のシーン</param>
		/// <param name="isModal">モーダル表示画面から呼ばれているか</param>
		/// <param name="appSteroidModalGuiEnded">モーダルGUI終了のコールバック</param>
		public static void ShowInvitedMatchMakingGui (
			MatchMakingInvitation invitation,
			Match match,
			string returnSceneName = "", 
			bool isModal = false,
			Action appSteroidModalGuiEnded = null
		)
		{
			invitedMatch = match;
			matchMakingInvitation = invitation;
			ShowGUI(
				FASGui.Mode.MatchMaking,
				returnSceneName, 
				FASGui.Mode.MatchMaking, 
				isModal, 
				appSteroidModalGuiEnded
			);
		}

		/// <summary>
		/// Shows the match making GUI with login.
		/// </summary>
		/// <param name="userId">User identifier.</param>
		/// <param name="userToken">User token.</param>
		/// <param name="minNumberOfPlaysers">Minimum number of playsers.</param>
		/// <param name="maxNumberOfPlaysers">Max number of playsers.</param>
		/// <param name="inviteUsers">Invite users.</param>
		/// <param name="invitationMessage">Invitation message.</param>
		/// <param name="segment">Segment.</param>
		/// <param name="recipient">Recipient.</param>
		/// <param name="returnSceneName">Return scene name.</param>
		public static void ShowMatchMakingGuiWithLogin (
			string userId,
			string userToken, 
			uint? minNumberOfPlaysers = null, 
			uint? maxNumberOfPlaysers = null, 
			string[] inviteUsers = null, 
			string invitationMessage = "", 
			string segment = "", 
			FASMatchMaking.Recipient recipient = FASMatchMaking.Recipient.Everyone,
			string returnSceneName = "")
		{
			LoginUserId = userId;
			LoginUserToken = userToken;
			ShowMatchMakingGui( minNumberOfPlaysers, maxNumberOfPlaysers, inviteUsers, invitationMessage, segment, recipient, returnSceneName );
		}
		
		#endregion
		
		public static string LoginUserId = null;
		public static string LoginUserToken = null;
		
		#region leaderboards

		public static string LeaderboardName;
		
		public static string LeaderboardId;
		
		public static void SetLeaderboard ( string leaderboardName )
		{
			LeaderboardName = leaderboardName;
		}
		
		public static void SetLeaderboardId ( string leaderboardId )
		{
			LeaderboardId = leaderboardId;
		}

		#endregion
		
		/// <summary>
		/// フォーラム画面から呼ばれてゲーム画面に戻ります
		/// </summary>
		public static void BackToGameScene()
		{
			if (isModal) {
				var modalGui = GameObject.Find ("AppSteroidCanvas");
				if (modalGui != null) {
					var manager = GameObject.Find ("AUIManager");
					Action hideGui = delegate() {
						UnityEngine.Object.Destroy(modalGui);
					};
					manager.SendMessage ("HideModal", hideGui);
					Resources.UnloadUnusedAssets();
					isModalShowing = false;
				}
				if (appSteroidModalGuiEnded != null) {
					appSteroidModalGuiEnded();
				}
			}
			else {
				if (Application.CanStreamedLevelBeLoaded (ReturnSceneName)) {
					Application.LoadLevel (ReturnSceneName);	
				} else {
					Application.LoadLevel (0);				
				}
			}
			
	        
		}
		
		public static Mode SelectedMode = Mode.MoreApps;
		public static Mode HomeMode = Mode.MoreApps;

		public static event Action OnShowGroupConferenceGui;
	}
}
