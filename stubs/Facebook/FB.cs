// Stands in for the Facebook SDK's FB entry point: a plain stand-in, sign-in never succeeds and no call reaches Facebook.
using System.Collections.Generic;
using Facebook;

public delegate void InitDelegate();

public delegate void FacebookDelegate(FBResult result);

public delegate void HideUnityDelegate(bool isUnityShown);

public static class FB
{
	public static string AppId
	{
		get { return string.Empty; }
	}

	public static string UserId
	{
		get { return string.Empty; }
	}

	public static string AccessToken
	{
		get { return string.Empty; }
	}

	public static bool IsLoggedIn
	{
		get { return false; }
	}

	/// <summary>The SDK starts at once; nobody is signed in.</summary>
	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		if (onInitComplete != null)
		{
			onInitComplete();
		}
	}

	/// <summary>Sign-in fails: the callback gets an empty result and IsLoggedIn stays false.</summary>
	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		if (callback != null)
		{
			callback(new FBResult(string.Empty));
		}
	}

	public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
	{
	}

	public static void AppRequest(string message, OGActionType actionType, string objectId, string[] to, string data = "", string title = "", FacebookDelegate callback = null)
	{
	}

	public static void AppRequest(string message, OGActionType actionType, string objectId, List<object> filters, string[] excludeIds, int? maxRecipients, string data, string title, FacebookDelegate callback)
	{
	}

	public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients, string data, string title, FacebookDelegate callback)
	{
	}

	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture, string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, FacebookDelegate callback)
	{
	}
}
