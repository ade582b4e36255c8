/*
 * A UIWindow for the friend invite screen. Initialize checks that invites are available, reads the
 * comeback flag, shows default panels, lays out buttons and requests SOCIAL_FRIEND_INVITE_TOP. On
 * success the request calls DataOK by name. DataOK stores the top data, shows the panel set chosen
 * by UseCode, fills the reward boxes, lays the SNS buttons out again and starts the header
 * download. drowBgimage, the download callback, then draws the header. The button handlers build
 * invite URLs by appending an INVITE_TYPE number to the base inviteUrl, and send them through
 * Twitter, LINE, mail or the clipboard.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FriendInviteDialog : UIWindow
{
    /// <summary>
    /// These values index the button and position arrays, and MAX is the array length (4).
    /// </summary>
    enum BTN_LIST{
        FACEBOOK,
        TWITTER,
        LINE,
        MAIL,
        MAX
    };
    /// <summary>
    /// This is set only in DataOK from the manager's cached response. Until the first successful
    /// request it is null, which SetupUI, InitBtnList and drowBgimage all check for.
    /// </summary>
    private SocialFriendInviteTopData m_InviteTopData;

    // ユーザ情報部
    [SerializeField]
    private GameObject m_boxSnsObj = null; 			// BOXSNS招待ボタン外装

    // SNS
    [SerializeField]
    private GameObject facebookBtn = null;          //facebookボタン
    [SerializeField]
    private GameObject twitterBtn = null;           //twitterボタン
    [SerializeField]
    private GameObject lineBtn = null;              //lineボタン
    [SerializeField]
    private GameObject emailBtn = null;             //Eメールボタン
    [SerializeField]
    private GameObject[] m_boxAllSocialBtn = new GameObject[(int)BTN_LIST.MAX];   //agボックス全員招待用SNS

    // Mail
    [SerializeField]
    private GameObject inviteCodeObj = null;     // Mail招待外装
    [SerializeField]
    private UILabel    userCodeLeft = null;      // Mail招待外装 招待コード

    // URL
    [SerializeField]
    private GameObject inviteUrlObj = null;      // URL招待外装
    [SerializeField]
    private UILabel    userCode     = null;      // URL招待外装 招待コード

    // ボックス全員招待
    [SerializeField]
    private GameObject m_inviteAllObj = null;    // ボックス全員招待
    [SerializeField]
    private UILabel m_boxAllUserCode  = null;    // ボックス全員招待 招待コード
    [SerializeField]
    private UILabel m_boxAllInviteUrl = null;    // ボックス全員招待 招待URL

    [SerializeField]
    private UIGrid     rewardGrid   = null;      // 報酬一覧

    [SerializeField]
    private GameObject m_smallBox   = null;      // サイズ２
    [SerializeField]
    private GameObject m_largeBox   = null;      // サイズ３
    [SerializeField]
    private GameObject m_singleBox  = null;      // 空オブジェクト
    [SerializeField]
    private GameObject m_specialBox   = null;      // スペシャルボックス招待
    [SerializeField]
    private GameObject[] m_smallBoxObjects  = null; // サイズ２ボックスの中身
    [SerializeField]
    private GameObject[] m_largeBoxObjects  = null; // サイズ３ボックスの中身
    [SerializeField]
    private GameObject[] m_singleBoxObjects = null; // 空オブジェクトボックスの中身
    [SerializeField]
    private GameObject[] m_specialBoxObjects = null; // 空オブジェクトボックスの中身

    // 招待キャンペーン注意事項
    [SerializeField]
    private GameObject m_UseNoticeObject   = null;  // 注意事項あり
    [SerializeField]
    private GameObject m_UnuseNoticeObject = null;  // 注意事項なし

    [SerializeField]
    private UITexture headerBG = null; // ヘッダー画像
    
    [SerializeField]
    private UILabel m_RewardInfo = null; // キャンペーンテキスト
    [SerializeField]
    private UILabel m_RewardInfoComeback = null; // Comebackテキスト

    /// <summary>
    /// These are the layout slots filled in Awake. InitBtnList places the visible buttons into them
    /// starting from slot 0, and never writes back to these arrays.
    /// </summary>
    private Vector3[] m_btnPos      = new Vector3[(int)BTN_LIST.MAX];
    private Vector3[] m_boxAllBtnPos   = new Vector3[(int)BTN_LIST.MAX];

    /// <summary>
    /// Initialize resets this flag, and drowBgimage draws only while it is false.
    /// </summary>
    private bool IsHeaderbgDrawn = false; //headerbgを書き終えたかどうかのフラグ


    /// <summary>
    /// This runs as the download callback. It loads the header texture only when top data and its
    /// assetbundlePath exist and AssetManager reports the image as present.
    /// </summary>
    void drowBgimage(){
        if(!IsHeaderbgDrawn){
            if (m_InviteTopData != null && m_InviteTopData.assetbundlePath!=null) {
                if (AssetManager.IsImageExists (m_InviteTopData.assetbundlePath)) {
                    Debug.Log("headerimagedrow");
                    headerBG.mainTexture = AssetManager.LoadTexture (m_InviteTopData.assetbundlePath, 1, 1, TextureFormat.RGBA4444, false, false);
                }
            }
        }
    }

    /// <summary>
    /// Records each button's scene position from Awake, so the slots keep the prefab layout however
    /// the buttons are moved later.
    /// </summary>
    void Awake(){
        int bAwake_btn_fb       =  (int)BTN_LIST.FACEBOOK;
        int bAwake_btn_tw      =  (int)BTN_LIST.TWITTER;
        int bAwake_btn_line   =  (int)BTN_LIST.LINE;
        int bAwake_btn_mail      =  (int)BTN_LIST.MAIL;
        m_btnPos[bAwake_btn_fb] = facebookBtn.transform.localPosition;
        m_btnPos[bAwake_btn_tw] = twitterBtn.transform.localPosition;
        m_btnPos[bAwake_btn_line] = lineBtn.transform.localPosition;
        m_btnPos[bAwake_btn_mail] = emailBtn.transform.localPosition;
        m_boxAllBtnPos[bAwake_btn_fb] = m_boxAllSocialBtn[bAwake_btn_fb].transform.localPosition;
        m_boxAllBtnPos[bAwake_btn_tw] = m_boxAllSocialBtn[bAwake_btn_tw].transform.localPosition;
        m_boxAllBtnPos[bAwake_btn_line] = m_boxAllSocialBtn[bAwake_btn_line].transform.localPosition;
        m_boxAllBtnPos[bAwake_btn_mail] = m_boxAllSocialBtn[bAwake_btn_mail].transform.localPosition;
    }

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>>cb)
	{
        base.Initialize (data, cb);
        IsHeaderbgDrawn=false;

        // When invites are unavailable the window hides at once, with no request and no panel
        // setup.
        if ( !masterDataManager.Instance.isFriendInviteAvailable() ) {
            this.HideImmediately();
        }
        else {
            // GetParam runs before the request, so m_IsComebackDisplay is already set when DataOK
            // reaches SetupUI.
            this.GetParam(data);
            this.CallApi(data);
            // m_InviteTopData is null unless an earlier request set it, so this usually lays out
            // the normal button set. DataOK repeats the layout once UseCode is known.
            this.InitBtnList();
            userCodeLeft.text = masterDataManager.Instance.userDataInfo.UserCode;
            m_boxSnsObj.SetActive(true);
            inviteUrlObj.SetActive(false);
            inviteCodeObj.SetActive(false);
            m_inviteAllObj.SetActive(false);
        }
	}

    /*
     * UI更新
     */
    private void SetupUI() {
        // When ImgType is 2 the special box is used. Otherwise the box is chosen by the number of
        // entries: more than 2 uses m_smallBoxObjects, exactly 2 uses m_largeBoxObjects and 1 uses
        // m_singleBoxObjects. For example, 3 entries select m_smallBox.
        if (m_InviteTopData != null) {
            if (m_InviteTopData.inviteList.Count > 0) {
                GameObject[] bSus_boxObjects = m_largeBoxObjects;
                if (m_InviteTopData != null && m_InviteTopData.ImgType == 2) {
                    bSus_boxObjects = m_specialBoxObjects;
                    // The special box frame is not activated for comeback display, but its slot
                    // objects are still filled below.
                    if (m_specialBox != null && this.m_IsComebackDisplay == false) {
                        m_specialBox.SetActive(true);
                    }

                    // 表示取得
                    if (m_RewardInfoComeback != null) {
                        // Outside comeback mode the limit text shows when IsChgInviteBnr is true.
                        // In comeback mode the comeback text shows when IsDisplayComeBackBnr is
                        // true. In every other case the label keeps whatever state it already had.
                        if (masterDataManager.Instance.userEtcData.IsChgInviteBnr == true &&
                            this.m_IsComebackDisplay == false) {
                            m_RewardInfoComeback.gameObject.SetActive(true);
                            m_RewardInfoComeback.text = UIManager.LocalizeKey (Const.TransKey.INVITE_CMCP_LIMIT);
                        }
                        else if (masterDataManager.Instance.userEtcData.IsDisplayComeBackBnr == true &&
                            this.m_IsComebackDisplay == true) {
                            m_RewardInfoComeback.gameObject.SetActive(true);
                            m_RewardInfoComeback.text = UIManager.LocalizeKey (Const.TransKey.INVITE_COMEBACK_LIMIT);
                        }

                    }
                }
                else {
                    if (m_InviteTopData.inviteList.Count > 2) {
                        bSus_boxObjects = m_smallBoxObjects;
                        if (m_smallBox!=null) {
                            m_smallBox.SetActive (true);
                        }
                    } else if ( m_InviteTopData.inviteList.Count > 1) {
                        if (m_largeBox!=null) {
                            m_largeBox.SetActive (true);
                        }
                    } else {
                        bSus_boxObjects = m_singleBoxObjects;
                        if (m_singleBox!=null) {
                            m_singleBox.SetActive (true);
                        }
                    }
                }

                int bSus_boxindex = 0;

                // 注意事項 出欠切り替え
                bool bFlags = m_InviteTopData.cautionFlg;
                // A true cautionFlg shows m_UnuseNoticeObject and hides m_UseNoticeObject. A false
                // flag does the reverse.
                UIUtil.SetActive( m_UseNoticeObject, !bFlags );
                UIUtil.SetActive( m_UnuseNoticeObject, bFlags );

                // Only entries with PatternFlg 1 or 3 take a slot, in list order, and entries
                // beyond the slot count are dropped. For example, flags [1,2,3,1] with two slots
                // fill slot 0 with entry 0 and slot 1 with entry 2, and entry 3 is left out.
                for (int i=0; i<m_InviteTopData.inviteList.Count; i++) {
                    if (m_InviteTopData.inviteList[i].PatternFlg == 1 || 
                        m_InviteTopData.inviteList[i].PatternFlg == 3) {
                        if (bSus_boxindex < bSus_boxObjects.Length && bSus_boxindex >= 0) {
                            SetupObject (bSus_boxObjects [bSus_boxindex], bSus_boxindex + 1, m_InviteTopData.inviteList [i]);
                            ++bSus_boxindex;
                        }
                    }
                }

            }
        }
        // This is a fixed hierarchy path, so moving or renaming these objects breaks the invite
        // count display.
        GameObject crystalnumobj = this.transform.Find ("wrap/InviteCount/L_Count_Invite").gameObject;
        if(crystalnumobj!=null){
            crystalnumobj.GetComponent<UILabel> ().text = m_InviteTopData.friendInviteNum.ToString();
        }
    }

    /*
     * 各々の報酬アイコンへ渡し、外装に対してセットアップ
     */
    private void SetupObject(GameObject obj, int index, SocialFriendInviteTopListData data) {
        // Children are looked up by exact name, so every slot object needs Reward_name,
        // Reward_info, Reward_number and Reward_X.
        obj.transform.FindChild("Reward_name").gameObject.SetActive (true);
        obj.transform.FindChild("Reward_name").GetComponent<UILabel> ().text = data.Title;

        // The server message holds the two characters backslash and n, and these become real line
        // breaks. For example, "A\nB" as sent shows as two lines.
        string diaplayMessage = data.Message.Replace("\\n","\n");

        obj.transform.FindChild("Reward_info").gameObject.SetActive (true);
        obj.transform.FindChild("Reward_info").GetComponent<UILabel> ().text = diaplayMessage;

        obj.transform.FindChild("Reward_number").gameObject.SetActive (true);
        // The "n0" format adds group separators and no decimals, so 12000 shows as "12,000" under
        // an English culture.
        obj.transform.FindChild("Reward_number").GetComponent<UILabel> ().text = data.AssetNum.ToString("n0");

        obj.transform.FindChild("Reward_X").gameObject.SetActive (true);

        // The category decides which icon child is shown. FRIEND shows only the text, and an
        // unknown category leaves only the text as well.
        switch (data.AssetCategoryId) {
        case (int)Const.AssetCategory.CRYSTAL:   //クリスタル
            {
                Transform rewardCrystal = obj.transform.FindChild ("Reward_crystal");
                if (rewardCrystal != null) {
                    rewardCrystal.gameObject.SetActive (true);
                }
                break;
            }

        case (int)Const.AssetCategory.MANA:   //アメジスト
            {
                Transform rewardAmethyst = obj.transform.FindChild ("Reward_mana");
                if (rewardAmethyst != null) {
                    rewardAmethyst.gameObject.SetActive (true);
                }
                break;
            }

        case (int)Const.AssetCategory.TREASURE:  //イベントアイテム
            {
                obj.transform.FindChild ("Reward_obj").gameObject.SetActive (true);
                TreasureEventInfo.SetEventItemTexture( data.AssetValue, obj.transform.FindChild ("Reward_obj").GetComponent<UITexture> ());
                break;
            }

        case (int)Const.AssetCategory.FRIEND:   //招待数アップ
            break;

        case (int)Const.AssetCategory.MONSTER:   //モンスター
            {
                Transform exp0 = obj.transform.FindChild ("Reward_border");
                if (exp0 != null) {
                    exp0.gameObject.SetActive (true);
                }
                obj.transform.FindChild ("Reward_obj").gameObject.SetActive (true);
                MonsterManager.SetMonsterIconTexture (data.AssetValue, obj.transform.FindChild ("Reward_obj").GetComponent<UITexture> (), null);
                break;
            }

        case (int)Const.AssetCategory.MONSTER_EXCHANGE_POINT:   //進化ポイント
            {
                obj.transform.FindChild ("Reward_obj").gameObject.SetActive (true);
                MonsterManager.SetEvolutionMaterialIconTexture (data.AssetValue, obj.transform.FindChild ("Reward_obj").GetComponent<UITexture> ());
                break;
            }

        case (int)Const.AssetCategory.ITEM:   //アイテム
            {
                obj.transform.FindChild ("Reward_obj").gameObject.SetActive (true);
                UserItemData.SetItemTexture (data.AssetValue, obj.transform.FindChild ("Reward_obj").GetComponent<UITexture> ());
                break;
            }
        }
    }

    /// <summary>
    /// The layout runs in four stages: choose the button set for UseCode, show every button, hide
    /// buttons that event settings turn off, then pack the visible ones into the saved slots.
    /// </summary>
    private void InitBtnList() {

        int bBtntList_face      =   (int)BTN_LIST.FACEBOOK;
        int bBtntList_twit     =   (int)BTN_LIST.TWITTER;
        int bBtntList_line  =   (int)BTN_LIST.LINE;
        int bBtntList_mail      =   (int)BTN_LIST.MAIL;
        Vector3[] btnPos        = new Vector3[(int)BTN_LIST.MAX];
        GameObject[] btns       = new GameObject[(int)BTN_LIST.MAX];

        // 全員招待パターンか
        if( m_InviteTopData != null && m_InviteTopData.UseCode == (int)APIAccessParameter.FriendInviteDialogBgType.BGType.BOX_ALL ) {
            btns[bBtntList_face]  = m_boxAllSocialBtn[bBtntList_face];
            btns[bBtntList_twit]  = m_boxAllSocialBtn[bBtntList_twit];
            btns[bBtntList_line]  = m_boxAllSocialBtn[bBtntList_line];
            btns[bBtntList_mail]  = m_boxAllSocialBtn[bBtntList_mail];
            btnPos                    = m_boxAllBtnPos;
        }else{ 
            Debug.Log("aaaa"); 
            btns[bBtntList_face]       = facebookBtn;
            btns[bBtntList_twit]       = twitterBtn;
            btns[bBtntList_line]       = lineBtn;
            btns[bBtntList_mail]       = emailBtn;
            btnPos                         = m_btnPos;
        }
        // Every button is shown again first, so hiding left over from an earlier call does not
        // carry into this one.
        for (int i=0; i<(int)BTN_LIST.MAX; i++) {
            btns[i].SetActive (true);
        }

        // Each event in eventList can hide a button whose setting is the string "0". Hiding adds
        // up across events, and a button stays shown when its key is missing.
        foreach(KeyValuePair<int, EventListItem> pair in masterDataManager.Instance.userEtcData.eventList) {
            btns[bBtntList_face].SetActive(false);

            if (pair.Value.setting.ContainsKey("facebook")) {
                if(pair.Value.setting["facebook"] == "0"){
                    btns[bBtntList_face].SetActive(false);
                }
            }

            if (pair.Value.setting.ContainsKey("twitter")) {
                if(pair.Value.setting["twitter"] == "0"){
                    btns[bBtntList_twit].SetActive(false);
                }
            }

            if (pair.Value.setting.ContainsKey("line")) {
                if(pair.Value.setting["line"] == "0"){
                    btns[bBtntList_line].SetActive(false);
                }
            }

            if (pair.Value.setting.ContainsKey("mail")) {
                if(pair.Value.setting["mail"] == "0"){
                    btns[bBtntList_mail].SetActive(false);
                }
            }
        }

        // Visible buttons take slots in enum order. For example, with Twitter hidden, Facebook
        // goes to slot 0, LINE to slot 1 and Mail to slot 2, leaving slot 3 empty.
        int displayBtnIndex = 0;
        for (int i=0; i<(int)BTN_LIST.MAX; i++) {
            if (btns[i].activeSelf) {
                btns[i].transform.localPosition = btnPos[displayBtnIndex];
                ++displayBtnIndex;
            }
        }
    }


  /**
   * ヘルプページを表示
   */
    public void InviteHelpBtn()
    {
        Dictionary<string, object> modalData = new Dictionary<string, object> ();
        modalData["url"] = APIAgent.Instance.GetUrlForFriendInviteNotice();
        modalData["title"] = UIManager.LocalizeKey(Const.TransKey.INVITE_FRIEND_NOTICE);

        UIManager.ShowModal("PopupInviteHelpWeb", modalData, null);
    }

    /// <summary>
    /// Facebookボタン
    /// </summary>
    /// <returns></returns>
    public void FacebookBtn() {
    }

    /// <summary>
    /// Twitterボタン
    /// </summary>
    /// <returns></returns>
    public void TwitterBtn() {
        // Without friendInviteData there is no message or URL to send, so the tap does nothing.
        if (masterDataManager.Instance.socialData.friendInviteData == null)
        {
            return;
        }
        // The analytics record and the report request are sent only while AnalyzeQueue holds
        // entries.
        if (AnalyzeQueue.GetInstance().Count() > 0) {
            UIBridgeCode.RecordAnalyzeData("TwitterInvite", null, null);
            APIAgent.Instance.Access( APIAccessId.ID.ANARIZE_FRIEND_INVITE, null, null, null, null );
        }    
        StartCoroutine(TwitterAction());
    }

    /// <summary>
    /// Lineボタン
    /// </summary>
    /// <returns></returns>
    public void LineBtn() {
        if (masterDataManager.Instance.socialData.friendInviteData == null)
        {
            return;
        }
        // The message goes through UIUtil.ReplaceLine before it reaches the confirm modal. The
        // modal's result callback is empty.
        string msg = UIUtil.ReplaceLine (masterDataManager.Instance.socialData.friendInviteData.inviteMessage);
        Dictionary<string, object> modalData = new Dictionary<string, object>()
        {
            {"Message", msg},
            {"LineInvite", "true"}
        };
        UIManager.ShowModal("ModalLineConfirmFriend", modalData, delegate(Dictionary<string, object> result)
        {
        });
    }


