/*
 * Shows the guilds that have invited the player in a scrolling list whose rows are reused as it
 * scrolls. Initialize raises the depth of the scroll panels and requests the invite list. While
 * that request is in flight, m_isLock makes Hide do nothing. On success, LoadList reads the
 * invites from GuildManager, resets its invite counters and builds one parameter dictionary per
 * guild. It then creates up to four list parts and gives UIWrapContent the UpdateSeriesListPart
 * callback to refill reused rows. Each part reports back through CbPartChange, which either
 * requests the list again or closes the popup with "ToGuild" set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using JsonFx.Json;

public class PopupGuildInviteList : UIWindow
{
	[SerializeField] UIPanel m_scrollPanel;
	[SerializeField] UIPanel m_scrollBarPanel;
	[SerializeField] UIWrapContent m_wrapContent;

	bool m_isLock = false;	// ロック中(閉じない)

	/// <summary>
	/// One parameter dictionary per invite, in list order, rebuilt by each LoadList; a row's real
	/// index selects its entry.
	/// </summary>
	List<Dictionary<string, object>> m_paramList;

	public override void Initialize (Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);

		SetPanelDepthByParent(m_scrollPanel, 1);
		SetPanelDepthByParent(m_scrollBarPanel, 2);

		RequestInviteGuildList();
	}

	public override void Hide ()
	{
		// Hide is refused while a request is pending, so the list cannot close under its own API
		// callbacks.
		if(m_isLock) {return;}
		base.Hide();
	}

	//=====================================================
	// リクエスト/レスポンス
	//=====================================================
	void RequestInviteGuildList() {
		m_isLock = true;
		// The callbacks are named by string, so renaming cbListSuccess or cbListFail breaks the
		// response path.
		APIAgent.Instance.Access(APIAccessId.ID.GUILD_USER_INVITE_LIST, this, "cbListSuccess", "cbListFail");
	}

	/// <summary>
	/// Calls to this method are removed at compile time unless the DEBUG_GUILD_INVITE_LIST symbol
	/// is defined.
	/// </summary>
	[System.Diagnostics.Conditional("DEBUG_GUILD_INVITE_LIST")]
	void _DebugLog(object message)
	{
		Debug.Log("<color=#ad22e6ff>[GuildInviteList]" + message + "</color>");
	}

	void cbListSuccess() {
		m_isLock = false;
		LoadList();
	}
	void cbListFail() {
		// The lock is released before Hide; otherwise Hide would return early and the popup would
		// stay open after a failure.
		m_isLock = false;
		Hide();
	}

	//=====================================================
	// 表示/操作
	//=====================================================

	/// <summary>
	/// リスト読み込み
	/// </summary>
	void LoadList(){

		var list = GuildManager.Instance.GetInviteMeGuildList();
		int cnt = list.Count;

		// The counters are written before the empty check, so an empty result still stores a count
		// of zero.
		Singleton<GuildManager>.Instance.InviteCntForMe = cnt;
		Singleton<GuildManager>.Instance.NewInviteCntForMe = 0;

		if(cnt <= 0) {
			Hide();
			return;
		}


		// リスト
		m_paramList = new List<Dictionary<string, object>>();
		for (int i = 0; i< list.Count; i++){
			m_paramList.Add(new Dictionary<string, object>{
				{"GuildData" , list[i] },
				{"viewType" , ListPartGuild.VIEW_TYPE.REPLY_LIST},
				{"callbackInt", new Action<int> (CbPartChange)}
			});
		}

		// 子要素を削除
		for (int i = m_wrapContent.transform.childCount - 1; i >= 0; i--) {
			var go = m_wrapContent.transform.GetChild(i);
			go.parent = null;
			GameObject.Destroy(go.gameObject);
		}

		// wrap生成
		const int initMax = 4;
		// Creates at most four parts, stacked downward; with 10 invites they sit at y = 0,
		// -itemSize, -2·itemSize and -3·itemSize.
		for (int i = 0; (i < m_paramList.Count) && (i < initMax); i++) {
			var obj = UIManager.LoadCommonWidget("ListPartGuild", m_paramList[i], m_wrapContent.transform, true);
			GameObject newDisplayedObject = obj.gameObject;

			float y = (float)(m_wrapContent.itemSize * -i);
			newDisplayedObject.transform.localPosition = new Vector3(newDisplayedObject.transform.localPosition.x, y);
			// 子の表示チェック
			UpdateSeriesListPart(newDisplayedObject, i, i);
		}

		// onInitializeItemでパラメーターがセットされます
		m_wrapContent.ResetFirstTime();
		m_wrapContent.onInitializeItem = UpdateSeriesListPart;

		// The index range grows downward; for 10 invites minIndex is -9, and UpdateSeriesListPart
		// turns those negative indices back into positive ones.
		m_wrapContent.minIndex = -(m_paramList.Count - 1);
		// The threshold is initMax - 1, so three or more invites force the scroll bar on.
		if (m_paramList.Count >= (initMax - 1)){
			m_wrapContent.forceShowScrollBar = true;
		}

		m_wrapContent.InitialSetup();

		m_scrollPanel.gameObject.GetComponent<UIScrollView>().ResetPosition();
	}

	/// <summary>
	/// 子要素のパラメーターをセットする
	/// </summary>
	/// <param name="gobj">Gobj.</param>
	/// <param name="index">Index.</param>
	/// <param name="realIndex">Real index.</param>
	public void UpdateSeriesListPart (GameObject gobj, int index, int realIndex)
	{
		// A negative real index is mirrored, so -2 reads entry 2; indices past the end leave the
		// row unchanged.
		realIndex = (realIndex < 0) ?-realIndex : realIndex;
		if (realIndex >= 0  && realIndex < m_paramList.Count) {
			var lparam = m_paramList[realIndex];
			var part = gobj.GetComponent<UICommonWidget>();
			if(part != null){
				part.UpdateData(lparam);
			}
		}
	}
	public void CbPartChange(int _cbType)
	{
		// Part callbacks are ignored while a list request is pending.
		if(m_isLock) return;
		var cbType = (ListPartGuild.CB_TYPE)_cbType;

		if(cbType == ListPartGuild.CB_TYPE.DATACHG){
			// DATACHG reloads the invites from the server; GUILDCHG closes the popup with
			// "ToGuild" = true for the caller.
			RequestInviteGuildList();

		}else if(cbType == ListPartGuild.CB_TYPE.GUILDCHG){
			AddToReturnData("ToGuild", true);
			Hide();
		}
	}
}
