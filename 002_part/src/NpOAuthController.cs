/*
 * Holds the client's OAuth session in static fields and signs requests with it. oauthInitializeSC
 * must run first: it sends a request signed only with the consumer credentials and stores the
 * returned token, user id and uuid. The session counts as initialized only if a user id other than
 * -1 came back. After that, genereateOAuthRequestHeaderString signs each request with both
 * consumer and token credentials, and the WWWthroughOAuth and WWWPlusThroughOAuth overloads put
 * its result in the Authorization header. setHeaderCommon adds the same device headers to the
 * initial request and to all later ones.
 */
using JsonFx.Json;
using OAuth;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class NpOAuthController
{
	public const int OS_TYPE_IOS = 1;

	public const int OS_TYPE_ANDROID = 2;

	public const int OS_TYPE_AU_MARKET = 3;

	private static bool initialized;

	private static bool initializedErr;

	private static string tokenKey;

	private static string tokenSecret;

	private static int userId;

	private static string m_uuid;

	private static string m_guid;

	private static string countryCode;

	/// <summary>
	/// Set to 1 at start, replaced by "venus_status" when a response carries it, and set to 2 after
	/// a network error.
	/// </summary>
	private static int initializedStatus = 1;

	/// <summary>
	/// Reset to 2 on every parsed response and replaced by the "type" inside a "maintenance" object
	/// when one is present.
	/// </summary>
	private static int initializedErrType = 2;

	private static string initializedErrMsg = string.Empty;

	/// <summary>
	/// Includes x_uuid among the signed parameters so the signature matches the form field that
	/// oauthInitializeSC sends.
	/// </summary>
	private static string genereateOAuthInitialRequestHeaderString()
	{
		NameValueCollection nameValueCollection = new NameValueCollection();
		nameValueCollection.Add("x_uuid", getUuid());
		string result = new OAuthRequest
		{
			Method = "POST",
			ConsumerKey = NpAddrController.COUNSUMER_KEY,
			ConsumerSecret = NpAddrController.COUNSUMER_SECRET,
			RequestUrl = string.Format(NpAddrController.GetOauthUrl(), "request_token")
		}.GetAuthorizationHeader(nameValueCollection);
		NpDebugLogController.Log("generatedHeader=" + result);
		return result;
	}

	public static string genereateOAuthRequestHeaderString(string requestMethod, string url, Dictionary<string, object> parameters = null)
	{
		// Calling this before a successful oauthInitializeSC logs an error and throws a plain
		// Exception.
		if (!initialized)
		{
			NpDebugLogController.LogError("Err : OAuth認証の初期化が完了していません。");
			throw new Exception();
		}
		string result = null;
		// Only the exact string "GET" takes this branch, and this branch ignores the parameters
		// argument. Any other method string is signed as POST.
		if (requestMethod == "GET")
		{
			WebParameterCollection webParameterCollection = new WebParameterCollection();
			// Query pairs are signed: "?a=1&b=2" adds (a,1) and (b,2). Only the text after the
			// first '=' and before any second '=' is kept, so "x=a=b" signs "a". A pair without
			// '=', including the empty text after a trailing '?', throws IndexOutOfRangeException.
			int num = url.IndexOf('?');
			if (num != -1)
			{
				string text = url.Substring(num + 1);
				string[] array = text.Split('&');
				string[] array2 = array;
				foreach (string text2 in array2)
				{
					string[] array3 = text2.Split('=');
					webParameterCollection.Add(array3[0], array3[1]);
				}
			}
			OAuthRequest oAuthRequest = new OAuthRequest();
			oAuthRequest.Method = "GET";
			oAuthRequest.ConsumerKey = NpAddrController.COUNSUMER_KEY;
			oAuthRequest.ConsumerSecret = NpAddrController.COUNSUMER_SECRET;
			// string.Format puts "request_token" in place of any "{0}" in the url. A url with an
			// unmatched brace throws FormatException.
			oAuthRequest.RequestUrl = string.Format(url, "request_token");
			oAuthRequest.Token = tokenKey;
			oAuthRequest.TokenSecret = tokenSecret;
			OAuthRequest oAuthRequest2 = oAuthRequest;
			result = oAuthRequest2.GetAuthorizationHeader(webParameterCollection);
		}
		else
		{
			WebParameterCollection webParameterCollection2 = new WebParameterCollection();
			int num2 = url.IndexOf('?');
			if (num2 != -1)
			{
				string text3 = url.Substring(num2 + 1);
				string[] array4 = text3.Split('&');
				string[] array5 = array4;
				foreach (string text4 in array5)
				{
					string[] array6 = text4.Split('=');
					webParameterCollection2.Add(array6[0], array6[1]);
				}
			}
			if (parameters != null)
			{
				foreach (KeyValuePair<string, object> parameter in parameters)
				{
					// A null parameter value throws NullReferenceException at ToString.
					webParameterCollection2.Add(Uri.EscapeUriString(parameter.Key), Uri.EscapeUriString(parameter.Value.ToString()));
				}
			}
			OAuthRequest oAuthRequest3 = new OAuthRequest();
			oAuthRequest3.Method = "POST";
			oAuthRequest3.ConsumerKey = NpAddrController.COUNSUMER_KEY;
			oAuthRequest3.ConsumerSecret = NpAddrController.COUNSUMER_SECRET;
			oAuthRequest3.RequestUrl = string.Format(url, "request_token");
			oAuthRequest3.Token = tokenKey;
			oAuthRequest3.TokenSecret = tokenSecret;
			OAuthRequest oAuthRequest4 = oAuthRequest3;
			result = oAuthRequest4.GetAuthorizationHeader(webParameterCollection2);
		}
		return result;
	}

	public static string generateOAuthRequestHeaderWebview(string requestMethod, string url, Dictionary<string, object> parameters = null)
	{
		// Urls that IsApiRootUrl rejects get string.Empty instead of a signed header.
		if (!NpAddrController.IsApiRootUrl(url))
		{
			return string.Empty;
		}
		return genereateOAuthRequestHeaderString(requestMethod, url, parameters);
	}

	public static Hashtable genereateOAuthRequestHeader(string requestMethod, string url, Dictionary<string, object> parameters = null)
	{
		string value = genereateOAuthRequestHeaderString(requestMethod, url, parameters);
		Hashtable hashtable = new Hashtable();
		hashtable["Authorization"] = value;
		setHeaderCommon(hashtable);
		return hashtable;
	}

	/// <summary>
	/// Clears the token, user id and uuid first, so keys absent from the JSON leave empty strings
	/// and -1. Unlike oauthInitializeSC, it leaves the initialized flags unchanged and does not
	/// catch parse errors.
	/// </summary>
	public static void OAuthInitializeCallback(string response)
	{
		Dictionary<string, object> dictionary = JsonReader.Deserialize<Dictionary<string, object>>(response);
		tokenKey = string.Empty;
		tokenSecret = string.Empty;
		userId = -1;
		setUuid(string.Empty);
		object value;
		if (dictionary.TryGetValue("token_key", out value))
		{
			tokenKey = Convert.ToString(value);
		}
		if (dictionary.TryGetValue("token_secret", out value))
		{
			tokenSecret = Convert.ToString(value);
		}
		if (dictionary.TryGetValue("x_user_id", out value))
		{
			userId = Convert.ToInt32(value);
		}
		if (dictionary.TryGetValue("x_uuid", out value))
		{
			setUuid(Convert.ToString(value));
		}
	}

	public static bool isInitialized()
	{
		return initialized;
	}

	public static bool isInitializedErr()
	{
		return initializedErr;
	}

	public static string getInitializedErrMsg()
	{
		return initializedErrMsg;
	}

	public static int getInitializedErrStatus()
	{
		return initializedStatus;
	}

	public static int getInitializedErrType()
	{
		return initializedErrType;
	}

	public static void clearInitialized()
	{
		initialized = false;
	}

	public static IEnumerator oauthInitializeSC(string uuid)
	{
		initializedErr = false;
		initializedErrMsg = string.Empty;
		setUuid(uuid);
		// The guid and country code are read once here and then reused by setHeaderCommon on every
		// later request.
		m_guid = NpDeviceInfoController.GetGuid();
		countryCode = NpDeviceInfoController.GetLocaleLanguageAndCountry();
		string authHeader = genereateOAuthInitialRequestHeaderString();
		WWWForm form = new WWWForm();
		form.AddField("x_uuid", getUuid());
		Hashtable headers = form.headers;
		byte[] rawData = form.data;
		headers["Authorization"] = authHeader;
		setHeaderCommon(headers);
		NpWWWPlus www = new NpWWWPlus(NpAddrController.GetOauthUrl(), rawData, headers);
		// Runs the request on the shared NpLaunchProcess component and resumes only after that
		// request finishes.
		yield return NpComponentManager.GetComponent<NpLaunchProcess>().StartCoroutine(www.send());
		if (www.error == null)
		{
			string response = www.text;
			NpDebugLogController.Log("done! with no error");
			try
			{
				Dictionary<string, object> ret = JsonReader.Deserialize<Dictionary<string, object>>(response);
				tokenKey = string.Empty;
				tokenSecret = string.Empty;
				userId = -1;
				// Because of this reset, a response without x_uuid leaves the uuid empty, and
				// after that setHeaderCommon stops sending x-uuid.
				setUuid(string.Empty);
				uuid = string.Empty;
				object result;
				if (ret.TryGetValue("token_key", out result))
				{
					tokenKey = Convert.ToString(result);
				}
				if (ret.TryGetValue("token_secret", out result))
				{
					tokenSecret = Convert.ToString(result);
				}
				if (ret.TryGetValue("x_user_id", out result))
				{
					userId = Convert.ToInt32(result);
				}
				if (ret.TryGetValue("x_uuid", out result))
				{
					setUuid(Convert.ToString(result));
					uuid = getUuid();
				}
				// Errors in this status block, such as a non-object "maintenance" value, are
				// swallowed and do not affect the token result.
				try
				{
					if (ret.TryGetValue("venus_status", out result))
					{
						initializedStatus = Convert.ToInt32(result);
					}
					initializedErrMsg = string.Empty;
					if (ret.TryGetValue("message", out result))
					{
						initializedErrMsg = Convert.ToString(result);
					}
					initializedErrType = 2;
					if (ret.ContainsKey("maintenance"))
					{
						Dictionary<string, object> dictionary = (Dictionary<string, object>)ret["maintenance"];
						if (dictionary.TryGetValue("type", out result))
						{
							initializedErrType = Convert.ToInt32(result);
						}
					}
				}
				catch (Exception)
				{
				}
				// Success depends only on x_user_id: a response with tokens but no user id leaves
				// the session uninitialized. A non-numeric id makes Convert.ToInt32 throw, and the
				// outer catch stores the exception's message.
				if (userId != -1)
				{
					initialized = true;
					initializedErr = false;
				}
				else
				{
					initialized = false;
					initializedErr = true;
				}
			}
			catch (Exception ex2)
			{
				initialized = false;
				initializedErr = true;
				initializedErrMsg = ex2.Message;
			}
		}
		else
		{
			NpDebugLogController.Log("done! with error " + www.error);
			initialized = false;
			initializedErr = true;
			initializedStatus = 2;
			initializedErrMsg = www.error;
		}
	}

	public static int getUserId()
	{
		return userId;
	}

	public static string getUuid()
	{
		return m_uuid;
	}

	private static void setUuid(string uuid)
	{
		m_uuid = uuid;
	}

	public static string getGuid()
	{
		return m_guid;
	}

	public static string getCountryCode()
	{
		return countryCode;
	}

	public static WWW WWWthroughOAuth(string url, Dictionary<string, object> postData = null)
	{
		byte[] bytes = null;
		// An empty form gets a "dummy" field so the POST has a body, and that pair is signed like
		// any other field.
		if (postData == null || postData.Count == 0)
		{
			postData = new Dictionary<string, object>();
			postData["dummy"] = "Dummy";
		}
		WWWForm wWWForm = new WWWForm();
		foreach (KeyValuePair<string, object> postDatum in postData)
		{
			wWWForm.AddField(postDatum.Key, Convert.ToString(postDatum.Value));
		}
		bytes = wWWForm.data;
		return new WWW(url, bytes, genereateOAuthRequestHeader("POST", url, postData));
	}

	public static NpWWWPlus WWWPlusThroughOAuth(string url)
	{
		NpWWWPlus www = new NpWWWPlus(url, genereateOAuthRequestHeader("GET", url, null));
		return www;
	}

	public static NpWWWPlus WWWPlusThroughOAuth(string url, Dictionary<string, object> postData)
    {
		if (postData == null || postData.Count == 0)
		{
			throw new Exception("OAuth on POST and empty post data is unsupported.");
		}
		WWWForm wWWForm = new WWWForm();
		foreach (KeyValuePair<string, object> postDatum in postData)
		{
			// Boxed ints become int fields, and every other value is cast to string. A value of
			// another type throws InvalidCastException, and a null value throws
			// NullReferenceException.
			if (postDatum.Value.GetType().ToString() == "System.Int32")
			{
				wWWForm.AddField(postDatum.Key, (int)postDatum.Value);
			}
			else
			{
				wWWForm.AddField(postDatum.Key, (string)postDatum.Value);
			}
		}
		NpWWWPlus www = new NpWWWPlus(url, wWWForm, genereateOAuthRequestHeader("POST", url, postData));
		return www;
    }

	public static NpWWWPlus WWWPlusThroughOAuth(string url, string postBodyStr)
	{
		if (postBodyStr == null || postBodyStr.Length == 0)
		{
			throw new Exception("OAuth with empty post data is unsupported.");
		}
		return WWWPlusThroughOAuth(url, Encoding.UTF8.GetBytes(postBodyStr));
	}

	public static NpWWWPlus WWWPlusThroughOAuth(string url, byte[] bytes)
	{
		if (bytes == null || bytes.Length == 0)
		{
			throw new Exception("OAuth with empty post data is unsupported.");
		}
		// The raw body has no fields to sign, so its Base64 SHA-1 digest is signed as the
		// oauth_body_hash parameter.
		using (SHA1 hMACSHA = SHA1.Create())
		{
			string s = Convert.ToBase64String(hMACSHA.ComputeHash(bytes));
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			dictionary.Add("oauth_body_hash", Uri.EscapeUriString(s));
			NpWWWPlus www = new NpWWWPlus(url, bytes, genereateOAuthRequestHeader("POST", url, dictionary));
			return www;
		}
	}

	public static NpWWWPlus WWWPlusThroughOAuth(string url, WWWForm form)
	{
		// The form's own fields are not signed, and a form without a Content-Type header throws
		// NullReferenceException here.
		if (!form.headers["Content-Type"].ToString().StartsWith("multipart/form-data"))
		{
			throw new Exception("WWWPlusThroughOAuth(string url, WWWForm form) can be used on multipart/form-data only.");
		}
		NpWWWPlus www = new NpWWWPlus(url, form, genereateOAuthRequestHeader("POST", url, null));
		return www;
	}

	private static void setHeaderCommon(Hashtable headers)
	{
		if (m_guid != null && m_guid.Length != 0)
		{
			headers["x-guid"] = m_guid;
		}
		if (getUuid() != null && getUuid().Length > 0)
		{
			headers["x-uuid"] = getUuid();
		}
		if (countryCode != null && countryCode.Length != 0)
		{
			headers["country-code"] = countryCode;
		}
		headers["X-AppVer"] = NpDeviceInfoController.GetAppVersion();
		headers["X-Device"] = SystemInfo.deviceModel;
		headers["X-OSVer"] = NpDeviceInfoController.GetOSVersion();
		// 2 equals OS_TYPE_ANDROID. The three optional headers above are omitted when their value
		// is null or empty.
		headers["X-OSType"] = 2;
	}
}
