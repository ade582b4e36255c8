/*
 * Shows one information entry in a web view and picks which footer buttons to show from the
 * entry's category, its event type and flags the caller puts in the data dictionary. Initialize
 * finds the entry, marks it opened and tells the server, then makes a chain of SwitchButtonType
 * calls in which the last one decides, and finally passes the dictionary, now holding url and
 * title, to the base web window. The action button runs OnKaifengPresent, which either sends a
 * prize-receive request or moves to a gacha, event, trade or shop view. m_isLock is shared by
 * Hide, the server callbacks and OnKaifengPresent to stop a second action or a close while work is
 * pending. A "NextModal" action in the data is either handed to the next modal or invoked from
 * OnFinal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ModalNewsInfo : ModalWebWindow
{
    /// <summary>
    /// When any prize of the entry has this asset category, the receive request in OnKaifengPresent
    /// also sends it as m_prizeCategory.
    /// </summary>
    private const int PRESENT_ASSET_CATEGORY_ID = 12;

    [SerializeField]
    protected UILabel dialogDate;

    [SerializeField]
    protected UISprite btnSprite;

    [SerializeField]
    private GameObject ReceiveBtn;

    [SerializeField]
    private GameObject SkillEventBtn;

    [SerializeField]
    private GameObject m_closeBtn;

    [SerializeField]
    private GameObject m_twinBtn;

    [SerializeField]
    private GameObject m_gachaBtn;

    [SerializeField]
    protected UILabel m_twinLabel;

	// 「とじる」ボタンの Pending制御用オブジェクト
	[SerializeField]
	private List<GameObject> m_closeBtnList;

    /// <summary>
    /// True when the entry has prizes to receive, which sends OnKaifengPresent down the
    /// receive-request path. OpnePresentResult clears it.
    /// </summary>
    private bool isKaifeng;
    /// <summary>
    /// Guard shared by Hide, OnKaifengPresent and the server callbacks. Once set, Hide and
    /// OnKaifengPresent return at once until a callback or branch releases it.
    /// </summary>
    protected bool m_isLock = false;
    private informationListItem m_infoItem;
    private int m_eventType;
    private int m_eventId;
    /// <summary>
    /// True while closing is delayed. OnBack is refused until EnableCloseButtonDelay finishes and
    /// clears it.
    /// </summary>
    private bool m_isDelayClose = false;
    /// <summary>
    /// Set only for login-bonus entries that have prizes. It adds the isLoginBounus flag to the
    /// PopupNewsPresent data.
    /// </summary>
    private bool isCategoryLogin;

    public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
    {
        // An empty dictionary is used instead of null, so the url and title writes and the key
        // checks below still work.
        if (data == null)
            data = new Dictionary<string, object>();

        m_infoItem = UIUtil.GetData<informationListItem>(data, "infoItem", null);

        // Falls back to the user's information list by index; -1 means no index. For example,
        // index 3 with three items fails the length check and leaves m_infoItem null, so the whole
        // setup block is skipped.
        int index = UIUtil.GetData<int>(data, "index", -1);
        if (m_infoItem == null && (index >= 0) && masterDataManager.Instance.userEtcData.informationListItems.Length > index) {
            m_infoItem = masterDataManager.Instance.userEtcData.informationListItems[index];
        }
        if (m_infoItem != null) {
            m_isDelayClose = m_infoItem.IsSetting(informationListItem.InfoSettings.IS_DELAY_CLOSE_BUTTON);

            // Only logs. m_url is still built from the empty path.
            if (string.IsNullOrEmpty(m_infoItem.InfoViewPath)) {
                Debug.LogError("InfoViewPathが空 informationId:" + m_infoItem.InformationId);
            }
            m_url = APIAgent.Instance.FixPath(m_infoItem.InfoViewPath);

            // モーダルのタイトルを変更
            if(dialogTitle != null) {
                dialogTitle.text = m_infoItem.Title;
            }

            // モーダルの日時を変更
            if(dialogDate != null) {
                // OpenTime is a string that is parsed as a Unix timestamp, so a non-numeric value
                // makes long.Parse throw here.
                dialogDate.text = GlobalTime.GetLocalDateFromUnixTimestamp(long.Parse(m_infoItem.OpenTime)).ToString("MM/dd HH:mm");
            }

            // Only entries without prizes are marked opened here. Entries with prizes stay new
            // until the receive succeeds in OpnePresentResult.
            if (m_infoItem.PrizeReceiveIds.Length <= 0 && m_infoItem.IsNew) {
                m_infoItem.IsNew = false; // ローカルnewなしにセット
                m_infoItem.WasOpened = true;

                // サーバーに開封通知
                UserEtcData userEtcData = masterDataManager.Instance.userEtcData;
                // Runs after IsNew is cleared, so the recount leaves this entry out.
                userEtcData.ResetUnConfirmCnt(); // NEW数が0になるため、NEWデータ数再算出

                APIAccessParameter a = new APIAccessParameter();
                a.m_nPresentRecieveType = 3; //開封だけの処理

                // Forced popups send the open notice at once and hold the lock until
                // OpenInfoSuccess or OpenInfoFail releases it. Other entries only reserve the
                // access with no callbacks, so the lock is never set.
                if (m_infoItem.ForcePopupFlg) {
                    m_isLock = true; // 実行中ロック

                    APIAgent.Instance.Access(APIAccessId.ID.INFORMATION_GET_PRESENT, this,
                        "OpenInfoSuccess", "OpenInfoFail", a);
                } else {
                    APIAgent.Instance.ReserveAccess(APIAccessId.ID.INFORMATION_GET_PRESENT, a,
                        null, null, null);
                }
            }

            string btnText = string.Empty;
            // The first matching branch wins, and having prizes outranks every category. A
            // login-bonus entry with prizes therefore gets the twin "receive" button, not Close.
            if (m_infoItem.PrizeReceiveIds.Length > 0) {
                isKaifeng = true;
                SwitchButtonType(BUTTON_TYPE.Twin);

                // Throws if the twin button has no AllowBtn/T_AllowBtn child with a UILabel.
                UILabel btnLabel = m_twinBtn.transform.FindChild("AllowBtn/T_AllowBtn").gameObject.GetComponent<UILabel>();
                btnLabel.text = UIManager.LocalizeKey("NEWS_RECEIVE", "受け取る");

                if (m_infoItem.CategoryType == ((int)InformationConst.ET_CATEGORY.LOGIN_BONUS)) {
                    isCategoryLogin = true;
                }

            } else if (m_infoItem.CategoryType == ((int)InformationConst.ET_CATEGORY.GACHA)) {

                SwitchButtonType(BUTTON_TYPE.Twin);
                if(m_twinLabel != null) {
                    m_twinLabel.text = UIManager.LocalizeKey("SUMMON_SELECT_BTN");
                }
            }
            else if (m_infoItem.CategoryType == ((int)InformationConst.ET_CATEGORY.GACHA_PICKUP))
            {
                // A pickup entry gets the gacha button only when it was force-opened. The later
                // check at the pickup block repeats the test after the other overrides and
                // otherwise forces Close.
                if (UIUtil.GetData<bool>(data, "isForceOpend", false))
                { // 強制表示中で、中から押したなら強制表示解除できるボタンにする
                    SwitchButtonType(BUTTON_TYPE.Gacha);
                }
            }
            else if (m_infoItem.CategoryType == ((int)InformationConst.ET_CATEGORY.EVENT)) {
                // Event entries get the twin button only when the current screen is the world map.
                // Elsewhere they get Close.
                if (UIManager.CurrentScreen().GetType() == typeof(ScreenWorldMap)) {
                    SwitchButtonType(BUTTON_TYPE.Twin);
                    m_twinLabel.text = UIManager.LocalizeKey("EVENT_SELECT_BTN");
                } else {
                    SwitchButtonType(BUTTON_TYPE.Close);
                }
            }
            else if (m_infoItem.CategoryType == ((int)InformationConst.ET_CATEGORY.PVP_ROOM))
            {
                SwitchButtonType(BUTTON_TYPE.Twin);
                if (m_twinLabel != null)
                {
                    m_twinLabel.text = UIManager.LocalizeKey("PVP_TOP_BTN_TREAD");
                }
            }
            else if (m_infoItem.CategoryType == ((int)InformationConst.ET_CATEGORY.PRESENT_IMPLEMENTED))
            {
                SwitchButtonType(BUTTON_TYPE.Twin);
                if (m_twinLabel != null)
                {
                    m_twinLabel.text = UIManager.LocalizeKey("TO_SHOP");
                }
            }
            else {
                SwitchButtonType(BUTTON_TYPE.Close);
            }

            // btnText is not reassigned on any path above, so this writes an empty string to the
            // label.
            if (btnIDX0_Text != null) {
                btnIDX0_Text.text = btnText;
            }

            // From here the caller's flags override the category choice in order: EventType,
            // IsMulti, the pickup recheck, OnlyUrl, then btnClose. For example, a prize entry with
            // EventType SKILL_EVENT ends up showing the skill-event button.
            m_eventType = UIUtil.GetData<int>(data, "EventType", 0);
            if (m_eventType != 0)
            {
                SwitchWithEvenType(m_eventType);
            }

            //ガチャ説明-探索から始めてたら別のガチャ開始
            if (UIUtil.GetData<bool>(data, "IsMulti", false))
            {
                SwitchButtonType(BUTTON_TYPE.Close);
            }

            m_eventId = UIUtil.GetData<int>(data, "EventID", 0);

            // そのままとじるにしてしまうと、やるきゲージ問題がおこる
            if (data != null && data.ContainsKey("CloseToBrother") && m_closeBtn != null) {
                Transform target = m_closeBtn.transform.FindChild("T_CloseBtn");
                if(target != null) {
                    UIUtil.UILabel_SetText(target.gameObject, UIManager.LocalizeKey("BROTHER_HINT_TO_TOP"));
                }
            }
            
            if (m_infoItem.CategoryType == ((int)InformationConst.ET_CATEGORY.GACHA_PICKUP))
            {
                if (!UIUtil.GetData(data, "isForceOpend", false)) { // 強制表示ではないなら、ガチャボタンじゃなく、とじる
                    SwitchButtonType(BUTTON_TYPE.Close);
                }
            }

            // Written back so that the OnlyUrl check below passes for resolved entries and so that
            // base.Initialize receives them.
            data["url"] = m_url;
            data["title"] = m_infoItem.Title;
        }

        // When no entry was resolved, OnlyUrl callers must supply url and title themselves, or the
        // date stays visible and the buttons are left as they were.
        if (data.ContainsKey("OnlyUrl") && data.ContainsKey("url") && data.ContainsKey("title")) {
            SwitchButtonType(BUTTON_TYPE.Close);
            if(dialogDate != null) {
                dialogDate.gameObject.SetActive(false);
            }
        }

        // btnClose is applied after the base setup, so it overrides every earlier button choice.
        base.Initialize(data, cb);

        if (UIUtil.GetData<bool>(data, "btnClose", false)) {
            SwitchButtonType(BUTTON_TYPE.Close);
        }

        // noDelay skips the delay. Otherwise the close buttons stay disabled for the configured
        // number of seconds.
        if (m_isDelayClose && !UIUtil.GetData<bool>(data, "noDelay", false)) {
            StartCoroutine(EnableCloseButtonDelay(
                masterDataManager.Instance.infoCloseDelaySec));
        }
    }

    /// <summary>
    /// Maps an event type to a button set. Any type not listed falls to Close.
    /// </summary>
    private void SwitchWithEvenType(int _eventType)
    {
        EventData.EVENT_TYPE type= (EventData.EVENT_TYPE)_eventType;
        switch (type)
        {
            case EventData.EVENT_TYPE.MULTI_PLAY:
            case EventData.EVENT_TYPE.EXTERNAL_LINK:
            case EventData.EVENT_TYPE.HIDDEN_TREASURE:
            case EventData.EVENT_TYPE.SOLO_EVENT:
            case EventData.EVENT_TYPE.BORG_EVENT:
            case EventData.EVENT_TYPE.ORDEAL_EVENT:
                SwitchButtonType(BUTTON_TYPE.Close);
                break;
            case EventData.EVENT_TYPE.SKILL_EVENT:
                SwitchButtonType(BUTTON_TYPE.SkillEvent);
                break;
            case EventData.EVENT_TYPE.TOWER_MAP:
                if (UIManager.CurrentScreen().GetType() == typeof(ScreenWorldMap))
                {
                    SwitchButtonType(BUTTON_TYPE.Twin);
                    m_twinLabel.text = UIManager.LocalizeKey("EVENT_SELECT_BTN");
                }
                else {
                    SwitchButtonType(BUTTON_TYPE.Close);
                }

                break;
            // Shows the twin button without changing its label, so it keeps whatever text it
            // already had.
            case EventData.EVENT_TYPE.NEW_HIDDEN_TREASURE:
                SwitchButtonType(BUTTON_TYPE.Twin);
                break;
            default:
                SwitchButtonType(BUTTON_TYPE.Close);
                break;
        }
    }

    /// <summary>
    /// Adds the igShowModal flag to the data returned to whoever opened this modal.
    /// </summary>
    public void ignoreShowModalAtReturnCallback() {
        AddToReturnData("igShowModal", true);
    }

    /// <summary>
    /// Back is refused for pickup entries, and for delayed-close entries until the delay ends.
    /// </summary>
    public override void OnBack() {
        if (m_infoItem != null && m_infoItem.CategoryType == (int)InformationConst.ET_CATEGORY.GACHA_PICKUP) {
            return; // こいつで戻れなくする
        }

        if (m_isDelayClose) {
            return; // とじれないようにする
        }

        base.OnBack();
    }

    /// <summary>
    /// Setting the lock makes a repeated Hide a no-op. Branches of OnKaifengPresent call base.Hide
    /// directly, because they already hold the lock.
    /// </summary>
    public override void Hide() {
        if (m_isLock) {
            return; // 演出パラメータのサーバー送信中だった場合はモーダルを閉じない.
        }

        m_isLock = true;
        base.Hide();
    }

    /// <summary>
    /// Runs the pending NextModal action with null, but not during a screen transition or a forced
    /// destroy. Branches that pass the action to another modal set it to null first, so it is not
    /// run twice.
    /// </summary>
    public override void OnFinal() {
        base.OnFinal();

        if (!UIManager.IsInTransition() && !IsForceDestroy) {
            if (m_data != null && m_data.ContainsKey("NextModal")) {
                var nextAction = (System.Action<Dictionary<string, object>>)m_data["NextModal"];
                if (nextAction != null) {
                    nextAction(null);
                }
            }
        }
    }
    

    /// <summary>
    /// Opens the skill-event popup for the EventID from the init data and closes this modal without
    /// checking the lock.
    /// </summary>
    public void OnEventMonsterList()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("EventID", m_eventId);
        UIManager.ShowModal("PopupSkillEvent", data);
        base.Hide();
    }

    /// <summary>
    /// Handler for the action button. The lock taken here is released only by the branches that
    /// stay usable or move elsewhere: the error callback, event, trade and shop.
    /// </summary>
    public void OnKaifengPresent()
    {
        if (m_isLock)
            return; // 多重処理防止
        m_isLock = true;

		// 開封直前にNEWを消す
		if (m_infoItem != null && m_infoItem.InformationId == masterDataManager.Instance.cm70GachaInfoId) {
			m_infoItem.IsNew = false;
		}

        // Receive type 2 asks for every id in PrizeReceiveIds. The web view is closed before the
        // request, and KaifengError opens it again on failure.
        if (isKaifeng) {
            GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK);
            APIAccessParameter a = new APIAccessParameter();
            a.m_nInformationId = m_infoItem.InformationId;
            a.m_nPresentRecieveType = 2;
            a.m_naPresentRecieveIds = m_infoItem.PrizeReceiveIds;
			bool hasResource = false;
			// Stops at the first match. For example, if the second prize has category 12, the loop
			// ends there and the request carries category 12.
			for (int i = 0; i < m_infoItem.PrizeDataArray.Length; i++) {
				if(m_infoItem.PrizeDataArray [i].assetCategoryId == PRESENT_ASSET_CATEGORY_ID){
					hasResource = true;
					break;
				}
			}

			//プレゼントが入っている場合のみ
			if (hasResource) {
				a.m_prizeCategory = PRESENT_ASSET_CATEGORY_ID;
			}

            CloseWeb();
            APIAgent.Instance.Access(APIAccessId.ID.INFORMATION_GET_PRESENT, this,
                "OpnePresentResult", "KaifengError", a);
        }
        else if(m_infoItem.CategoryType == ((int)InformationConst.ET_CATEGORY.GACHA) ||
                m_infoItem.CategoryType == ((int)InformationConst.ET_CATEGORY.GACHA_PICKUP)) {

            var data = new Dictionary<string, object>();

            //ガチャトップ画面へ
            var gachaId = masterDataManager.Instance.gachaData.GetDefaultIndexByThemeId(m_infoItem.LinkCategoryType);
            if (masterDataManager.Instance.gachaData.gachaLists.ContainsKey(gachaId)) {
                data.Add("GachaIndex", gachaId);
                AddToReturnData("GachaIndex", gachaId);
            } else {
                // お知らせボックス画面などのキーを伝搬.
                if (m_data.ContainsKey("GachaIndex")) {
                    AddToReturnData("GachaIndex", (int)m_data["GachaIndex"]);
                }
                data = null;
            }

            if (data != null) {
                if (m_infoItem.CategoryType == (int)InformationConst.ET_CATEGORY.GACHA_PICKUP)
                { // pickupガチャなら強制表示中かどうかをとっとく
                    data.Add("fromForceGachaInfo", true); // 強制表示していたお知らせ詳細からのガチャ画面遷移中か否か
                }
                data.Add("informationId", m_infoItem.InformationId);
            }

            UIManager.ChangeScreen("ScreenGachaTop", data);
            DataAgent.Instance.ResetWorldInitTimer();
            DataAgent.Instance.ResetTowerInitTimer();
            base.Hide();
        }
        else if(m_infoItem.CategoryType == ((int)InformationConst.ET_CATEGORY.EVENT)) {
            // 世界任務に飛ぶ時は
            System.Action<Dictionary<string, object>> nextAction = null;
            // The action is taken and cleared before HideAllModals, so OnFinal does not also
            // invoke it. The event list then receives it as its own callback.
            if (m_data.ContainsKey("NextModal")) {
                nextAction = (System.Action<Dictionary<string, object>>)m_data["NextModal"];
                m_data["NextModal"] = null;
            }

            //モーダルを閉じてから遷移する.
            m_isLock = false;
            UIManager.HideAllModals();

            // The event list is shown only when the world map is the current screen.
            if (UIManager.CurrentScreen().GetType() == typeof(ScreenWorldMap)) {
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("WorldQuestData", masterDataManager.Instance.worldQuestData);
                UIManager.ShowModal("PopupEventList", param, nextAction);
            }
        }
        else if (m_infoItem.CategoryType == ((int)InformationConst.ET_CATEGORY.PVP_ROOM))
        {
            m_isLock = false;
            // A second trade popup is not opened if one already exists. Its Type comes from the
            // entry's LinkCategoryType.
            if (UIManager.GetWindowLike("PopupTrade") == null)
            {
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("Type", m_infoItem.LinkCategoryType);
                if (m_data.ContainsKey("NextModal"))
                {
                    System.Action<Dictionary<string,object>> nextAction = (System.Action<Dictionary<string, object>>)m_data["NextModal"];
                    m_data["NextModal"] = null;
                    UIManager.ShowModal("PopupTrade",param,nextAction);
                }
                else
                {
                    UIManager.ShowModal("PopupTrade", param);
                }
                
            }
            base.Hide();
        }
        else if (m_infoItem.CategoryType == ((int)InformationConst.ET_CATEGORY.PRESENT_IMPLEMENTED))
        {
            // Closes this modal and opens the shop on its recommended list, then releases the
            // lock.
            base.Hide();
            Dictionary<string, object> param = new Dictionary<string, object>();
            param["ShopType"] = PopupShop.SHOP_LIST_TYPE.RECOMMEND;
            UIManager.ShowModal("PopupShop", param);
            m_isLock = false;

        }
        else {
            // Entries of any other category just play the cancel sound and close.
            GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_CANCEL);
            base.Hide();
        }
    }

/// <summary>
/// お知らせの受け取り結果
/// </summary>
    private void OpnePresentResult() {
        // Runs after a successful receive. It shows the present result popup, handing on NextModal
        // as that popup's callback, then updates the local list and the new count.
        isKaifeng = false;
        Dictionary<string, object> data = new Dictionary<string,object>();
        if(isCategoryLogin){
            data.Add("isLoginBounus",1);
        }
        if (m_data.ContainsKey("NextModal")) {
            var nextAction = (System.Action<Dictionary<string, object>>)m_data["NextModal"];
            m_data["NextModal"] = null;
            UIManager.ShowModal("PopupNewsPresent", data, nextAction);
        }
        else {
            UIManager.ShowModal("PopupNewsPresent",data);
        }
        base.Hide();

        // Success時処理
        if (m_data.ContainsKey("callback")) {
            var action = (System.Action)m_data["callback"];
            action();
        } else {
            int index = (int)m_data["index"];
            masterDataManager.Instance.userEtcData.informationListItems[index].IsNew = false;
            masterDataManager.Instance.userEtcData.informationListItems[index].PrizeReceiveIds = new int[0];
        }

        if (m_data.ContainsKey("CheckOpen")) {
            var action = (System.Action)m_data["CheckOpen"];
            action();
        }

        // Recounts after IsNew was cleared above.
        UserEtcData userEtcData = masterDataManager.Instance.userEtcData;
        userEtcData.ResetUnConfirmCnt();
    }
    /// <summary>
    /// Opens the web view again with an empty string and releases the lock, so the user can press
    /// receive again.
    /// </summary>
    void KaifengError() {
        OpenWeb(string.Empty);
        m_isLock = false;
    }
    /// <summary>
    /// OpenInfoSuccess and OpenInfoFail both only release the lock taken for a forced popup's open
    /// notice, whatever the result.
    /// </summary>
    void OpenInfoSuccess() {
        m_isLock = false;
    }
    void OpenInfoFail() {
        m_isLock = false;
    }
    private enum BUTTON_TYPE {
        Close = 0,
        Twin = 1,
        Gacha = 2, 
        Receive = 3,
        SkillEvent = 4,
    }

    /// <summary>
    /// Makes exactly one of the five button objects active and the rest inactive, so each call
    /// fully replaces the previous one.
    /// </summary>
    private void SwitchButtonType(BUTTON_TYPE type)
    {
        switch (type)
        {
            case BUTTON_TYPE.Close:
                UIUtil.SetActive(m_closeBtn, true);
                UIUtil.SetActive(m_gachaBtn, false);
                UIUtil.SetActive(ReceiveBtn, false);
                UIUtil.SetActive(SkillEventBtn, false);
                UIUtil.SetActive(m_twinBtn,false);
                break;

            case BUTTON_TYPE.Gacha:
                UIUtil.SetActive(m_closeBtn, false);
                UIUtil.SetActive(m_gachaBtn, true);
                UIUtil.SetActive(ReceiveBtn, false);
                UIUtil.SetActive(SkillEventBtn, false);
                UIUtil.SetActive(m_twinBtn, false);
                break;

            case BUTTON_TYPE.Receive:
                UIUtil.SetActive(m_closeBtn, false);
                UIUtil.SetActive(m_gachaBtn, false);
                UIUtil.SetActive(ReceiveBtn, true);
                UIUtil.SetActive(SkillEventBtn, false);
                UIUtil.SetActive(m_twinBtn, false);
                break;
            case BUTTON_TYPE.SkillEvent:
                UIUtil.SetActive(m_closeBtn, false);
                UIUtil.SetActive(m_gachaBtn, false);
                UIUtil.SetActive(ReceiveBtn, false);
                UIUtil.SetActive(SkillEventBtn, true);
                UIUtil.SetActive(m_twinBtn, false);
                break;
            case BUTTON_TYPE.Twin:
                UIUtil.SetActive(m_closeBtn, false);
                UIUtil.SetActive(m_gachaBtn, false);
                UIUtil.SetActive(ReceiveBtn, false);
                UIUtil.SetActive(SkillEventBtn, false);
                UIUtil.SetActive(m_twinBtn, true);
                break;
        }
    }

	/// <summary>
	/// Disables every object in m_closeBtnList, waits the given number of seconds, then enables
	/// them again. It clears m_isDelayClose last, so OnBack works again only after that.
	/// </summary>
	private IEnumerator EnableCloseButtonDelay(float seconds) {
		//閉じるボタンをDisable
		foreach (GameObject btn in m_closeBtnList) {
			UIUtil.SetDisableButtonWithLabel(btn, true, true, 0.6f);
		}


		yield return new WaitForSeconds(seconds);

        // 閉じるボタンをEnableに戻す 
        foreach (GameObject btn in m_closeBtnList) {
            UIUtil.SetDisableButtonWithLabel(btn, false, true, 0.6f);
        }

		m_isDelayClose = false;
	}
}
