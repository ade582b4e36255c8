/*
 * Wraps Facebook SDK calls and a few game-server requests: Graph reads, writes and deletes, app
 * requests that send or ask for stamina objects, feed posts, friend lists, profile pictures and a
 * word check. Most members are static and report back only through NativeDebug logs or an optional
 * callback. The instance members start coroutines, so they need a live component, which the lazily
 * created Instance supplies. FinishLevelShare, InitAndLogin and LoginAndShare chain FB.Init, then
 * FB.Login, then the post. Responses are parsed with JsonFx into string-keyed dictionaries and
 * read by fixed keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FacebookAPIController : MonoBehaviour
{

    /// <summary>
    /// The one shared controller, created on the first read of Instance; nothing in this class
    /// resets it.
    /// </summary>
    private static FacebookAPIController s_instance = null;
    /// <summary>
    /// Guards the null check so two first reads at the same time cannot create two host objects.
    /// </summary>
    private static readonly object m_lock = new object();
    /// <summary>
    /// The first read creates a host GameObject, keeps it across scene loads and attaches this
    /// component; every later read returns that same component.
    /// </summary>
    public static FacebookAPIController Instance
    {
        get
        {
            lock (m_lock)
            {
                if (s_instance == null)
                {
                    GameObject obj = new GameObject("FB_API_CONTROLLER");
                    // Keeping the host object alive also keeps any coroutines started on it
                    // running through scene changes.
                    DontDestroyOnLoad(obj);

                    s_instance = obj.AddComponent<FacebookAPIController>();
                }
                return s_instance;
            }
        }
    }

    /// <summary>
    /// Sends a POST to the Graph path Id + "/name" and hands the raw response body to action
    /// without extracting any field; Id is not checked, so an empty Id gives the path "/name".
    /// </summary>
    public static void GetFBNameForId(string Id, System.Action<string> action)
    { 
        FB.API(string.Empty  + Id + "/name", Facebook.HttpMethod.POST, (FBResult r) =>
        {
            NativeDebug.Log("Result: " + r.Text);
			action(r.Text);
        });
    }

	public static void GetPlayerFBName(System.Action<string> action)
	{
		// Uses the signed-in user's FB.UserId as the id.
		GetFBNameForId (FB.UserId, action);
	}

	/// <summary>
	/// Sends a one-recipient app request for objectId with the given action type; it returns
	/// without sending when toId or objectId is empty.
	/// </summary>
	public static void SendObjectRequest(string toId, string objectId, Facebook.OGActionType actionType)
	{
		string[] arrObjId = new string[1]; 
		NativeDebug.Log("Begin send request");
		if(string.IsNullOrEmpty(toId) || string.IsNullOrEmpty(objectId) || actionType == null)
		return;

		arrObjId[0] = toId;
		// The result is only logged, through appRequestCallback.
		FB.AppRequest("Stamina", actionType, objectId, arrObjId,"life" ,"Stamina!", appRequestCallback);
		NativeDebug.Log("REQUEST sent! (SendObjectRequest)");
	}

	/// <summary>
	/// Asks for objectId with the AskFor action, passing no fixed recipient list and a limit of
	/// maxRecipients; an empty objectId sends nothing.
	/// </summary>
	public static void RequestObject(string objectId, int maxRecipients)
	{
		if (String.IsNullOrEmpty (objectId))
			return;
		FB.AppRequest("Stamina",Facebook.OGActionType.AskFor, objectId, null, null,maxRecipients,"life","I want some stamina!",appRequestCallback);
	}

	/// <summary>
	/// Reads the user's stamina objects and only logs how many FBObject entries were built; the
	/// list is neither returned nor stored.
	/// </summary>
	public static void CheckForStaminaGift()
	{
		Dictionary<string,string>  data = new Dictionary<string, string> ();
		FB.API("me/objects/grotamatest:stamina",Facebook.HttpMethod.GET,
		    (FBResult r) =>
	    {
            NativeDebug.Log("Result of CheckForStaminaGift: " + r.Text);
		try{
			var dict = JsonFx.Json.JsonReader.Deserialize<Dictionary<string,object>>(r.Text);
			// "data" must hold an array of objects. A missing key or any other shape throws inside
			// the try and ends up logged by the catch.
			var outer = (Dictionary<string, object>[])dict ["data"];
			var dataList = new List<Dictionary<string,object>>(outer);
			var objList = FBObject.CreateFBObjects(dataList); 
            NativeDebug.Log("FBOBJECT LIST SIZE = " + objList.Count);

			}catch(SystemException e){ 
                   NativeDebug.Log("EXCEPTION CAUGHT GETTING FB OBJECT LIST " + e.Message);
            }
	    },data);
	 }

	/// <summary>
	/// Lists the user's app requests with the named fields and deletes each one whose id is
	/// non-empty; entries without an id are only logged.
	/// </summary>
	public static void ViewUserRequests()
	{
		FB.API ("me/apprequests?fields=id,application,to,from,data,message,action_type,object,created_time&access_token="+FB.AccessToken,Facebook.HttpMethod.GET, (FBResult result)=>
        {
				try
				{
					 NativeDebug.Log("Result of ViewRecievedRequests, checking for requests sent to me !: " + result.Text);
					var dict = JsonFx.Json.JsonReader.Deserialize<Dictionary<string,object>>(result.Text);
					var outer = (Dictionary<string, object>[])dict ["data"];
					var list = FBUserObjectData.CreateFBUserObjectDataList (outer);
					 NativeDebug.Log("DATA OBJECT LIST SIZE " + list.Count);
					if(list != null && list.Count > 0)
					{
						foreach(var d in list)
						{
							if(!string.IsNullOrEmpty(d.id)) //is an object
							{
								// Each delete is a separate call with its own callback, and no one
								// tracks the order in which they finish.
								DeleteRequest(d.id);
								
							}else NativeDebug.Log("REQUEST HAS NO OBJECT ID; NOT OBJECT");
						}
					}
				}
				catch(SystemException e)
				{
					 NativeDebug.Log("EXCEPTION CAUGHT GETTING FB OBJECT LIST " + e.Message);
				}
				
		},null);
	}
	
	/// <summary>
	/// Issues a Graph DELETE for requestId with the access token in the query string, then logs the
	/// id together with the response.
	/// </summary>
	public static void DeleteRequest(string requestId)
	{

		FB.API ("/"+requestId+"?access_token="+FB.AccessToken,Facebook.HttpMethod.DELETE, (FBResult result)=>
	    {
			NativeDebug.Log("DELETE REQUEST WITH ID " + requestId + ", " +result.Text);
		},null);
		
	}

	/// <summary>
	/// Creates a stamina object and, once the reply arrives, asks a fixed recipient for it,
	/// chaining into SendObjectRequest and then appRequestCallback.
	/// </summary>
	public static void CreateStaminaObj()
	{
		Dictionary<string,string>  data = new Dictionary<string, string> ();
		data.Add("app_id",FB.AppId); 
		data.Add("type","grotamatest:stamina");
		data.Add("url","http://samples.ogp.me/1446751942242571");
		data.Add("title","Sample Stamina");
		data.Add("image","https://fbstatic-a.akamaihd.net/images/devsite/attachment_blank.png");
		data.Add("description","");
			
		
		// The object's properties are first serialized to one JSON string. data is then cleared
		// and refilled, so the POST carries a single "object" field that holds that JSON.
		var text = MiniJSON.Json.Serialize(data);
		 NativeDebug.Log("dictionary string is " + text);
		data.Clear ();
		data.Add("object",text);
		
		FB.API("/me/objects/grotamatest:stamina",Facebook.HttpMethod.POST, 
			(FBResult r) =>
		{
            NativeDebug.Log("Result of object creation : " + r.Text);
			
			// Only a null body is skipped here; the lookup of "id" below expects a successful
			// creation reply.
			if(r.Text != null)
			{
				var dict = JsonFx.Json.JsonReader.Deserialize<Dictionary<string,object>>(r.Text);
				string objectId = dict["id"].ToString();
				 NativeDebug.Log("object id is " + objectId);
				// The recipient id is fixed here instead of coming from a parameter.
				string toId = "100000000000001";
				SendObjectRequest(toId, objectId, Facebook.OGActionType.AskFor);
			}
	},data);

	}

	/// <summary>
	/// Coroutine that posts a prebuilt object straight to the Graph endpoint. The callback gets the
	/// parsed reply, or null when the body is empty or fails to parse; a null callback is allowed.
	/// </summary>
	public static IEnumerator CreateObject(Action<Dictionary<string, object>> callback)
	{
		//testing sending some hardcoded data 
		
		string url_grotama_test = "https://graph.facebook.com/me/objects/grotamatest:stamina?" +
			"access_token=" + FB.AccessToken +
			"&method=POST" +
			"&object=%7B%22app_id%22%3AYOUR_FACEBOOK_APP_ID%2C%22type%22%3A%22%5C%22grotamatest%3Astamina%5C%22%22%2C"+
			"%22url%22%3A%22%5C%22http%3A%5C%2F%5C%2Fsamples.ogp.me%5C%2F1446751942242571%5C%22%22%2C%22title%22%3A"+
			"%22%5C%22Sample+Stamina%5C%22%22%2C%22image%22%3A%22%5C%22https%3A%5C%2F%5C%2Ffbstatic-a.akamaihd.net%5C"+
			"%2Fimages%5C%2Fdevsite%5C%2Fattachment_blank.png%5C%22%22%2C%22description%22%3A%22%5C%22%5C%22%22%7D";
		
		HTTP.Request req  = new HTTP.Request("POST", url_grotama_test);
		req.Send();
		
		// Waits one frame at a time. The loop has no time limit and ends only when isDone turns
		// true.
		while ( !req.isDone) {
			yield return new WaitForEndOfFrame();
		}
		var txt = req.response.Text;
		NativeDebug.Log("TEXT OF OBJ (CreateObject function) IS " + txt);
		if(string.IsNullOrEmpty(req.response.Text))
		{
			 NativeDebug.Log("Create object reply : empty or null");
			if(callback != null)
			{
				callback(null); 
			}
		}
		else
		{
			 NativeDebug.Log("Create object reply : NOT null");
			try{
				var dict = JsonFx.Json.JsonReader.Deserialize<Dictionary<string,object>>(req.response.Text);
				if(callback != null) 
					callback(dict);
			}
			catch(Exception e) 
			{
				if(callback != null) 
					callback(null);
			}
		}

	}



	/// <summary>
	/// Shared completion handler for app requests; it only logs, and only when a result is present.
	/// </summary>
	private static void appRequestCallback(FBResult result)
	{
		//returned !!!!
            NativeDebug.Log("appRequestCallback");
		if(result != null)
		{
			 NativeDebug.Log("REQUEST REPSONSE TEXT IS " + result.Text);
		}
	}



	/// <summary>
	/// Fetches objects at this fixed path and only logs the raw text; nothing is parsed.
	/// </summary>
	public static void GetObjectData()
	{
		Dictionary<string,string>  data = new Dictionary<string, string> ();
		var objName = "me/objects/jp_co_sellevik_grotama:stamina";
		 
		FB.API(objName,Facebook.HttpMethod.GET, 
			(FBResult r) =>
		{
            NativeDebug.Log("Result: " + r.Text);
	},data);
	}



	/// <summary>
	/// Starts LoadFriends_Test, which sends no request and loads a single entry for the current
	/// user.
	/// </summary>
	public void LaunchFriendProgressData()
	{
		StartCoroutine(LoadFriends_Test());
	}

	/// <summary>
	/// Returns false without starting anything when id is empty, gameObj is null or either size is
	/// zero or less. True means only that the download coroutine was started, not that the picture
	/// arrived.
	/// </summary>
	public bool AssignImage(string id, GameObject gameObj, int width = 128, int height = 128)
	{
		bool success = true;

		if(string.IsNullOrEmpty(id) || gameObj == null)
			success = false;
		else if(width <= 0 || height <= 0)
			success = false;
		else
		{
			var ginfo = new GrotamaFriendInfo();
			// For example, id "42" with the default sizes gives
			// "/42/picture?g&width=128&height=128&redirect=false".
			ginfo.FbPictureURL = "/" + id + "/picture?g" + "&width=" + width + "&height=" + height + "" + "&redirect=false";
			StartCoroutine(ginfo.DownloadPicture(this, ginfo.FbPictureURL, gameObj));
		}
		
		return success;
	}




	/// <summary>
	/// Does nothing for a null list. Otherwise it fills the given objects with friend avatars in
	/// the order of the server's friend list.
	/// </summary>
	public void RequestFriendAvatars(List<GameObject> goList)
	{
		Debug.Log ("textlist null ? " + (goList == null) );
		if(goList == null)  
			return; 

		
		StartCoroutine (LoadFriendsWithGameObjects(goList));
	}



	/// <summary>
	/// Reqeusts join game.
	/// </summary>
	/// <returns><c>true</c>, if join game was requesteded, <c>false</c> otherwise.</returns>
	/// <param name="message">Message.</param>
	/// <param name="title">Title.</param>
	public static bool RequestJoinGame(string message, string title)
	{
		// Issues the request through appRequestCallback, so true means only that it was sent.
		bool success = true;
		if(string.IsNullOrEmpty(message) ||
		   string.IsNullOrEmpty(title))
		{
			success = false;
		}
		else
		{
			var data = title;
			FB.AppRequest(message, null, null, null, 100, string.Empty, data,																						 appRequestCallback);
		}

		return success;
	}



	/// <summary>
	/// Coroutine that posts the decrypted stored uuid and an activity list through the OAuth
	/// wrapper. It reads resData["040101"] as the friend list and gives the i-th friend's picture
	/// to goList[i].
	/// </summary>
	private IEnumerator LoadFriendsWithGameObjects(List<GameObject> goList)
	{
		string url = NpAddrController.FACEBOOK_FRIEND_LIST; 
		string uuid = NpAesController.DecryptRJ256(PlayerPrefs.GetString ("uuid"));
		
		 NativeDebug.Log("TRYING TO GET FRIEND LIST");
		var d = new Dictionary<string, object>();
		d["x_uuid"] = uuid;
		var innerd = new Dictionary<string,object>();
		innerd["040001"] = 0;
		innerd["040101"] = 0;
		// activityList travels as a JSON string inside the outer form, not as a nested object.
		d["activityList"] = MiniJSON.Json.Serialize (innerd);
		NpWWWPlus www = NpOAuthController.WWWPlusThroughOAuth(url, d);
		yield return StartCoroutine(www.send());

		
		if(www.error != null)
		{
			 NativeDebug.Log("ERROR IN TEXT " + www.error);
		}
		else
		{
			NativeDebug.Log("FRIEND LIST TEXT " + www.text);
			try
			{
				var dictResponse = JsonFx.Json.JsonReader.Deserialize<Dictionary<string, object>>(www.text);	
				if(dictResponse != null)
				{
					var resp = dictResponse["resData"] as Dictionary<string,object>;
					var subresp = resp["040101"] as Dictionary<string,object>;
					var flst = FriendDeserializer.CreateFriendList(subresp);
					// The dictionary built here is discarded; LoadFriends passes the same result
					// on to WorldMapDataManager.
					FriendDeserializer.GetDictionaryFromFriendObjects(flst);
					 
					if(goList != null && goList.Count > 0)
					{
						// Goes over every friend but acts only while i < goList.Count, so surplus
						// friends or surplus objects are ignored. For example, 5 friends and 3
						// objects assign indexes 0 to 2.
						int max = flst.Count;
						for(int i = 0; i < max; i++)
						{
							if(i < goList.Count)
							{
								var fbfh = flst[i] as FacebookFriendHolder;
								Debug.Log("ASSIGNING IMAGE NOW! " + goList[i].name);
								AssignImage(fbfh.userId, goList[i]);
							}
						}
					} 
					Debug.Log("FB FRIEND LIST SIZE IS " + flst.Count);

				}
			}
			catch(Exception e)
			{
				 NativeDebug.Log("Exception :: " + e.ToString());
			}
		}
	}



	/// <summary>
	/// Maps the current user id to a fixed progress value and passes it to WorldMapDataManager
	/// without any network call.
	/// </summary>
	private IEnumerator LoadFriends_Test()
	{
		Debug.Log("loading fake data .........>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> " + FB.UserId);
		var fdic = new Dictionary<string, int>();
		fdic.Add(FB.UserId, 10102);
		WorldMapDataManager.Instance.LoadFBFriendProgress(fdic);
		yield break;
	}
	/// <summary>
	/// Sends the same request as LoadFriendsWithGameObjects, but turns the friend list into a
	/// dictionary for LoadFBFriendProgress instead of loading pictures.
	/// </summary>
	private IEnumerator LoadFriends()
	{
		string url = NpAddrController.FACEBOOK_FRIEND_LIST; 
		string uuid = NpAesController.DecryptRJ256(PlayerPrefs.GetString ("uuid"));
		
		 NativeDebug.Log("TRYING TO GET FRIEND LIST ............");
		var d = new Dictionary<string, object>();
		d["x_uuid"] = uuid;
		var innerd = new Dictionary<string,object>();
		innerd["040001"] = 0;
		innerd["040101"] = 0;
		d["activityList"] = MiniJSON.Json.Serialize (innerd);
		NpWWWPlus www = NpOAuthController.WWWPlusThroughOAuth(url, d);
		yield return StartCoroutine(www.send());


		
		if(www.error != null)
		{
			 NativeDebug.Log("ERROR IN TEXT " + www.error);
		}
		else
		{
			 NativeDebug.Log("FRIEND LIST TEXT " + www.text);

			try
			{
				var dictResponse = JsonFx.Json.JsonReader.Deserialize<Dictionary<string, object>>(www.text);	
				if(dictResponse != null)
				{
					var resp = dictResponse["resData"] as Dictionary<string,object>;
					var subresp = resp["040101"] as Dictionary<string,object>;
					  var flst = FriendDeserializer.CreateFriendList(subresp);
					if(flst != null)
					{
						var fdic = FriendDeserializer.GetDictionaryFromFriendObjects(flst);
						WorldMapDataManager.Instance.LoadFBFriendProgress(fdic);
					}

				}
			}
			catch(Exception e)
			{
				 NativeDebug.Log("Exception :: " + e.ToString());
			}
		}
	}

    /// <summary>
    /// Builds the friends URL from the current user id and token and runs GetFriends on the
    /// caller's MonoBehaviour. It always returns true, so the return value says nothing about
    /// success. The log line leaves the token out.
    /// </summary>
    public static bool GetFriendList(MonoBehaviour monoBehaviour, Action<Dictionary<string, object>> callback)
    {
		string userId = FB.UserId;
		string accessToken = FB.AccessToken;
		string url = "https://graph.facebook.com/" + userId + "/friends/?access_token=" + accessToken;
		NativeDebug.Log("URL IS https://graph.facebook.com/" + userId + "/friends/");

        monoBehaviour.StartCoroutine(GetFriends(url, callback));
        return true;
    }


	/// <summary>
	/// On a WWW error the callback is never called, so callers get no signal of failure. callback
	/// must be non-null when the text is present.
	/// </summary>
	private static IEnumerator GetFriends(string url, Action<Dictionary<string, object>> callback)
    {
        WWW www = new WWW(url);

		yield return www;
		if(www.error != null)
		{
			 NativeDebug.Log("ERROR " + www.error);
			yield break;
		}
		 NativeDebug.Log("text is " + www.text);
		if(www.text != null)
		{
			var dict = JsonFx.Json.JsonReader.Deserialize<Dictionary<string,object>>(www.text);
			callback(dict);
		}



    }

	public IEnumerator GetFriendsProfilePics()
	{

		yield return 1;
	}



	/// <summary>
	/// Opens a feed dialog linking to the app's page, with challenge_brag set to the user id, or to
	/// "guest" when logged out; no callback is given.
	/// </summary>
	public void SendFeed(string caption, string pictureLinkUrl, string linkName)
	{
		string urlHost ="apps.facebook.com";
		string userStr = FB.IsLoggedIn ? FB.UserId : "guest";
		string shareUrl = "http://" + urlHost + "/" + FB.AppId + "/" +
			"?challenge_brag=" + userStr;

		string msg = caption;
		FB.Feed(string.Empty, shareUrl,linkName,msg,string.Empty,pictureLinkUrl,string.Empty,string.Empty,string.Empty,string.Empty, null, null);
	}


	private static void DefaultCallback(FBResult response)
	{
		Debug.Log(response.Text);
	}






	/// <summary>
	/// Posts the fixed feed at once when logged in. Otherwise it runs FB.Init, then SetInit, then
	/// LoginCallback, which posts only if the login succeeded.
	/// </summary>
	public static void FinishLevelShare()
	{
		if(FB.IsLoggedIn)
		{
			Feed();
		}
		else
		{
			FB.Init(SetInit, null);
		}
	}

	private static void SetInit()
	{
		// The permission list includes publish_actions, which the feed posts need.
		FB.Login("public_profile,user_friends,email,publish_actions", LoginCallback);
	}

	private static void LoginCallback(FBResult result)
	{
		if(FB.IsLoggedIn)
		{
			Feed();
		}
	}

	/// <summary>
	/// Goes through LoginCallback as well, so a successful login here also posts the fixed feed
	/// from Feed.
	/// </summary>
	public void InitAndLogin()
	{
		FB.Init(SetInit, null);
	}



	/// <summary>
	/// Opens the feed dialog with the given fields when logged in. Otherwise it initializes and
	/// logs in first, and posts from the login callback only on success.
	/// </summary>
	public static void LoginAndShare(string link, string linkName, string linkDescription, string linkCaption, string picUrl)
	{
		if(FB.IsLoggedIn)
		{
			string feedLink = link;
			FB.Feed(string.Empty, feedLink, linkName, linkCaption, linkDescription, picUrl, string.Empty, string.Empty, string.Empty, string.Empty, null, DefaultCallback);
		}
		else
		{
			FB.Init(()=>FB.Login("public_profile,user_friends,email,publish_actions", (FBResult result) => {
				if(FB.IsLoggedIn)
				{
					string feedLink = link;
					FB.Feed(string.Empty, feedLink, linkName, linkCaption, linkDescription, picUrl, string.Empty, string.Empty, string.Empty, string.Empty, null, DefaultCallback);
				}
			}));
		}
	}



	/// <summary>
	/// Calls FB.Login each time, whatever the current state, then posts straight to /me/feed.
	/// "picture" is added only for a non-empty picUrl.
	/// </summary>
	public static void FeedByAPi(string message, string mesgUrl, string picUrl, string title)
	{
		var wwwForm = new Dictionary<string, string>();
		wwwForm["message"] = message;
		wwwForm["title"] = title;
		wwwForm["link"] = mesgUrl;

		if(picUrl != null && picUrl.Length > 0)
			wwwForm["picture"] = picUrl;
		FB.Login("public_profile,user_friends,email,publish_actions", (FBResult result) =>
		{
			if(FB.IsLoggedIn)
			{
				FB.API("/me/feed", Facebook.HttpMethod.POST, (FBResult res) => 
				{
				if(res != null){
					Debug.Log ("result " + res.Text );}
				}, wwwForm);
			}
		});

	}
	
	//https://developers.facebook.com/docs/graph-api/reference/v2.4/user/feed   to feed own wall request permisison of publish_actions or manage_pages.
	private static void Feed()
	{
		// Fixed content that FinishLevelShare and LoginCallback post.
		string feedLInk = "www.sellevik.co.jp";
		FB.Feed(string.Empty, feedLInk, "Grotama!", "I completed level xxx", "Level xxx completed.", "http://www.sellevik.co.jp/picture.jpeg", string.Empty, string.Empty, string.Empty, string.Empty, null, DefaultCallback);
	}



	/// <summary>
	/// Passes no callback, which IsNGCheckOK replaces with a no-op, so the outcome is discarded.
	/// </summary>
	public void CheckNGWord(string word)
	{
		StartCoroutine (IsNGCheckOK (this, word, null));
	}


	/// <summary>
	/// Calls callback exactly once. It passes true only when the reply parses, "result" is 1 and
	/// "isNg" is 0; a network error, a parse failure, a missing key or any other value gives false.
	/// </summary>
	public static IEnumerator IsNGCheckOK(MonoBehaviour monoBehaviour, string word, Action<bool> callback)
	{
		if (callback == null) callback = (bool ok) => { };
	        String url = NpAddrController.WORDCHECK_N_URL;
		
		WWWForm postData = new WWWForm();
		postData.AddField("word", word);
		NpWWWPlus www = new NpWWWPlus(url, postData);
		
		yield return monoBehaviour.StartCoroutine(www.send());
		if(www.error != null)
		{
			callback(false);
			yield break;
		}
		
		Dictionary<string, object> res = null;
		try
		{
			res = JsonFx.Json.JsonReader.Deserialize<Dictionary<string, object>> (www.text);
		}
		catch(System.Exception e)
		{
			if (Debug.isDebugBuild)
			{
				NativeDebug.Log("Exception in NG word check " + e);
			}
			callback(false);
			yield break;
		}
		// The casts require the parsed values to be boxed ints.
		if (!res.ContainsKey ("result") || (int)res["result"] != 1)
		{
			callback(false);
			yield break;
		}
		if(!res.ContainsKey("isNg") || (int)res["isNg"] != 0)
		{
			callback(false);
			yield break;
		}
		
		
		callback(true);
	}
}
