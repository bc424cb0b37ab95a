/*
 * Holds app-wide static settings and the server endpoints built from them.
 */
using UnityEngine;

public class Define : MonoBehaviour {
	public static bool DEBUG_MODE = false;

	/// <summary>
	/// Changing this also changes the first-boot key in FirstSceneManager, so every player passes
	/// through the push scene again.
	/// </summary>
	public static string BUNDLE_VERSION = "1.0";
	public static string APP_ID = "upa";
	public static bool IS_JP_ONLY = false;

	// AppStore
	public static string IOS_STORE_ID = "YOUR_IOS_STORE_ID"; 


	// UnityAds
	public static string UNITYADS_ID = "";
	public static string IMOBILE_DIALOG_PERTNER_ID = "YOUR_IMOBILE_PARTNER_ID";
	public static string IMOBILE_DIALOG_MEDIA_ID = "YOUR_IMOBILE_MEDIA_ID";
	public static string IMOBILE_DIALOG_SPOT_ID = "YOUR_IMOBILE_SPOT_ID";


	// 広告表示方法
	public static string OS_NAME = "android";

	// 通信
	public static string SERVER_NOTICE_ROOT_URL = "http://myappnotice.dorsatix.top/";
	/// <summary>
	/// Static initializers run in textual order, so APP_ID, OS_NAME and BUNDLE_VERSION must stay
	/// above this line. The block starts with ?, which is why callers append further parameters
	/// with &amp;.
	/// </summary>
	public static string DEFAULT_SERVAER_PARAM = "?appid=" + APP_ID + "&osname=" + Define.OS_NAME + "&version=" + Define.BUNDLE_VERSION;	
	public static string SERVER_NOTICE_URL = SERVER_NOTICE_ROOT_URL + DEFAULT_SERVAER_PARAM;
	public static string SERVER_ADTYPE_URL = SERVER_NOTICE_ROOT_URL + "adType_index" +  DEFAULT_SERVAER_PARAM;

	public static string DATA_TRANSFER_GET_URL = SERVER_NOTICE_ROOT_URL + "dataTransfer_get" +  DEFAULT_SERVAER_PARAM;
	public static string DATA_TRANSFER_ADD_URL = SERVER_NOTICE_ROOT_URL + "dataTransfer_add" +  DEFAULT_SERVAER_PARAM;

	public static string OTHER_APPS_URL = SERVER_NOTICE_ROOT_URL + "redirect_otherapps" +  DEFAULT_SERVAER_PARAM;
	//AppStoreのリンク


	public static string IOS_STORE_URL = (Application.systemLanguage == SystemLanguage.Japanese) ? ("https://itunes.apple.com/jp/app/id" + IOS_STORE_ID) : ("https://itunes.apple.com/app/id" + IOS_STORE_ID);
	/// <summary>
	/// The iOS store URL above is chosen once, from the system language at class initialization;
	/// SHARE_URL_TEXT below joins both store links.
	/// </summary>
	public static string AN_STORE_URL = "https://play.google.com/store/apps/details?id=jp.co.garverel." + APP_ID;

	//shareする時のURL
	public static string SHARE_URL_TEXT = "[iPhone] " + IOS_STORE_URL + "\n[Android] " + AN_STORE_URL;
}
