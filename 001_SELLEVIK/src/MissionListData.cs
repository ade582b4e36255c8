/*
 * Turns one mission object from a server JSON response into a record for mission lists and popups.
 * The JSON constructor copies scalar fields with 0, false or empty-string fallbacks and turns
 * escaped line breaks in the description into real ones. It then builds child lists, passing each
 * descentList element to MissionDecentData and each prizeList element to MissionPrizeData, which
 * in turn may build a MissionPrizeSelectData. The first-prize shortcut properties and
 * IsContainSelectablePrize read those child lists after construction. Every stored property has a
 * private setter, so apart from SetListNewFlgToRead, values change only by building a new
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Text;

[Serializable]
public class MissionListData
{
    //=================================================
    #region クラス
	public enum MISSION_HEADER_TYPE
	{
		/// <summary>
		/// Members number 0 to 4 in declaration order; newMissionHeaderType is kept as a plain int,
		/// so matching it to a member needs a cast.
		/// </summary>
		NORMAL,
		MY_MONSTER,
		GRADE_UP,
		SPECIAL,
		ANNIVERSARY,
	}

	/// <summary>
	/// Where a mission's Go button leads; the values are destinationType's, the same numbers as
	/// TargetMissionManager.DESTINATION_CATEGORY.
	/// </summary>
	public enum DESTINATION_TYPE
	{
		DESTINATION_STAGE = 1,
		CURRENT_STAGE = 2,
		MANA_SPAWN = 3,
		MONSTER_CAMP = 4,
		MONSTER_ILLUST = 5,
		GACHA = 6,
		/// <summary>
		/// No member has the value 7 or 22, so a destinationType of 7 casts to an unnamed enum
		/// value rather than a listed one.
		/// </summary>
		EVENT_INFO = 8,
		DISTNATION_INFO = 9,
		MULTIPLAY = 10,
		ARENA = 11,
		TWITTER = 12,
		LINE = 13,
		LOBI = 14,
		COLLECT_MONSTER_CHUNK = 15,
		INVITE = 16,
		EVENT_LIST = 17,
		EVENT_STAGE_OR_SCHEDULE = 18,
		EVENT_STAGE_OR_WIKI = 19,
		MOVE_DESTINATION_POSITION = 20,
		DESTINATION_GRANDE = 21,
		MISSION_WEBVIEW = 23,
		CLOUD_BACKUP = 24,
		CLOSE_MODAL_GRADE = 25,
		BROTHER_QUEST = 26,
		BROTHER_EVENT = 27,
		SEARCH_BROTHER = 28,
	}
    #endregion

    //=================================================
    #region プロパティ
    /// <summary>限定イベント種別</summary>
    public int eventType { get; private set; }
    /// <summary>限定イベントID</summary>
    public int eventId { get; private set; }
    /// <summary>プラス報酬値</summary>
    public int prizeExtraValue { get; private set; }
    /// <summary>ミッションID</summary>
    public int missionId { get; private set; }
    /// <summary>ミッションカテゴリID</summary>
    public int missionCategoryId { get; private set; }
    /// <summary>世界命令演出種別</summary>
    public int worldAnimationType { get; private set; }
    /// <summary>世界命令演出値</summary>
    public int worldAnimationValue { get; private set; }
    /// <summary>達成済フラグ(0:未達成,1:達成済)</summary>
    public bool clearFlg { get; private set; }
    /// <summary>報酬受取済フラグ(0:未受取,1:受取済)</summary>
    public bool receivePrizeFlg { get; private set; }
    /// <summary>境界値</summary>
    public int border { get; private set; }
    /// <summary>ミッション説明文</summary>
    public string description { get; private set; }
    /// <summary>補足メッセージ</summary>
    public string hintMessage { get; private set; }
    /// <summary>残り秒数</summary>
    public int remainingSecond { get; private set; }
    /// <summary>新規フラグ(0:既存,1:新規)</summary>
    public bool newFlg { get; private set; }
    /// <summary>毎日タスクフラグ</summary>
    public bool dailyFlg { get; private set; }
    /// <summary>毎週タスクフラグ</summary>
    public bool weeklyFlg { get; private set; }
    /// <summary>制限時間タスクフラグ</summary>
    public bool limitationFlg { get; private set; }
    /// <summary>移動先種別</summary>
    public int destinationType { get; private set; }
    /// <summary>移動先ID</summary>
    public int destinationId { get; private set; }
    /// <summary>ミッション別WEBviewフラグ</summary>
    public bool webViewFlg { get; private set; }
    /// <summary>おしらせに画像つきのメッセージを表示するか</summary>
    public bool webImageFlg { get; private set; }
    /// <summary>おしらせの画像パス</summary>
    public string webImagePath { get; private set; }
    /// <summary>おしらせの画像スロット</summary>
    public int webImageSlot { get; private set; }
	/// <summary>ポップアップで使用するメッセージ</summary>
	public string message { get; private set; }
	/// <summary>選択報酬グループID</summary>
	public int selectionId { get; private set; }
    /// <summary>ｍｉｓｓｉｏｎランク</summary>
    public int missionRank { get; private set; }
    /// <summary>画像テキスト用</summary>
    public string missionIconCategoryText { get; private set; }
    /// <summary>目盛計算表示種別</summary>
    public int noticeViewType { get; private set; }
	/// <summary>新着見出し種別</summary>
	public int newMissionHeaderType { get; private set; }
	/// <summary>未読フラグ(trueで一覧に出す)</summary>
	public bool listNewFlg { get; private set; }
    /// <summary>上部ポップアップ表示種別(0:表示しない,1:表示する)</summary>
    public int worldPopupType { get; private set; }
    /// <summary>宝箱非表示ミッションIDフラグ</summary>
    public bool treasureBoxHideFlg { get; private set; }
    /// <summary>チュートリアルミッションWEBviewフラグ</summary>
    public bool tutorialMissionWebViewFlg { get; private set; }
	/// <summary>期間限定降臨情報</summary>
	public List<MissionDecentData> missionDecentList { get; private set; }
    /// <summary>ミッション報酬の種別</summary>
    public List<MissionPrizeData> missionPrizeList { get; private set; }
    /// <summary>報酬種別（先頭の報酬、無ければ0）</summary>
    public int prizeCategory
    {
        // Both constructors create missionPrizeList, and only its first prize is exposed here.
        // With prizes of category 6 and then 12, this returns 6; with an empty prizeList it
        // returns 0.
        get { return missionPrizeList.Count > 0 ? missionPrizeList[0].prizeCategory : 0; }
    }
    /// <summary>報酬値（先頭の報酬、無ければ0）</summary>
    public int prizeValue
    {
        // Uses the same first-prize rule as prizeCategory, so an empty list gives 0 and cannot be
        // told apart from a first prize whose value is 0.
        get { return missionPrizeList.Count > 0 ? missionPrizeList[0].prizeValue : 0; }
    }
    /// <summary>報酬数（先頭の報酬、無ければ0）</summary>
    public int prizeNum
    {
        get { return missionPrizeList.Count > 0 ? missionPrizeList[0].prizeNum : 0; }
    }
    #endregion

    //=================================================
    #region 関数
    /// <summary>
    /// 既定のコンストラクタ
    /// </summary>
    public MissionListData()
    {
        // 初期化
        this.eventType                  = 0;
        this.eventId                    = 0;
        this.prizeExtraValue            = 0;
        this.missionId                  = 0;
        this.missionCategoryId          = 0;
        this.worldAnimationType         = 0;
        this.worldAnimationValue        = 0;
        this.clearFlg                   = false;
        this.receivePrizeFlg            = false;
        this.border                     = 0;
        this.description                = string.Empty;
        this.hintMessage                = string.Empty;
        this.remainingSecond            = 0;
        this.newFlg                     = false;
        this.dailyFlg                   = false;
        this.limitationFlg              = false;
        this.destinationId              = 0;
        this.destinationType            = 0;
        this.webViewFlg                 = false;
        this.webImageFlg                = false;
        this.webImagePath               = string.Empty;
        this.webImageSlot               = 0;
		this.message                    = string.Empty;
		this.selectionId				= 0;
        this.missionRank                = 0;
        this.missionIconCategoryText    = string.Empty;
        this.noticeViewType             = 0;
		this.newMissionHeaderType		= 0;
		this.listNewFlg					= false;
        this.worldPopupType             = 0;
        this.treasureBoxHideFlg         = false;
        this.tutorialMissionWebViewFlg  = false;
        // Empty lists rather than null let the prize shortcuts and IsContainSelectablePrize read
        // Count and iterate on a default instance.
        this.missionDecentList          = new List<MissionDecentData>();
        this.missionPrizeList           = new List<MissionPrizeData>();
    }

    /// <summary>
    /// JSONで用いるコンストラクタ
    /// </summary>
    /// <param name="json">JSONデータ（事前にメインキー絞込済）</param>
    /// <param name="category">カテゴリ（0:定期,1:限定,2:世界命令）</param>
    public MissionListData(JSONObject json, int category = 0)
    {
        // 初期化
        this.eventType                  = json.GetInt("eventType", 0);
        // Each key is read with a fallback, so a missing key leaves 0, false or an empty string;
        // the category argument is used only for limitationFlg.
        this.eventId                    = json.GetInt("eventId", 0);
        this.prizeExtraValue            = json.GetInt("prizeExtraValue", 0);
        this.missionId                  = json.GetInt("missionId", 0);
        this.missionCategoryId          = json.GetInt("missionCategoryId", 0);
        this.worldAnimationType         = json.GetInt("worldAnimationType", 0);
        this.worldAnimationValue        = json.GetInt("worldAnimationValue", 0);
        // Server flags arrive as numbers, and any value above 0 becomes true.
        this.clearFlg                   = json.GetInt("clearFlg", 0) > 0;
        this.receivePrizeFlg            = json.GetInt("receivePrizeFlg", 0) > 0;
        this.border                     = json.GetInt("border", 0);
        // After all keys are read, each literal backslash-n pair in the description becomes a real
        // line break, so text sent as Line1\nLine2 with a literal backslash shows on two lines;
        // hintMessage and message are left as sent.
        this.description                = json.GetString("description", string.Empty);
        this.hintMessage                = json.GetString("hintMessage", string.Empty);
        this.remainingSecond            = json.GetInt("remainingSecond", 0);
        // The JSON key for this flag is "new", not "newFlg".
        this.newFlg                     = json.GetInt("new", 0) > 0;
        this.dailyFlg                   = json.GetInt("dailyFlg", 0) > 0;
		this.weeklyFlg					= json.GetInt("weeklyFlg", 0) > 0;
        // This flag is not read from JSON but taken from category: 1 gives true, while the default
        // 0 and 2 give false.
        this.limitationFlg              = category == 1;
        this.destinationId              = json.GetInt("destinationId", 0);
        this.destinationType            = json.GetInt("destinationType", 0);
        this.webViewFlg                 = json.GetInt("webViewFlg", 0) > 0;
        this.webImageFlg                = json.GetInt("webImageFlg", 0) > 0;
        this.webImagePath               = json.GetString("webImagePath", string.Empty);
        this.webImageSlot               = json.GetInt("webImageSlot", 0);
		this.message                    = json.GetString("message", string.Empty);
        this.selectionId                = json.GetInt("selectionId", 0);
        this.missionRank                = json.GetInt("missionRank", 0);
        this.missionIconCategoryText    = json.GetString("missionIconCategoryText", string.Empty);
        this.noticeViewType             = json.GetInt("noticeViewType", 0);
		this.newMissionHeaderType		= json.GetInt("newMissionHeaderType", 0);
		// The JSON key is newReadFlg, and SetListNewFlgToRead is the only member that changes this
		// value afterwards.
		this.listNewFlg					= json.GetInt("newReadFlg", 0) > 0;
        this.worldPopupType             = json.GetInt("worldPopupType", 0);
        this.treasureBoxHideFlg         = json.GetInt("treasureBoxHideFlg", 0) > 0;
        this.tutorialMissionWebViewFlg  = json.GetInt("tutorialMissionWebViewFlg", 0) > 0;

        // 無効な文字の除去
        this.description = this.description.Replace(@"\n", "\n");

		// 期間限定ミッション降臨情報一覧
		this.missionDecentList = new List<MissionDecentData>();
        // When descentList is absent or null the list stays empty; otherwise each element, in
        // order, becomes one MissionDecentData.
        JSONObject jsonDescentList = json.GetJSONObject("descentList");
        if (jsonDescentList != null)
        {
            for (int i = 0; i < jsonDescentList.Count; ++i)
            {
                MissionDecentData data = new MissionDecentData(jsonDescentList[i]);
                this.missionDecentList.Add(data);
            }
        }

        // ミッション報酬の一覧
        this.missionPrizeList = new List<MissionPrizeData>();
        // Prize order is kept, which matters because prizeCategory, prizeValue and prizeNum read
        // only index 0.
        JSONObject jsonPrizeList = json.GetJSONObject("prizeList");
        if (jsonPrizeList != null)
        {
            for (int i = 0; i < jsonPrizeList.Count; ++i)
            {
                MissionPrizeData data = new MissionPrizeData(jsonPrizeList[i]);
                this.missionPrizeList.Add(data);
            }
        }
    }

    /// <summary>
    /// 未読フラグを既読状態に変更
    /// </summary>
    public void SetListNewFlgToRead()
    {
        // Only the list flag is cleared; newFlg keeps the value read from JSON.
        listNewFlg = false;
    }

    /// <summary>
    /// 受取選択報酬を保持しているか
    /// </summary>
    public bool IsContainSelectablePrize()
    {
        // Returns true at the first prize whose selection data has noticeViewType 1, the SELECT
        // member of MissionPrizeSelectData.NOTICE_VIEW_TYPE. Prizes without selection data are
        // skipped, and an empty list gives false. For example, prizes with types 0 and 2 give
        // false, and adding one with 1 gives true.
        foreach (MissionPrizeData data in missionPrizeList)
        {
            if (data.selectData != null && data.selectData.noticeViewType == 1)
            {
                return true;
            }
        }
        return false;
    }
    #endregion
}
