/*
 * Lists the player's guild members so the player can pick whom to call to a multiplayer stage.
 * Initialize reads an optional stage id, requires the player's guild, shows the send limit, clears
 * GuildManager's list of selected user ids and requests the member list. A coroutine waits for the
 * opening animation and the request, then builds the list without the player. It creates up to six
 * parts and sets up UIWrapContent to reuse rows. It then asks ChatManager which members are online
 * and marks them Active. Update refreshes the "selected / max" label whenever the selection count
 * changes. OnSendBtn requires at least one selection and opens the confirmation popup, closing
 * this one on "success".
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class PopupGuildMemberCallList : UIWindow
{
	/// <summary>
	/// Key for the stage id in the Initialize data; the value must be a boxed int because it is
	/// cast directly.
	/// </summary>
	public const string INITKEY_CALL_STAGE_ID = "cstageId";

	[SerializeField][Header("ControlActive")] GameObject m_TxtNoBrother;
	[SerializeField] GameObject m_ScrollBarContainer;
	[SerializeField] GameObject m_ScrollViewSystem;

	[Header("SetDepth")]
	[SerializeField] UIScrollView m_scrollView;
	[SerializeField] UIPanel m_scrollBar;

	[Header("CreateChildren")]
	[SerializeField] UIWrapContent m_wrapContent;

	[Header("VariableLabel")]
	[SerializeField] UILabel m_bottomDescriptionLabel;
	[SerializeField] UILabel m_sendLimitLabel;

	bool m_isLock = false;

	int m_callStageId = 0;

	GuildData m_myGuild = null;

	/// <summary>
	/// One parameter dictionary per listed member; m_paramIndex maps a user id to its position here
	/// so the online-status callback can find the entry.
	/// </summary>
	List<Dictionary<string, object>> m_paramList = new List<Dictionary<string, object>>();
	Dictionary<int, int> m_paramIndex = new Dictionary<int, int>();

	/// <summary>
	/// Starts at -1, which never equals a count, so a stored value is always written before any
	/// comparison in Update means anything.
	/// </summary>
	int m_sendCheckedNum = -1;

	/// <summary>
	/// Shorthand for the GuildManager singleton; the do/while(false) wrapper only returns it.
	/// </summary>
	GuildManager GM {	get { do {return Singleton<GuildManager>.Instance;} while(false); }

	}
	//---------------------//

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);

		m_callStageId = 0;
		if (data != null && data.ContainsKey(INITKEY_CALL_STAGE_ID)) {
			// A value of any type other than int makes this cast throw InvalidCastException.
			m_callStageId = (int)data[INITKEY_CALL_STAGE_ID];
		}

		m_myGuild = GuildManager.Instance.GetMyGuild();
		// Calling members needs a guild; without one the popup logs and closes, and the rest of
		// the setup is skipped.
		if (m_myGuild == null) {
			Debug.LogError("Calling for multi but no guild!");
			Hide();
			return;
		}
		if (m_bottomDescriptionLabel != null) {
			m_bottomDescriptionLabel.text = string.Format( UIManager.LocalizeKey("BROTHER_CALL_LIST_ATTENTION"), GM.GUILD_PUSH_CALL_ONCE_MAX );
		}
		UpdateDispSendLimit();
		// Clears selections left from an earlier call so the count starts at zero.
		GM.ClearReqUserIdList();

		RequestGuildMemberList();
		StartCoroutine(WaitForAnimation());
	}
	/// <summary>
	/// APIリクエストの送信
	/// </summary>
	void RequestGuildMemberList()
	{
		m_isLock = true;

		var param = new APIAccessParameter();
		param.m_parameterDictionary = new Dictionary<string, object>{
			{"gdId", m_myGuild.GuildId},
			{"isSelf", true},	// 全員取得したいのでtrue
		};
		APIAgent.Instance.Access(APIAccessId.ID.GUILD_MEMBER_LIST, this, "cbListSuccess", "cbListFail", param);
	}
	/// <summary>
	/// APIリクエストに成功したとき
	/// </summary>
	void cbListSuccess() {
		// Success only releases the lock; WaitForAnimation polls that flag and then builds the
		// list from GuildManager.
		m_isLock = false;
	}
	/// <summary>
	/// APIリクエストに失敗したとき
	/// </summary>
	void cbListFail(object _cbarg = null) {
		// Failure also releases the lock, so the coroutine still goes on to build the list from
		// whatever GuildManager holds.
		m_isLock = false;

		GuildManager.Instance.HandleAPIError(_cbarg, this);
	}

	IEnumerator WaitForAnimation()
	{
		// Waits two frames, then until the animation has stopped and no request is pending, then
		// one more frame, before building the list and checking who is online.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		while(IsAnimationPlaying() || m_isLock) {
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForEndOfFrame();

		CreateBrotherList();

		GetLoginStatus();
	}
	public override void OnFinal()
	{
		base.OnFinal();
	}
	public override void Hide()
	{
		// Hide is refused while the member request is pending.
		if (m_isLock) return;
		base.Hide();
	}
	private void Update()
	{
		// マルチ送信予約数に変化があったときのみ更新するようにしたい
		if (m_sendCheckedNum != GM.CountReqUserIdList()) {
			UpdateDispSendLimit();
		}
	}
	public void OnSendBtn()
	{
		if(m_isLock)return;

		// With nothing selected an error modal is shown and no confirmation is opened.
		if (GM.CountReqUserIdList() <= 0 ) {
			var tModalParam = new Dictionary<string, object> ();
			tModalParam.Add ("Title", UIManager.LocalizeTitleKey("ERROR_BROTHER_PUSH_INVALID_USER_NUM"));
			tModalParam.Add ("Message", UIManager.LocalizeKey("ERROR_BROTHER_PUSH_INVALID_USER_NUM"));
			UIManager.ShowModal ("ModalMessage", tModalParam);
			return;
		}

		Dictionary<string, object> tRequestData = null;
		// The confirmation popup receives no data and closes this list only when its "Response" is
		// "success".
		UIManager.ShowModal ("PopupGuildCallConfirm", tRequestData, (result) => {
			if (result.ContainsKey("Response") && ((string)result["Response"]).Equals("success") ) {
				Hide();
			}
		});
	}
	private void UpdateDispSendLimit()
	{
		m_sendCheckedNum = GM.CountReqUserIdList();
		if (m_sendLimitLabel != null) {
			// The format receives the number selected, then GUILD_PUSH_CALL_ONCE_MAX.
			m_sendLimitLabel.text = string.Format(UIManager.LocalizeKey ("BROTHER_CALL_LIST_ATTENTION_NUMS"), m_sendCheckedNum, GM.GUILD_PUSH_CALL_ONCE_MAX);
		}
	}

	/// <summary>
	/// 兄弟リストの作成
	/// </summary>
	void CreateBrotherList()
	{

		// リスト
		var GuildIds = GM.GetMyGuildMembers(false);
		int cnt = GuildIds.Count;
		// This counts every returned member, including the player's own entry, which is skipped
		// only below.
		if (cnt == 0) {
			m_TxtNoBrother.SetActive (true);
			m_ScrollBarContainer.SetActive (false);
			m_ScrollViewSystem.SetActive (false);
			return;
		} else {
			m_TxtNoBrother.SetActive (false);
			m_ScrollBarContainer.SetActive (true);
			m_ScrollViewSystem.SetActive (true);
		}

		SetPanelDepthByParent(m_scrollView.panel, 1);
		SetPanelDepthByParent(m_scrollBar, 1);


		m_paramList.Clear ();
		m_paramIndex.Clear ();
		foreach (GuildMemberData data in GuildIds) {
			// 自分は送信対象外
			if (data.UserId == masterDataManager.Instance.userDataInfo.UserId) {
				continue;
			}

			Dictionary<string, object> d =	new Dictionary<string, object>{
				{ "GuildMember", data },
				{ "viewType", ListPartGuildMember.VIEW_TYPE.CAN_CALL}
			};
			m_paramList.Add (d);
			// A repeated user id overwrites the earlier mapping, so the later entry wins.
			m_paramIndex[data.UserId] = m_paramList.Count - 1;
		}

		// wrap生成
		const int initMax = 6;
		// Creates at most six parts, each placed itemSize lower than the one before it.
		for (int i = 0; (i < m_paramList.Count) && (i < initMax); i++) {

			var go = UIManager.LoadCommonWidget("ListPartGuildMember", m_paramList[i], m_wrapContent.transform, true);
			GameObject newDisplayedObject = go.gameObject;

			float y = (float)(m_wrapContent.itemSize * -i);
			newDisplayedObject.transform.localPosition = new Vector3(newDisplayedObject.transform.localPosition.x, y);
			// 子の表示チェック
			UpdateSeriesListPart(newDisplayedObject, i, i);
		}

		// onInitializeItemでパラメーターがセットされます
		m_wrapContent.ResetFirstTime();	// これを呼ばないと子要素の初期表示が行われない
		m_wrapContent.onInitializeItem = UpdateSeriesListPart;	// 上記のイベント
		// For 8 listed members minIndex is -7; UpdateSeriesListPart mirrors the negative indices.
		m_wrapContent.minIndex = -(m_paramList.Count - 1);	// サンプルでは 0 - cnt になっているが、なぜか同じ要素が出てくる

		// Unlike the invite list, the threshold here is initMax itself, so six or more entries
		// force the scroll bar on.
		if (m_paramList.Count >= initMax){
			m_wrapContent.forceShowScrollBar = true;	// データ数がinitMax以上の場合のスクロールバー表示ON
		}

		m_wrapContent.InitialSetup();	// wrapコンテントの初期化
	}

	/// <summary>
	/// 子要素のパラメーターをセットする
	/// </summary>
	/// <param name="gobj">Gobj.</param>
	/// <param name="index">Index.</param>
	/// <param name="realIndex">Real index.</param>
	public void UpdateSeriesListPart(GameObject gobj, int index, int realIndex)
	{
		// A negative real index is mirrored (-3 reads entry 3); indices past the end leave the row
		// unchanged.
		realIndex = (realIndex < 0) ?-realIndex : realIndex;
		if ((realIndex >= 0) && (realIndex < m_paramList.Count)) {
			Dictionary<string, object> lparam = m_paramList [realIndex];
			UICommonWidget part = gobj.GetComponent<UICommonWidget> ();
			if (part != null) {
				part.UpdateData (lparam);
			}

		}
	}

	/// <summary>
	/// 現在のGuildMemberのログイン状態をリストに反映する
	/// </summary>
	void GetLoginStatus()
	{
		//ログイン状態チェック
		Action<List<int>> tCheckOnLinePlayersCB = delegate
		(List<int> listuserIds) 
			{
				// Each online id found in m_paramIndex sets Active on the GuildMemberData stored
				// in the parameter entry; unknown ids, including the player's own, are skipped.
				for(int i = 0; i < listuserIds.Count; i++)
				{
					int userid = listuserIds[i];

					if (!m_paramIndex.ContainsKey(userid)) { continue; }
					if (m_paramList [m_paramIndex[userid]] != null && m_paramList [m_paramIndex[userid]].ContainsKey ("GuildMember")) {
						GuildMemberData gmd = (GuildMemberData)m_paramList [m_paramIndex[userid]] ["GuildMember"];
						if (gmd != null) {
							gmd.Active = true;
						}
					}
				}

			};

		//	ログイン状態チェック
		Singleton<ChatManager>.Instance.GetOnlineGuildMember(tCheckOnLinePlayersCB);
	}
}