/// <summary>
/// 預かり・バックアップ　招待ボタン
/// </summary>
/// <returns></returns>
    public void CodeInputBtn(){
        // When invitedSiteUrl is set, the user code is substituted into it and the result is
        // stored back, so later taps work on the already replaced string. Without a URL, the code
        // input popup opens instead.
        if (!string.IsNullOrEmpty (masterDataManager.Instance.invitedSiteUrl)) {
            masterDataManager.Instance.invitedSiteUrl = 
                UIUtil.ReplaceUserCodeString(
                    masterDataManager.Instance.invitedSiteUrl);

            Dictionary<string, object> mData = new Dictionary<string, object>();
            mData["url"] = masterDataManager.Instance.invitedSiteUrl;
            mData["title"]= UIManager.LocalizeKey(Const.TransKey.FRIENDHELP_TITLE,"クリスタル受取履歴");
            UIManager.ShowModal("ModalWebWindow", mData, null);

        } else {
            UIManager.ShowModal("PopupInviteCodeInput");
        }
    }

    public void OnTapCopyUserCode()
    {
        UIUtil.CopyClipBoard( masterDataManager.Instance.userDataInfo.UserCode );
        // The confirmation overlay stays open until the player taps it, and the tap closes it.
        var tutorialOverlay = UIManager.ShowOverlay( "TutorialOverlay" ).GetComponent<TutorialOverlayManager>();
        var locKeyCopied = UIManager.LocalizeKey(Const.TransKey.CLIPBOARD_COPY, "クリップボードにコピーしました");
        tutorialOverlay.ShowMessage( locKeyCopied, TutorialOverlayManager.Middle, true );
        tutorialOverlay.OnTap = () => { UIManager.CloseOverlay( "TutorialOverlay" ); };
    }

    public void OnTapCopyUrl()
    {
        UIUtil.CopyClipBoard( getInviteUrl(SocialFriendInviteData.INVITE_TYPE.COPY) );
        var tutorialOverlay = UIManager.ShowOverlay( "TutorialOverlay" ).GetComponent<TutorialOverlayManager>();
        var locKeyCopied = UIManager.LocalizeKey(Const.TransKey.CLIPBOARD_COPY, "クリップボードにコピーしました");
        tutorialOverlay.ShowMessage( locKeyCopied, TutorialOverlayManager.Middle, true );
        tutorialOverlay.OnTap = () => { UIManager.CloseOverlay( "TutorialOverlay" ); };
    }
	private IEnumerator	LineAction( ) {
		Debug.Log ( "LINE" );
		SocialManager.LineConnectForInvite ( );
		yield return null;
	}
	// Line用
	void OnApplicationPause(bool pauseStatus) { 
		Debug.Log( "Friend inVite OnApplicationPause "+pauseStatus);
		StopCoroutine ("LineAction");
	}
	private IEnumerator	TwitterAction( ) {
		Debug.Log ( "TWITTER" );
		if (masterDataManager.Instance.socialData.friendInviteData != null) {
			string message = masterDataManager.Instance.socialData.friendInviteData.inviteMessage;
			// The Twitter URL is the base inviteUrl with the TWITTER enum's integer appended as
			// text, the same pattern getInviteUrl uses.
			string msgUrl = masterDataManager.Instance.socialData.friendInviteData.inviteUrl 
				+(int)SocialFriendInviteData.INVITE_TYPE.TWITTER ;
			SocialManager.TwitterConnect ( message , msgUrl );
		}
		yield return null;
	}

	/// <summary>
	/// Mailボタン
	/// </summary>
	/// <returns></returns>
	public void EmailBtn() {
        if (masterDataManager.Instance.socialData.friendInviteData == null)
        {
            return;
        }
        string message = masterDataManager.Instance.socialData.friendInviteData.inviteMessage;
        string title = masterDataManager.Instance.socialData.friendInviteData.inviteTitle;
        string url = getInviteUrl(SocialFriendInviteData.INVITE_TYPE.MAIL);
        Debug.Log ( "social "+message+", "+title+", "+url );
        if (AnalyzeQueue.GetInstance().Count() > 0) {
            UIBridgeCode.RecordAnalyzeData("MailInvite", null, null);
            APIAgent.Instance.Access( APIAccessId.ID.ANARIZE_FRIEND_INVITE, null, null, null, null );
        }    
        // The recipient is left empty. The body is the message, then two spaces, then the mail
        // invite URL.
        NpSendMailController.OpenMailForm ("", title, message +"  "+ url);
	}

    /*
     * リクエスト
     */
    private void CallApi(Dictionary<string, object> data) {

        // The background id defaults to 0 and the invite type to 1. Each is replaced by "BgType"
        // or "type" from data when present.
        APIAccessParameter param = new APIAccessParameter();

        param.m_inviteDialogBgId = 0; //通常招待背景
        if (data != null && data.ContainsKey("BgType")) {
            // Unboxing with (int) needs a boxed int in data, and any other type throws
            // InvalidCastException.
            param.m_inviteDialogBgId = (int)data["BgType"];
        }
        param.m_inviteType = 1; //とりあえず通常招待
        if (data != null && data.ContainsKey("type")) {
            param.m_inviteType = (int)data["type"];
        }

        // DataOK and DataFail are passed as method names on this window, so renaming either one
        // breaks the response handling.
        APIAgent.Instance.Access( APIAccessId.ID.SOCIAL_FRIEND_INVITE_TOP, this, "DataOK", "DataFail", param);
    }

    /// <summary>
    /// All four panels are hidden first, so only the set chosen below stays visible. NORMAL_A and
    /// NORMAL_B show the SNS and URL panels. BOX_ALL shows the box-all panel with the user code and
    /// URL. Any other value shows the SNS and code panels.
    /// </summary>
    public void DataOK() {
        m_InviteTopData = masterDataManager.Instance.socialData.friendInviteTopData;
        userCode.text = getInviteUrl(SocialFriendInviteData.INVITE_TYPE.COPY);
        if (m_boxSnsObj.activeSelf) {
            m_boxSnsObj.SetActive (false);
        }
        if (inviteUrlObj.activeSelf) {
            inviteUrlObj.SetActive (false);
        }
        if (inviteCodeObj.activeSelf) {
            inviteCodeObj.SetActive (false);
        }
        if (m_inviteAllObj.activeSelf) {
            m_inviteAllObj.SetActive (false);
        }
        // BOX招待指定 SNS ID変更
        if( m_InviteTopData.UseCode == (int)APIAccessParameter.FriendInviteDialogBgType.BGType.NORMAL_A ||
            m_InviteTopData.UseCode == (int)APIAccessParameter.FriendInviteDialogBgType.BGType.NORMAL_B ){
            m_boxSnsObj.SetActive(true);
            inviteUrlObj.SetActive(true);
        }
        else if( m_InviteTopData.UseCode == (int)APIAccessParameter.FriendInviteDialogBgType.BGType.BOX_ALL ) {
            m_boxAllUserCode.text = masterDataManager.Instance.userDataInfo.UserCode;
            m_boxAllInviteUrl.text = getInviteUrl(SocialFriendInviteData.INVITE_TYPE.COPY);
            m_inviteAllObj.SetActive(true);
        }
        else {
            m_boxSnsObj.SetActive(true);
            inviteCodeObj.SetActive(true);
        }
        Debug.Log ( "DATA OK" );
        // SetupUI and InitBtnList run after m_InviteTopData is set, so both use the fresh UseCode,
        // ImgType and reward list.
        SetupUI ( );
        InitBtnList();
        DownLoadBannerImage ();
    }

    /// <summary>
    /// On failure nothing changes, and the panels set by Initialize stay as they are.
    /// </summary>
    public void DataFail() {
    }

    /**
     * 閉じる
     */
    public void CloseBtn() {
        this.OnBack();
    }

    /**
     * ヘルプページを表示
     */
    public void HelpButton() {
        Dictionary<string, object> modalData = new Dictionary<string, object> ();
        modalData["url"] = "http://www.invitehelp.example";
        modalData["title"] = "Help";

        UIManager.ShowModal("PopupInviteHelp", modalData, null);
    }

    /**
     * ヘッダー画像を取ってくる
     */
    private void DownLoadBannerImage () {

        // The download starts only when both paths exist. drowBgimage runs as its callback and
        // draws the header.
        if (m_InviteTopData.assetbundlePath != null && m_InviteTopData.accessPath != null ) {
            Action callback = drowBgimage;

            string key = DownloadManager.BackGroundImageKey.InviteHeader;
            DownloadManager.Instance.StartDownloadRawImage(m_InviteTopData.assetbundlePath, m_InviteTopData.accessPath,key,callback);

        } else {
        }
    }

    /*
     * 各種SNS招待のURLを取得する
     */
    private string getInviteUrl(SocialFriendInviteData.INVITE_TYPE type) {
        // The base URL and the type number are joined as text. This needs friendInviteData to be
        // non-null, which TwitterBtn, LineBtn and EmailBtn check first.
        return masterDataManager.Instance.socialData.friendInviteData.inviteUrl + (int)type;
    }

    /// <summary>
    /// Only GetParam sets this field. When "comebackInvite" is absent from data, the value from an
    /// earlier Initialize is kept.
    /// </summary>
    bool m_IsComebackDisplay = false; // カムバック

    void GetParam(Dictionary<string, object> data)
    {
        if((data != null) && data.ContainsKey("comebackInvite") == true){
            // The cast requires a boxed bool under "comebackInvite", and any other type throws
            // InvalidCastException.
            m_IsComebackDisplay = (bool)data["comebackInvite"];
        }
    }

}
