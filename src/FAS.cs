/*
 * Bootstraps the SDK as one hidden MonoBehaviour that persists across scenes and drives its
 * startup network sequence. Init must be called first. It fills config defaults and creates the
 * instance through Initialize, which runs Awake. It also wipes cached state when the app id, SDK
 * version or environment saved in PlayerPrefs has changed. Start then fetches provisioning; only
 * its success sets Host and Initialized and starts sign-up or re-login, while several other
 * coroutines poll each frame until login or Initialized and retry failed calls after fixed delays.
 * Launch counts and play time build up in fields and PlayerPrefs and are sent as totals added to
 * the account's server values.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cyvanix.AppSteroid.Util;
using Cyvanix.AppSteroid.Models;
using Cyvanix.AppSteroid.Services;

namespace Cyvanix.AppSteroid {
	public class FAS : MonoBehaviour {

		public static readonly string Version = "1.1.5";
		public static readonly float VersionNum = 1.1f;

		public static readonly string SchemeHttps = "https";
		/// <summary>
		/// Empty until provisioning succeeds; GetProvisioning sets it to the returned API host.
		/// </summary>
		public static string Host = string.Empty;
		// for Video Upload
		public static string VideoUploadHost = string.Empty;

		// Header Filed
		public static readonly string ReqestHeaderFieldAccept = "Accept";
		public static readonly string HeaderAcceptMediaType = "application/vnd.cyvanix-v1+json";
		public static readonly string HeaderApplicationId = "X-Cyvanix-Application-Id";
		public static readonly string HeaderApplicationVersion = "X-Cyvanix-Application-Version";
		public static readonly string HeaderDeviceTrackableId = "X-Cyvanix-Device-Trackable-Id";
		public static readonly string HeaderDeviceId = "X-Cyvanix-Device-Id";
		public static readonly string HeaderDevicePlatform = "X-Cyvanix-Device-Platform";
		public static readonly string HeaderDeviceSystemVersion = "X-Cyvanix-Device-System-Version";
		public static readonly string HeaderDeviceModel = "X-Cyvanix-Device-Model-Name";
		public static readonly string HeaderDeviceLocale = "X-Cyvanix-Device-Locale";
		public static readonly string HeaderSessionToken = "X-Cyvanix-Session-Token";
		public static readonly string HeaderSignature = "X-Cyvanix-Signature";
		public static readonly string HeaderSDKVersion = "X-Cyvanix-SDK-Version";
		public static readonly string HeaderSessionId = "X-Cyvanix-Session-Id";
		public static readonly string HeaderContentType = "Content-Type";

		public static readonly string PlatformIOS = "Unity-iOS";
		public static readonly string PlatformAndroid = "Unity-Android";

		public static readonly uint DefaultPageNumber = 1;
		public enum GuiType {
			Version1,
			Legacy
		}
		/// <summary>
		/// Checks are written as logLevel &lt;= X, so the member order matters: Verbose passes
		/// every gated message and None passes none. With Warning, Error-gated messages still log
		/// but Verbose-gated ones such as skin errors do not.
		/// </summary>
		public enum LogLevels {
			Verbose, 
			Warning,
			Error,
			None,
		}
		/// <summary>
		/// Init stores the chosen member by its ToString name in PlayerPrefs, so renaming a member
		/// counts as an environment change on devices that saved the old name.
		/// </summary>
		public enum ProvisioningEnvironment {
			Production,
			Development,
		}
		public static string ProvisioningEndPoint = "https://config.service.example/";

		/// <summary>
		/// Starts as a default instance so FASConfig.Title finds a non-null value before
		/// GetAppPreference replaces it.
		/// </summary>
		public static AppPreference AppPreference = new AppPreference();

		/// <summary>
		/// Empty until GenerateSession in GetAdSessionId succeeds.
		/// </summary>
		public static string AdSessionId = string.Empty;

		public enum BuildUnityVersion {
			UNITY_4,
			UNITY_5
		}

		/// <summary>
		/// Awake replaces this with Locale.GetBCP47(), so the default holds only until then.
		/// </summary>
		public string locale = Locale.DefaultLocale;

		/// <summary>
		/// Seconds RetryGetProvisioning waits before asking again; being a public field, it can be
		/// set on the component.
		/// </summary>
		public float GetProvisioningRetryInterval = 5f;

		/// <summary>
		/// Singleton set once by Initialize and null until Init gets that far, so Instance users
		/// and CurrentUser fail before then.
		/// </summary>
		private static FAS instance;

		public static FAS Instance {
			get {
				return instance;
			}
		}

		public WWWRunner WWWRunner { get; protected set; }
		protected FASClient client;
		public FASClient Client {
			get {
				return client;
			}
		}

		protected User currentUser;
		/// <summary>
		/// Static shortcut to the singleton client's User, so it needs Init to have created the
		/// instance.
		/// </summary>
		public static User CurrentUser {
			get {
				return instance.Client.User;
			}
			set {
				instance.client.User = value;
			}
		}
        public static User OfficialUser;

		/// <summary>
		/// Set true only in the success branch of GetProvisioning; GetAppPreference waits on it,
		/// and Init returns at once when it is true.
		/// </summary>
		public static bool Initialized { get; protected set; }
		
		public string Uuid{
			get {
				return FASConfig.Instance.appId;
			}
		}

        /// <summary>
        /// Latest error from the provisioning request.
        /// </summary>
        public static Error initializeError = null;

		/// <summary>
		/// Needs FASConfig.Instance assigned. Returns without creating anything when appId or
		/// secretKey is empty. Calls made before provisioning succeeds repeat the checks below, but
		/// Initialize creates the object only once.
		/// </summary>
		public static void Init(){
			if(Initialized){
				return;
			}

			// Runs before the appId check, so a version change clears the text cache even when
			// Init then returns early.
			ValidateVersion ();

            if(string.IsNullOrEmpty(FASConfig.Instance.appId) || string.IsNullOrEmpty(FASConfig.Instance.secretKey)){
                return;
            }

			// An Unknown orientation becomes auto-rotation with all four directions allowed.
			if(FASConfig.Instance.orientation == ScreenOrientation.Unknown){
				FASConfig.Instance.orientation = ScreenOrientation.AutoRotation;
				FASConfig.Instance.portrait = FASConfig.Instance.portraitUpsideDown = FASConfig.Instance.landscapeLeft = FASConfig.Instance.landscapeRight = true;
			}

			// Each font left empty in the settings falls back to one loaded from Resources; fonts
			// already set are kept.
			if(FASConfig.Instance.lightFont == null)
				FASConfig.Instance.lightFont = (Font)Resources.Load("Fonts/Koruri-Light");
			if(FASConfig.Instance.regularFont == null)
				FASConfig.Instance.regularFont = (Font)Resources.Load("Fonts/Koruri-Regular");
			if(FASConfig.Instance.semiboldFont == null)
				FASConfig.Instance.semiboldFont = (Font)Resources.Load("Fonts/Koruri-Semibold");
			if(FASConfig.Instance.boldFont == null)
				FASConfig.Instance.boldFont = (Font)Resources.Load("Fonts/Koruri-Bold");
			if(FASConfig.Instance.extraboldFont == null)
				FASConfig.Instance.extraboldFont = (Font)Resources.Load("Fonts/Koruri-Extrabold");

			// Android push ids are set only when both the project number and the API key are
			// present.
			if(!string.IsNullOrEmpty(FASConfig.Instance.gcmProjectNumber) && !string.IsNullOrEmpty(FASConfig.Instance.gcmApiKey))
				RemoteNotificationAndroid.SetIdAndApiKey (FASConfig.Instance.gcmProjectNumber, FASConfig.Instance.gcmApiKey);

			// The object is created here, before the PlayerPrefs checks below, because they write
			// FAS.Instance.environmentChanged.
			Initialize ();
			var uuid = PlayerPrefs.GetString ("AppSteroidUUID", string.Empty);
			if (!string.IsNullOrEmpty (uuid)) {
                // The marker is the app id encrypted with itself as key. If decrypting with the
                // current id does not give that id back, the app id changed: saved sign-up users
                // and the local key-value store are dropped and the marker is rewritten.
                if (Cipher.Decrypt(uuid, FASConfig.Instance.appId) != FASConfig.Instance.appId){
                    UserService.DeleteSignUpUserList();
                    KeyValueDataStorageService.DeleteLocalDB();
                    PlayerPrefs.SetString ("AppSteroidUUID", Cipher.Encrypt (FASConfig.Instance.appId, FASConfig.Instance.appId));
                }
			} else {
				// First run: only writes the marker.
				PlayerPrefs.SetString ("AppSteroidUUID", Cipher.Encrypt (FASConfig.Instance.appId, FASConfig.Instance.appId));
			}

			// With no saved environment the flag is set without clearing anything; a different
			// saved one also drops sign-up users, the saved access token and expiry, and the text
			// cache.
			var savedEnvironment = PlayerPrefs.GetString ("FASEnvironment", string.Empty);
			if (string.IsNullOrEmpty (savedEnvironment)) {
				FAS.Instance.environmentChanged = true;
				PlayerPrefs.SetString ("FASEnvironment", FASConfig.Instance.environment.ToString ());
			} else if (savedEnvironment != FASConfig.Instance.environment.ToString ()) {
				FAS.Instance.environmentChanged = true;
				UserService.DeleteSignUpUserList();
				PlayerPrefs.DeleteKey ("AccessToken");
				PlayerPrefs.DeleteKey ("ExpiresAt");
				TextCache.Clear ();
				PlayerPrefs.SetString ("FASEnvironment", FASConfig.Instance.environment.ToString ());
			}

		}

		/// <summary>
		/// Any stored version that differs from Version, including none at all, clears the text
		/// cache before the new version is saved.
		/// </summary>
		private static void ValidateVersion() {
			var ver = PlayerPrefs.GetString ("FASVersion", string.Empty);
			if(ver != FAS.Version){
				TextCache.Clear ();
				PlayerPrefs.SetString ("FASVersion", FAS.Version);
			}
		}

		/// <summary>
		/// Returns UNITY_4 whatever engine is running.
		/// </summary>
		public static BuildUnityVersion BuildFor(){
			return BuildUnityVersion.UNITY_4;
		}

		// Use this for initialization
		void Awake () {
			// Keeps the object across scene loads; the hide flags keep it out of the hierarchy and
			// out of saved data.
			DontDestroyOnLoad (this);
			gameObject.hideFlags = HideFlags.NotEditable | HideFlags.HideInHierarchy | HideFlags.DontSave;

			// Both helpers get this component; Awake runs inside AddComponent, so they exist by
			// the time Initialize returns.
			WWWRunner = new WWWRunner (this);
			client = new FASClient (this);

			// Memoery Waring
			var memoryWarningRecieverObj = new GameObject ("MemoryWarningReciever");
			memoryWarningRecieverObj.AddComponent<MemoryWarningReciever> ();

			// A locale different from the saved one, or none saved, clears the access token and
			// cache before the new locale is saved.
			locale = Locale.GetBCP47 ();
			if (locale != PlayerPrefs.GetString ("FASLocale", string.Empty)) {
				UserService.ClearAccessTokenAndCache ();
				PlayerPrefs.SetString ("FASLocale", locale);
			}

		}

		/// <summary>
		/// This guard keeps repeated Init calls from creating a second FAS object.
		/// </summary>
		private static void Initialize(){
			if (instance != null) {
				return;
			}

			var fasGameObject = new GameObject ("FAS");
			instance = fasGameObject.AddComponent<FAS> ();
		}

		/// <summary>
		/// launchBaseTime is the Time.time of the last successful stats send (0 at start).
		/// launchCount counts launches and resumes not yet sent. unrepotedLaunchTime is play time
		/// carried over from an earlier run through PlayerPrefs.
		/// </summary>
		private float launchBaseTime;
		private uint launchCount;
		private float unrepotedLaunchTime;

		// Use this for initialization
		void Start () {
			// Provisioning starts first; most coroutines below poll until it and login have
			// finished.
			GetProvisioning();

			unrepotedLaunchTime = PlayerPrefs.GetFloat ("unrepotedLaunchTime", 0f);

			// Push registration and play stats run only on Android and iOS players, and this
			// launch counts as one.
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {

				if (FASConfig.Instance.registerPushRequestOnStart) {
					StartCoroutine (PushRegisterCoroutine (0.0f));
				}

				launchCount ++;
				StartCoroutine (SendPlayerStats (1f));
			}

            StartCoroutine(GetOfficialUserCoroutine(0));
			StartCoroutine(GetAppPreference(0f));
            StartCoroutine(GetAdSessionId(0f));
		}

		/// <summary>
		/// Waits the delay, then polls each frame until provisioning has succeeded. An error
		/// schedules another try 3 seconds later, with no limit. Success replaces AppPreference and
		/// copies its DefaultUserName into the config.
		/// </summary>
		private IEnumerator GetAppPreference(float waitTime)
		{
            if (waitTime > 0f)
                yield return new WaitForSeconds(waitTime);

            while(!Initialized){
                yield return 1;
            }

            FASUtility.GetAppPreference(
                FASConfig.Instance.appId,
                (appPreference, error) =>
                {
                    if (error != null)
                    {
						StartCoroutine(GetAppPreference(3f));
                    }
                    else
                    {
                        FAS.AppPreference = appPreference;
                        FASConfig.Instance.defaultUserName = appPreference.DefaultUserName;
                    }
                });
        }

		/// <summary>
		/// Waits for neither provisioning nor login; each failure retries 5 seconds later.
		/// </summary>
		private IEnumerator GetAdSessionId(float waitTime) 
        {
			if (waitTime > 0f)
				yield return new WaitForSeconds (waitTime);

			FASAdvertisement.GenerateSession( (id, error) => {
				if(error == null){
					AdSessionId = id;
				}else{
					StartCoroutine(GetAdSessionId(5f));
				}
			});
		}

		/// <summary>
		/// WaitForSeconds is yielded even for 0, so the request goes out a frame later at the
		/// earliest. Errors are logged only at Verbose level and retried after 5 seconds.
		/// </summary>
		private IEnumerator GetSkinCoroutine(float waitTime)
		{
			yield return new WaitForSeconds(waitTime);

			FASUtility.GetSkin(
				error =>
				{
					if (error != null)
					{
						if(FASConfig.Instance.logLevel <= FAS.LogLevels.Verbose) Debug.LogError("GetSkin Error : "+ error.ToString());
						StartCoroutine(GetSkinCoroutine(5f));
					}
				});
		}

		/// <summary>
		/// Registers only after login; each failure is logged at Error level and retried 10 seconds
		/// later.
		/// </summary>
		private IEnumerator PushRegisterCoroutine(float waitTime)
		{
			if (waitTime > 0f)
			    yield return new WaitForSeconds(waitTime);

			while (!FASUser.IsLoggedIn())
			{
				yield return 1;
			}

			FASNotification.RegisterRemoteNotification(
				e =>
				{
					if (e != null)
					{
						if(FASConfig.Instance.logLevel <= FAS.LogLevels.Error) Debug.LogError("RegisterRemoteNotification : " + e.ToString());
			            StartCoroutine(PushRegisterCoroutine(10f));
					}
				});
		}

        /// <summary>
        /// Waits for login, then stores the official user; failures retry every 5 seconds.
        /// </summary>
        private IEnumerator GetOfficialUserCoroutine(float waitTime){
            if (waitTime > 0f)
                yield return new WaitForSeconds(waitTime);

            while (!FASUser.IsLoggedIn()) {
                yield return 1;
            }

            FASUser.GetOfficialUser(
                    (user, error)=> {
                        if(error != null){
                            if(FASConfig.Instance.logLevel <= FAS.LogLevels.Error) Debug.LogError("GetOfficialUser Error : " + error.ToString());
                            StartCoroutine(GetOfficialUserCoroutine(5f));
                        }else{
                            OfficialUser = user;
                        }
                    }
            );
            
        }

        /// <summary>
        /// Init sets this when no environment was saved or the saved one differs; nothing here
        /// resets it.
        /// </summary>
        public bool environmentChanged = false;

		/// <summary>
		/// Subscribing here and unsubscribing in OnDisable keeps the static event from calling this
		/// component while it is disabled or after it is destroyed.
		/// </summary>
		private void OnEnable(){
			FASEvent.OnTapDirectMessageCreated += OnTapDirectMessageCreated;
		}

		private void OnDisable(){
			FASEvent.OnTapDirectMessageCreated -= OnTapDirectMessageCreated;
		}

		private IEnumerator RetryGetProvisioning(){
			yield return new WaitForSeconds (GetProvisioningRetryInterval);
			GetProvisioning ();
		}

		/// <summary>
		/// On failure it records the error and schedules another try after
		/// GetProvisioningRetryInterval seconds, without limit. On success it stores the hosts,
		/// marks the SDK initialized and starts the login chain.
		/// </summary>
		private void GetProvisioning(){
            FASUtility.GetProvisioning(FASConfig.Instance.appId, 
			                           FASConfig.Instance.environment,
               (apiHost, sipHost, videoUploadHost, error) => {
					if(error != null){
						initializeError = error;
						if(FASConfig.Instance.logLevel <= FAS.LogLevels.Error) Debug.LogError("Error GetProvisioning : " + error.ToString());
						StartCoroutine(RetryGetProvisioning());
					}else{
						Host = apiHost;
						VideoUploadHost = videoUploadHost;
						Initialized = true;

						// An API host different from the last saved one logs the user out before
						// the new host is saved.
						var latestApiHost = FASUtility.LoadLatestApiHost();
						if(latestApiHost != apiHost){
							FASUser.LogOut();
							FASUtility.SaveLatestApiHost(apiHost);
						}

						// Users already signed up on this device only log in; otherwise the device
						// signs up first, and SignUp then logs in.
						var signedUpUsers = FASUser.LoadSignedUpUsers();
						if (signedUpUsers.Count > 0)
						{
							StartCoroutine(LogIn(0f));
						}
						else
						{
							StartCoroutine(SignUp(0f));
						}
					}

				});
		}

		/// <summary>
		/// Failures retry every 3 seconds without limit; success goes on to LogIn.
		/// </summary>
		private IEnumerator SignUp(float retryInterval)
		{
            yield return new WaitForSeconds (retryInterval);
			FASUser.SignUp((user, e) => 
            {
                if (e != null)
				{
                    StartCoroutine(SignUp(3f));
				}
				else
				{
					if(FASConfig.Instance.logLevel <= FAS.LogLevels.Verbose) Debug.Log("Sign up done.");
					StartCoroutine(LogIn(0f));
				}
			});
		}

		/// <summary>
		/// Success starts the skin fetch; failures retry every 3 seconds.
		/// </summary>
		private IEnumerator LogIn(float retryInterval)
		{
			yield return new WaitForSeconds(retryInterval);
			FASUser.RelogIn(e => 
                {
                    if (e != null)
                    {
						StartCoroutine(LogIn(3f));
                    }
                    else
                    {
						if(FASConfig.Instance.logLevel <= FAS.LogLevels.Verbose) Debug.Log("AppSteroid Log in : Success!");
						StartCoroutine(GetSkinCoroutine(0f));
                    }
                });
		}

		/// <summary>
		/// Waits the delay and then login, reads the account, and sends updated totals. Local
		/// counters are reset only once the server accepts them.
		/// </summary>
		private IEnumerator SendPlayerStats(float waitTime)
		{
			if (waitTime > 0f)
				yield return new WaitForSeconds (waitTime);

			while (!FASUser.IsLoggedIn ())
            {
                yield return 1;
            }

			yield return 1;
			FASUser.GetAccount(
				(user, error) =>
				{
					if (error != null)
					{
						// A failed account read is logged whatever the logLevel and is not retried
						// here; the counters stay for the next call.
						Debug.LogError("GetAccount : " + error.ToString());
					}
					else
					{
						// Example: base 0, Time.time 125.7 and 30 carried-over seconds give 155.7;
						// a negative result is raised to 0.
						var launchTime = Time.time - launchBaseTime + unrepotedLaunchTime;
						if (launchTime < 0f)
						{
							launchTime = 0f;
						}
						// Sends totals, not deltas. An account with 10 launches and 3600 seconds,
						// plus 1 local launch and 155.7 seconds, sends 11 and 3755, because the
						// uint cast drops the fraction.
						FASUser.SendStats(user.LaunchCount + this.launchCount, user.LaunchTime + (uint)launchTime,
                            (_user, _error) =>
							{
								if (_error == null)
								{
									// Zeroing only on success keeps the counts for the retry 120
									// seconds later, which also picks up anything added meanwhile.
									launchBaseTime = Time.time;
									launchCount = 0;
									unrepotedLaunchTime = 0f;
									PlayerPrefs.SetFloat("unrepotedLaunchTime", 0f);
								}
								else
								{
									Debug.LogError("SendStats Error : " + _error.ToString());
                                    StartCoroutine(SendPlayerStats(120f));
								}
							});
					}
				});
		}

		void OnDestroy()
		{

			// Stores the play time not yet sent, with the time carried over and still unsent, so the
			// next Start can add it.
			PlayerPrefs.SetFloat("unrepotedLaunchTime", Time.time - launchBaseTime + unrepotedLaunchTime);

		}

		void OnApplicationPause(bool paused) {
			// Pause events that arrive before any frame has been counted are ignored, so only real
			// resumes are handled.
			if (Time.frameCount == 0) {
				return;
			}
			
			if (!paused) {
				ResumeProcess ();
            }
		}

		private void ResumeProcess()
		{
			// The relogin result is ignored.
			if (FASConfig.Instance.reloginOnResume)
			{
			    FASUser.RelogIn(e =>
				{
				});
			}
			// Each resume counts as one launch in the stats sent a second later.
			this.launchCount += 1;
            StartCoroutine(SendPlayerStats(1f));
			StartCoroutine (GetAppPreference(2f));
			StartCoroutine (GetSkinCoroutine (0));
		}

		/// <summary>
		/// Id of the last direct message handled; empty means none.
		/// </summary>
		private static string shownDirecetMessageId = string.Empty;


		private void OnTapDirectMessageCreated(DirectMessage dm){
			if (Application.loadedLevelName == FASGui.CyvanixGUISceneName) {
				// 既にCyvanixGUIシーンに存在していたら処理終了
				return;
			}

			// The id is remembered in a static field, so the same message shows its dialog at most
			// once per process, even if the tap event fires again. A failed fetch forgets it.
			if (shownDirecetMessageId == dm.Id) {
				// 同じ内容のオーバーレイビューは１回しか出さないようにするようにする
				return;
			}

			shownDirecetMessageId = dm.Id;

			// On iOS the full message is fetched before it is shown; on Android the event's own
			// subject and text are shown at once. On other players the id is recorded and nothing
			// is shown.
			if (Application.platform == RuntimePlatform.IPhonePlayer) {
				FASDirectMessage.GetDirectMessage(dm.Id, (_dm, _error) => {
					if(_error == null){
						DialogManager.Instance.SetLabel("OK", "OK", "OK");
						DialogManager.Instance.ShowSubmitDialog(_dm.Subject, _dm.Text, del =>{
						});
					}
					else {
						// Lets a later tap show the message.
						Debug.LogError("GetDirectMessage Error : " + _error.ToString());
						shownDirecetMessageId = string.Empty;
					}
				});
			} else if(Application.platform == RuntimePlatform.Android){
				DialogManager.Instance.SetLabel("OK", "OK", "OK");
				DialogManager.Instance.ShowSubmitDialog(dm.Subject, dm.Text, del =>{
				});
			}
		}
	}
}
