/*
 * Wraps a generic Facebook manager as a resident singleton that owns a friend pool, records login
 * state and merges ranking responses into the pool. Instance builds one GameObject that carries
 * both this manager and a GrotamaFBFriendPool, and links them through FriendPool. The connect and
 * disconnect callbacks store the reported logged_in flag in PlayerPrefs, and a connect response
 * also refreshes the pool entry flagged as the player. Ranking and share requests keep the
 * caller's callback in a field until the matching response callback fires, then clear it. Logout
 * empties the pool and the ranking list before it disconnects and logs out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook;

public class GrotamaFB : FacebookManager<GrotamaFriendInfo> {
	private Texture m_playerIcon; //!< 自分のアイコン
	public Texture playerIcon { get { return m_playerIcon; } }
	public List<FacebookFriendHolder> FacebookFriendsList;

	// 初期化します
	public void Init() {
		RequestInit(callback_init);
	}

	void callback_init(Dictionary<string, object> dict) {
		if (IsLoggedIn) {
		}
	}

	public void Login(System.Action<Dictionary<string, object>> callback = null) {
		// The internal login callback runs first, so a connect may already be requested before the
		// caller's callback sees the login result.
		RequestLogin(d => { callback_login(d); if (callback != null) { callback(d); } });
	}

	void callback_login(Dictionary<string, object> d) {
		// The connect step is requested only when FB still reports not logged in after login;
		// passing null selects callback_connect.
		if (!FB.IsLoggedIn) {
			RequestConnect(null);
		}
	}

	void callback_bg_friend(Dictionary<string, object> dict) {

	}

	// Facebookのモジュールをすべてリセット
	public void Logout() {
		FriendPool.Clear();
		RankingList.Clear();
		RequestDisconnect(null);
		RequestLogout();
	}

	private static GrotamaFB instance_;
	public static GrotamaFB Instance
	{
		get
		{
			// Creation runs under a lock and depends on go_, so the first access builds one
			// resident GameObject with both components and later calls return that same manager.
			lock(padlock)
			{
				if (go_ == null)
				{
					go_ = new GameObject("RESIDENT::GrotamaFacebookManager");
					instance_ = go_.AddComponent<GrotamaFB>();
					instance_.FriendPool = go_.AddComponent<GrotamaFBFriendPool>();
				}
				return instance_;
			}
		}
	}
	private static GameObject go_ = null;
	private static readonly object padlock = new object();

	public GrotamaFBFriendPool FriendPool {
		set { friend_pool_ = value; }
		// The base class keeps the pool in friend_pool_; the getter casts it back to the concrete
		// pool type.
		get { return (GrotamaFBFriendPool)friend_pool_; }
	}

	// ログインします
	public override void RequestConnect(System.Action<Dictionary<string, object>> callback) {
		// A null callback selects the default handler, which stores the login state and refreshes
		// the player's pool entry; a caller-supplied callback replaces that handler entirely.
		if (callback == null) {
			base.RequestConnect(callback_connect);
		}
		else {
			base.RequestConnect(callback);
		}
	}
	
	void callback_connect(Dictionary<string, object> response) {
		object val;
		if (response.TryGetValue("logged_in", out val)) {
			bool ret = Convert.ToBoolean(val);
			
			// Stored as 1 or 0 under this exact key; callback_disconnect writes the same key.
			PlayerPrefs.SetInt("facebook_logine_state", ret == true ? 1 : 0);
			if (response.TryGetValue("response", out val)) {
				FriendPool.replaceMe((Dictionary<string, object>)val);
			}
		}
	}
    
	// ログアウトします
	public override void RequestDisconnect(System.Action<Dictionary<string, object>> callback)
	{
		if (callback == null) {
			base.RequestDisconnect(callback_disconnect);
		}
		else {
			base.RequestDisconnect(callback);
		}
	}

	void callback_disconnect(Dictionary<string, object> response)
	{
		object val;
		if (response.TryGetValue("logged_in", out val)) {
			bool ret = Convert.ToBoolean(val);

			PlayerPrefs.SetInt("facebook_logine_state", ret == true ? 1 : 0);
		}
	}

   
	System.Action<System.Object> cb_getranking_;


	// ランキングの取得
	public void RequestGetRanking(int area, int charms, System.Action<System.Object> callback = null, GameObject go = null)
	{
		// Only the callback is stored here; callback_ranking later invokes it and clears it.
		cb_getranking_ = callback;
	}
	void callback_ranking(Dictionary<string, object> user_data)
	{
		if (listRanking_ == null) {
			listRanking_ = new List<long>();
		}
		// A null response returns before the callback runs, so the callback stays stored for the
		// next ranking response.
		if (user_data == null) {
			return;
		}
		// The list is rebuilt from scratch on each response, in response order.
		listRanking_.Clear();
		
		object response_text;
		if (user_data.TryGetValue("response", out response_text)) {
			object[] ranking_list = ((object[])(response_text));
			long myid = System.Convert.ToInt64(FB.UserId);
			
			if (0 < ranking_list.Length) {
				Dictionary<string, object>[] objlist = (Dictionary<string, object>[])response_text;
				foreach (Dictionary<string, object> userdata in objlist) {
					object obj_user_id;
					if (userdata.TryGetValue("fb_user_id", out obj_user_id)) {
						long user_id = System.Convert.ToInt64(obj_user_id);
						GrotamaFriendInfo friend = FriendPool.GetFriend(user_id);
						// Known users take only the ranking fields, while unknown users are fully
						// imported and added to the pool; either way each entry with an fb_user_id
						// is appended to the ranking list.
						if (friend != null) {
							friend.importRanking(userdata);
							friend.SetIsMe(myid);
						}
						else {
							friend = new GrotamaFriendInfo();
							friend.reimportAll(userdata);
							friend.SetIsMe(myid);
							FriendPool.AddFriend(friend);
						}
						listRanking_.Add(friend.FbUserId);
					}
				}
			}
		}
		if (cb_getranking_ != null) { 
			// The callback receives an empty string, not the ranking data; callers read
			// RankingList instead.
			cb_getranking_(string.Empty);
		}
		cb_getranking_ = null;
	}


	//--------------------------------------------------

	public void RequestLetsPlayShare(string message, System.Action<System.Object> callback = null)
	{
		Login(null); //reqLogin->reqShare

		cb_shareLetsPlay_ = callback;
		if (FB.IsLoggedIn)
		{
		}
	}

	void callback_letsPlayShare(Dictionary<string, object> response)
	{
		if (FB.IsLoggedIn) {
			object val;

			bool ret = false;
			if (response.TryGetValue("result", out val) && System.Convert.ToBoolean(val)) {
				ret = true;
			}
			if (cb_shareLetsPlay_ != null) { cb_shareLetsPlay_(ret); }
		}
		// Cleared whether or not the callback ran, so a response that arrives while logged out
		// drops the callback.
		cb_shareLetsPlay_ = null;
	}
	System.Action<System.Object> cb_shareLetsPlay_;

	List<long> listRanking_;
	public List<long>  RankingList {
		get {
			if (listRanking_ == null) {
				listRanking_ = new List<long>();
			}
			return listRanking_; 
		}
	}

	protected override void  callback_get_friend_list()
	{
		long myid = System.Convert.ToInt64(FB.UserId);
		// After the friend list loads, the player's own entry, if present, is flagged through
		// SetIsMe.
		GrotamaFriendInfo myinfo = FriendPool.GetFriend(myid);
		if (myinfo != null) {
			myinfo.SetIsMe(myid);
		}
	}
}
	
public class GrotamaFBFriendPool : FacebookFriendPool<GrotamaFriendInfo> {
	public void requestDownloadPicture(long friend_id, System.Action<Dictionary<string, object>> callback = null, GameObject go = null) {
		GrotamaFriendInfo friend = listFriends_[friend_id];
		friend.requestDownloadPicture(this, callback, go);
	}

	public void replaceMe(Dictionary<string, object> dict) {
		// Only the first entry flagged IsMe is reimported; if none is flagged, a new entry is
		// built from dict and marked with the current Facebook user id.
		foreach (KeyValuePair<long, GrotamaFriendInfo> f in listFriends_) {
			if (f.Value.IsMe) {
				f.Value.reimportAll(dict);
				return;
			}
		}
		GrotamaFriendInfo friend = new GrotamaFriendInfo();
		friend.reimportAll(dict);
		friend.SetIsMe(System.Convert.ToInt64(FB.UserId));
		AddFriend(friend);
	}

	private static GrotamaFBFriendPool instance_ = null;
	public static GrotamaFBFriendPool Instance {
		get {
			lock (padlock) {
				return instance_;
			}
		}
	}
	private static readonly object padlock = new object();
	protected override void Awake() {
		base.Awake();
		// Instance returns null until a pool's Awake has run, and after that it returns the pool
		// that awakened most recently.
		instance_ = this;
	}

}
