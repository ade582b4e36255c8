using System;

/// <summary>
/// Server addresses and keys of the app. Each comes from a setting (an environment variable), so
/// a run points the app at this machine; the defaults are 127.0.0.1.
/// </summary>
public class NpAddrController
{
	public static string AES_KEY
	{
		get { return Setting("NP_AES_KEY", "0123456789ABCDEF0123456789ABCDEF"); }
	}

	public static string AES_IV
	{
		get { return Setting("NP_AES_IV", "FEDCBA9876543210FEDCBA9876543210"); }
	}

	public static string COUNSUMER_KEY
	{
		get { return Setting("NP_CONSUMER_KEY", string.Empty); }
	}

	public static string COUNSUMER_SECRET
	{
		get { return Setting("NP_CONSUMER_SECRET", string.Empty); }
	}

	public static string SEND_ERROR_API_URL
	{
		get { return GetApiRootUrl() + "error/send"; }
	}

	public static int PT_ANDROID_APP_ID
	{
		get { return Convert.ToInt32(Setting("NP_PT_ANDROID_APP_ID", "0")); }
	}

	public static string PT_ANDROID_APP_KEY
	{
		get { return Setting("NP_PT_ANDROID_APP_KEY", string.Empty); }
	}

	/// <summary>
	/// The sender id the push service is set up with.
	/// </summary>
	public static string PUSH_API_SENDERID
	{
		get { return Setting("NP_PUSH_API_SENDERID", string.Empty); }
	}

	public static string GetApiRootUrl()
	{
		return Setting("NP_API_ROOT_URL", "http://127.0.0.1:8080/");
	}

	/// <summary>
	/// The chat's port lookup: a GET that answers the chat server's host:port ({0}: the user id).
	/// </summary>
	public static string CHAT_PORT_API_URL
	{
		get { return Setting("NP_CHAT_PORT_API_URL", GetApiRootUrl() + "socket/ShardingOn?id={0}"); }
	}

	public static string GetActiveControllerUrl()
	{
		return GetApiRootUrl() + "activity/";
	}

	public static string GetOauthUrl()
	{
		return GetApiRootUrl() + "oauth/request_token";
	}

	public static bool IsApiRootUrl(string url)
	{
		return url != null && url.StartsWith(GetApiRootUrl(), StringComparison.Ordinal);
	}

	private static string Setting(string name, string defaultValue)
	{
		string value = Environment.GetEnvironmentVariable(name);
		return string.IsNullOrEmpty(value) ? defaultValue : value;
	}
}
