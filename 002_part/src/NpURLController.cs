/*
 * Opens web pages, store pages and the messaging app by calling static methods on an Android
 * plugin class. On each call it fetches UnityPlayer.currentActivity and passes the activity along
 * with the argument. The three static fields are overwritten on every call and hold only the
 * objects from the latest one.
 */
using UnityEngine;

public class NpURLController
{
	private static AndroidJavaClass plugin;

	private static AndroidJavaObject currentActivity;

	private static AndroidJavaClass player;

	public static void OpenUrl(string urlString)
	{
		player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		currentActivity = player.GetStatic<AndroidJavaObject>("currentActivity");
		plugin = new AndroidJavaClass("jp.sellevik.valvador.plugin.etc.NPEtcetera");
		plugin.CallStatic("openWeb", urlString, currentActivity);
	}

	public static void OpenAppPageInAppStore(string applicationId)
	{
		player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		currentActivity = player.GetStatic<AndroidJavaObject>("currentActivity");
		plugin = new AndroidJavaClass("jp.sellevik.valvador.plugin.etc.NPEtcetera");
		plugin.CallStatic("goToMarket", applicationId, currentActivity);
	}

	/// <summary>
	/// Calls the same "goToMarket" method as OpenAppPageInAppStore, so for a given id both open the
	/// same page.
	/// </summary>
	public static void OpenReviewPageInAppStore(string applicationId)
	{
		player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		currentActivity = player.GetStatic<AndroidJavaObject>("currentActivity");
		plugin = new AndroidJavaClass("jp.sellevik.valvador.plugin.etc.NPEtcetera");
		plugin.CallStatic("goToMarket", applicationId, currentActivity);
	}

	public static bool OpenLINEApp(string text)
	{
		player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		currentActivity = player.GetStatic<AndroidJavaObject>("currentActivity");
		plugin = new AndroidJavaClass("jp.sellevik.valvador.plugin.etc.NPEtcetera");
		// The result is the plugin method's own bool.
		bool result = plugin.CallStatic<bool>("openLINEApp", new object[2]
		{
			text,
			currentActivity
		});
		return result;
	}

	public static bool OpenLINEAppScheme(string scheme)
	{
		// A null or empty scheme returns false before any Java object is created.
		if (string.IsNullOrEmpty(scheme))
		{
			UnityEngine.Debug.Log("scheme IsNullOrEmpty.");
			return false;
		}
		player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		currentActivity = player.GetStatic<AndroidJavaObject>("currentActivity");
		plugin = new AndroidJavaClass("jp.sellevik.valvador.plugin.etc.NPEtcetera");
		bool result = plugin.CallStatic<bool>("openLINEAppScheme", new object[2]
		{
			scheme,
			currentActivity
		});
		return result;
	}
}
