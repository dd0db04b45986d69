/*
 * Holds the SDK's project settings as a serialized ScriptableObject asset, reached through the
 * static Instance field, which FAS.Init reads without a null check. Init also writes into it:
 * empty fonts and an Unknown orientation get defaults, and the app preference fetch overwrites
 * defaultUserName, so runtime values can differ from the asset.
 */
using System;

using UnityEngine;

namespace Cyvanix.AppSteroid {
	[Serializable]
	public class FASConfig : ScriptableObject {

		/// <summary>
		/// Name, folder and extension of the settings asset, kept as separate parts.
		/// </summary>
		public static readonly string fasSettingAssetName = "FASSettings";
		public static readonly string fasSettingPath = "Cyvanix/AppSteroid/Resources";
		public static readonly string fasSettingAssetExtension = ".asset";

		public static FASConfig Instance;

		[SerializeField] public string appName = string.Empty;
		[SerializeField] public string appId = string.Empty;
		/// <summary>
		/// Init returns before creating anything when this or appId is empty.
		/// </summary>
		[SerializeField] public string secretKey = string.Empty;
		[SerializeField] public string gcmProjectNumber = string.Empty;
		[SerializeField] public string gcmApiKey = string.Empty;
		[SerializeField] public string backUpApiKey = string.Empty;
		[SerializeField] public Texture2D appIcon;
		[SerializeField] public bool pushNotification = false;
		[SerializeField] public bool registerPushRequestOnStart = false;
		[SerializeField] public bool underAndroidApiLevel15 = false;
		[SerializeField] public bool pushVibration = false;
		[SerializeField] public bool reloginOnResume = true;

		/// <summary>
		/// Compared with &lt;= against FAS.LogLevels, so Verbose lets every gated message through.
		/// </summary>
		[SerializeField] public FAS.LogLevels logLevel = FAS.LogLevels.Verbose;
		/// <summary>
		/// Picks the provisioning target. A value different from the one saved on the device makes
		/// Init clear sign-up users, tokens and the text cache.
		/// </summary>
		[SerializeField] public FAS.ProvisioningEnvironment environment = FAS.ProvisioningEnvironment.Production;

		[SerializeField] public bool isProLicence = false;

		[SerializeField] public FAS.ProvisioningEnvironment apnsEnvironment = FAS.ProvisioningEnvironment.Production;

		[SerializeField] public Color androidNotificationSmallIconBackground = new Color(0.5f, 0.5f, 0.5f);

		[SerializeField] public bool videoEnable = true;

		/// <summary>
		/// Init turns Unknown into AutoRotation with all four directions allowed.
		/// </summary>
		[SerializeField] public ScreenOrientation orientation = ScreenOrientation.AutoRotation;

        [SerializeField] public bool portrait = true;
        [SerializeField] public bool portraitUpsideDown = true;
        [SerializeField] public bool landscapeRight = true;
        [SerializeField] public bool landscapeLeft = true;

		[SerializeField] public float unityVersion = 0f;

		[SerializeField] public bool officialChat = false;

		[SerializeField] public Font lightFont;
		[SerializeField] public Font regularFont;
		[SerializeField] public Font semiboldFont;
		[SerializeField] public Font boldFont;
		[SerializeField] public Font extraboldFont;

		[SerializeField] public FAS.GuiType guiType = FAS.GuiType.Version1;

		/// <summary>
		/// Uses the preference title only when FAS has an instance, AppPreference is set and its
		/// Title is neither null nor empty; otherwise it returns appName. Before Init, for example,
		/// it is always appName.
		/// </summary>
		public string Title {
			get {
                if (FAS.Instance != null)
                {
                    if (FAS.AppPreference != null)
                    {
                        return (FAS.AppPreference.Title != null && FAS.AppPreference.Title != string.Empty) ? FAS.AppPreference.Title : appName;
                    }
                    else
                    {
                        return appName;
                    }
                }
                else
                {
                    return appName;
                }
			}
		}

		[SerializeField] public string defaultUserName = "username";

        [SerializeField] public SystemLanguage systemLanguage = SystemLanguage.English;

		[SerializeField] public bool autoInitializeVideoRecording = true;

        [SerializeField] public int appSteroidBuildNumber = 1;

		[SerializeField] public bool videoRecordingWithAudio = true;

        [SerializeField] public bool autoSignUp = true;

        // PlayerSettings.bundleVersion
        [SerializeField] public string playerSettingsAppVersion = string.Empty;

	}
}
