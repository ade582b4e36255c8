/*
 * Aggregates per-user side data: my page counts, information lists, login bonuses, events,
 * campaigns, transfer info, bonus items and purchase assets. Most fields are public with no logic
 * of their own, and the methods are lookups that return null, -1 or 0 when nothing matches. The
 * unread information count is computed on first read and cached until ResetUnConfirmCnt. Campaign
 * helpers go through GetCampaignOfType, which returns only items whose IsValid is true.
 */
using System;
using System.Collections.Generic;

public class UserEtcData
{
	/// <summary>マイページ通知数</summary>
	public MyPageStatus myPageStatus;
	/// <summary>いまさら聞けないリストの取得アイテム名称</summary>
	public informationListItem[] informationListItems;

    /// <summary>お知らせ獲得情報</summary>
    public Dictionary<int, int> InformationIndexList = new Dictionary<int,int>();

	/// <summary>いまさら聞けない詳細の取得アイテム名称</summary>
	public List<informationDetailItem> informationDetailListItems = new List<informationDetailItem>();

    /// <summary>注目情報一覧</summary>
    public List<ExtraRewardOverall> infoPrizeExtraOverallList;

	/// <summary>未確認数</summary>
	private int? _unConfirmCnt;
	/// <summary>いまさら聞けないリストの未読総数を取得する</summary>
	public int unConfirmCnt
	{
		get
		{
			// Counts only when no cached value exists. If informationListItems is null, nothing is
			// cached and 0 is returned, so an array assigned later is still counted. For example,
			// items that are new, hidden and new, update-info and new, and read give 1. A cached
			// count ignores later array changes until ResetUnConfirmCnt.
			if (!_unConfirmCnt.HasValue && informationListItems != null)
			{
				int cnt = 0;
				foreach(informationListItem info in informationListItems)
				{
					// 非表示を除く
					if (info.IsHidden) continue;
					// アップデートのインフォメーションを除外する
					if (info.InformationId == masterDataManager.Instance.UpdateInfoId) continue;
					if (info.IsNew) { ++cnt; }
				}
				// 値をキャッシュに飛ばす
				_unConfirmCnt = cnt;
			}

			return (_unConfirmCnt.HasValue) ? _unConfirmCnt.Value : 0;
		}
	}
	/// <summary>未読総数のキャッシュデータをリセットする</summary>
	public void ResetUnConfirmCnt(){ _unConfirmCnt = null;}

	/// <summary>ログインボーナス（バナー）</summary>
	public LoginBonusItem[] loginBonusItems;
	/// <summary>ログインボーナス（特別報酬）</summary>
	public LoginBonusItem loginBonusSpecialItem;

	/// <summary>期間限定イベント情報一覧</summary>
	public Dictionary<int, EventListItem> eventList { get; set; }

	/// <summary>期間限定イベント情報一覧(別枠)</summary>
	public Dictionary<int, EventListItem> additionalEventList { get; set; }

	/// <summary>招待バナーの切り替えフラグ</summary>
	public bool IsChgInviteBnr { get { return isChgInviteBnr; } set{ isChgInviteBnr = value;} }
	private bool isChgInviteBnr = false;
	/// <summary> 旅人帰還が表示されているかどうか </summary>
	public bool IsDisplayComeBackBnr { get { return isDisplayComeBackBnr; } set { isDisplayComeBackBnr = value; } }
	private bool isDisplayComeBackBnr = false;
	
	/// <summary>キャンペーン情報一覧</summary>
	public Dictionary<int, CampaignListItem> campaignList { get; set; }
	/// <summary>キャンペーン情報の更新日時</summary>
	public DateTime campaignDataGetTime { get; set; }

	/// <summary>引き継ぎ情報</summary>
	public TransferData transferData;

    /// <summary>
    /// The constructor creates this list, so AddUserBonusItemList adds without a null check.
    /// GetBonusItemList returns this same list, so a caller's changes to it show up here.
    /// </summary>
    private List<UserBonusItem> m_bonusItemList;

    /// <summary>
    /// ユーザーのボーナス情報を追加する
    /// </summary>
    /// <param name="_item">ボーナス情報</param>
    public void AddUserBonusItemList( UserBonusItem _item )
    {
        m_bonusItemList.Add( _item );
    }

    public List<UserBonusItem> GetBonusItemList()
    {
        return m_bonusItemList;
    }

    /// <summary>
    /// ユーザーのボーナス情報を取得する
    /// </summary>
    /// <param name="category">資産カテゴリ</param>
    /// <param name="value">資産値</param>
    public UserBonusItem GetBonusItem(int category, int value)
    {
        // Returns the first item whose category and value both match, or null when nothing
        // matches.
        if (m_bonusItemList != null)
        {
            foreach (UserBonusItem boi in m_bonusItemList)
            {
                if (boi.AssetCategoryId == category && boi.AssetValue == value)
                    return boi;
            }
        }
        return null;
    }

    /// <summary>
    /// ユーザーのボーナス情報を取得する
    /// </summary>
    /// <param name="purchaseId">購入ID</param>
    public UserBonusItem GetBonusItem(int purchaseId)
    {
        if (m_bonusItemList != null)
        {
            foreach (UserBonusItem userBonusItem in m_bonusItemList)
            {
                if (userBonusItem.PurchaseId == purchaseId)
                {
                    return userBonusItem;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// ユーザーのボーナス情報を取得する
    /// </summary>
    /// <param name="item">ボーナス種別</param>
    public UserBonusItem GetBonusItem(UserBonusItem.BONUS_ITEM item)
    {
        if (m_bonusItemList != null)
        {
            foreach (UserBonusItem boi in m_bonusItemList)
            {
                if (boi.BonusItem == item)
                    return boi;
            }
        }
        return null;
    }

    /// <summary>
    /// 指定したキャンペーン情報があるかどうかチェックする
    /// </summary>
    /// <param name="type">キャンペーン種別</param>
    public CampaignListItem GetCampaignOfType(CampaignListItem.CAMPAIGN_TYPE type)
    {
        // Campaigns are keyed by the int value of their type, so at most one campaign per type is
        // held. An entry whose IsValid is false counts as absent and gives null.
        if (campaignList != null && campaignList.Count > 0 && campaignList.ContainsKey((int)type))
        {
            CampaignListItem item = campaignList[(int)type];
            if (item.IsValid)
                return item;
        }
        return null;
    }

    /// <summary>
    /// 指定したタイプのキャンペーンが＜有効＞かどうかを調べる
    /// </summary>
    /// <param name="_type">キャンペーン種別</param>
    public bool IsCampaignValid(CampaignListItem.CAMPAIGN_TYPE _type)
    {
		return (GetCampaignOfType(_type) != null);
    }

    /// <summary>
    /// ステージ強制解放 - 無料開放可能回数 を得る
    /// </summary>
    public int GetForceOpenFreeCampaignCount()
    {
        // The free campaign takes priority: when it is valid, its todayUnlockFreeLimit is returned
        // even if a guild campaign also exists. The guild campaign is consulted only for players
        // in a guild. A missing or non-numeric setting gives 0, since int.TryParse sets its output
        // to 0 on failure.
        CampaignListItem campaignItem = GetCampaignOfType(CampaignListItem.CAMPAIGN_TYPE.STAGE_FORCE_OPEN_FREE);
        if (campaignItem != null)
        {
            int todayLimit = 0;
            int.TryParse(campaignItem.GetSetting("todayUnlockFreeLimit", "0"), out todayLimit);
            return todayLimit;
        }
        if (Singleton<GuildManager>.Instance.IsInGuild())
        {
            CampaignListItem campaignItemGuild = GetCampaignOfType(CampaignListItem.CAMPAIGN_TYPE.STAGE_FORCE_OPEN_GUILD);
            if (campaignItemGuild != null)
            {
                int todayLimit = 0;
                int.TryParse(campaignItemGuild.GetSetting("todayUnlockFreeLimit", "0"), out todayLimit);
                return todayLimit;
            }
        }
        return 0;
    }

    /// <summary>
    /// ステージ強制解放 - 無料開放可能数 を得る
    /// </summary>
    public int GetForceOpenFreeCampaignLimit()
    {
        // Uses the same priority as GetForceOpenFreeCampaignCount but reads the limit setting. For
        // example, with no free campaign, a player in a guild whose guild campaign has limit "3"
        // gets 3, while a player outside a guild gets 0.
        CampaignListItem campaignItem = GetCampaignOfType(CampaignListItem.CAMPAIGN_TYPE.STAGE_FORCE_OPEN_FREE);
        if (campaignItem != null)
        {
            int todayLimit = 0;
            int.TryParse(campaignItem.GetSetting("limit", "0"), out todayLimit);
            return todayLimit;
        }
        if (Singleton<GuildManager>.Instance.IsInGuild())
        {
            CampaignListItem campaignItemGuild = GetCampaignOfType(CampaignListItem.CAMPAIGN_TYPE.STAGE_FORCE_OPEN_GUILD);
            if (campaignItemGuild != null)
            {
                int todayLimit = 0;
                int.TryParse(campaignItemGuild.GetSetting("limit", "0"), out todayLimit);
                return todayLimit;
            }
        }
        return 0;
    }

    /// <summary>
    /// 指定のキャンペーン帯の、オーバールード解放を実施できる上限値を得る
    /// </summary>
    /// <param name="_type">キャンペーン種別</param>
    /// <param name="_overwriteKey">設定キー</param>
    public int GetPriceForceOpenCampaign(CampaignListItem.CAMPAIGN_TYPE _type, string _overwriteKey)
    {
        CampaignListItem campaignItem = GetCampaignOfType(_type);
        if (campaignItem != null)
        {
            // -1 means no valid campaign of this type, or a missing key. A value that fails to
            // parse gives 0, not -1, because int.TryParse overwrites val with 0 on failure.
            int val = -1;
            int.TryParse(campaignItem.GetSetting(_overwriteKey, "-1"), out val);
            return val;
        }
        return -1;
    }

	/// <summary>
	/// 種別からイベント情報を取得
	/// </summary>
	/// <param name="_type">種別</param>
	public EventListItem GetEventItemFromEventType(EventData.EVENT_TYPE _type)
	{
		if (eventList == null) { return null; }

		// When several events share the type, dictionary enumeration order decides which one is
		// returned; keys are not sorted.
		foreach (int key in eventList.Keys)
		{
			if( eventList[key].type == (int)_type )
			{
				return eventList[key];
			}
		}
		
		return null;
	}

	/// <summary>
	/// 種別から別枠のイベント情報を取得
	/// </summary>
	/// <param name="_type">種別</param>
	/// <param name="_typeCnt">種別違い番号 : 0は無効扱い</param>
	public EventListItem GetAdditionalEventItemFromEventType(EventData.EVENT_TYPE _type, int _typeCnt = 0)
	{
		if (additionalEventList == null) { return null; }
		
		foreach (int key in additionalEventList.Keys)
		{
			// A _typeCnt of 0 or below matches on type alone. A positive count also requires the
			// item's typeCnt to equal it, so a request for count 2 skips an item of the same type
			// whose typeCnt is 1.
			if (_typeCnt > 0)
			{
				if (additionalEventList[key].type == (int)_type && _typeCnt == additionalEventList[key].typeCnt)
				{
					return additionalEventList[key];
				}
			}
			else
			{
				if (additionalEventList[key].type == (int)_type)
				{
					return additionalEventList[key];
				}
			}
		}
		
		return null;
	}

	/// <summary>
	/// 指定したEventIDに紐づくイベント情報が存在するか
	/// </summary>
	/// <param name="_EventID">イベントID</param>
	public EventListItem GetAdditionalEventItemFromEventID(int _EventID)
	{
		if (additionalEventList == null) { return null; }
		
		// Looks up by dictionary key, which AddAdditionalEventItem sets to the item's eventId.
		if (additionalEventList.ContainsKey(_EventID))
		{
			return additionalEventList[_EventID];
		}
		
		return null;
	}

	/// <summary>
	/// イベント情報を追加する
	/// </summary>
	/// <param name="_item">イベント情報</param>
	public void AddAdditionalEventItem(EventListItem _item)
	{
		// The dictionary is created on first add, so items can be added before any dictionary has
		// been assigned.
		if (additionalEventList == null)
		{
			additionalEventList = new Dictionary<int, EventListItem>();
		}

		int _EventID = _item.eventId;
		// An item whose eventId is already present is ignored, so the first item added under that
		// ID is kept.
		if (!additionalEventList.ContainsKey(_EventID))
		{
			additionalEventList.Add(_EventID, _item);
		}
	}

    /// <summary>
    /// ユーザが持っている引き継ぎ情報を読み込む。
    /// </summary>
    public void LoadTransferInfo()
    {
        string transfer_code;
        string expire_time;
        // On success, the loaded code and expiry replace the current values; on failure both are
        // set to empty, so values from before the call are not kept. Relies on transferData, which
        // the constructor creates.
        if (ClientDataMgr.LoadTransferInfo(out transfer_code, out expire_time))
        {
			transferData.TransferCode = transfer_code;
			transferData.ExpireTime = expire_time;
        }
        else
        {
			transferData.TransferCode = string.Empty;
			transferData.ExpireTime = string.Empty;
        }
    }

    /// <summary>
    /// ユーザが持っている引き継ぎ情報を初期化する。
    /// </summary>
    public void InitTransferInfo()
    {
		transferData.TransferCode = string.Empty;
		transferData.ExpireTime = string.Empty;
    }

    /// <summary>
    /// インフォメーションの配列インデックスを取得する
    /// </summary>
    public int GetInformationIndex(int informationId)
    {
		// -1 means an empty information array or an ID absent from InformationIndexList.
		if (informationListItems == null || informationListItems.Length == 0)
			return -1;

        // InformationIndexList maps an information ID to its position in informationListItems and
        // must stay in step with that array, since GetInformation indexes the array with it.
        if (InformationIndexList.ContainsKey(informationId))
        {
            return InformationIndexList[informationId];
        }

        return -1;
    }

	public informationListItem GetInformation(int informationId)
	{
		if (informationListItems == null || informationListItems.Length == 0)
			return null;

		if (InformationIndexList.ContainsKey(informationId))
		{
			// The stored index must lie inside informationListItems; an index beyond its length
			// makes this access throw.
			return informationListItems[InformationIndexList[informationId]];
		}

		return null;
	}

    /// <summary>
    /// 獲得したモンスター
    /// </summary>
    public List<PrizeMonster> prizeMonster = new List<PrizeMonster>();


    /// <summary>フレンド紹介URL</summary>
    public string friendReferalUrl;

    /// <summary>コンストラクタ</summary>
    public UserEtcData()
    {
        // eventList, additionalEventList, campaignList, infoPrizeExtraOverallList and
        // friendReferalUrl are not set here and stay null, which is why the event and campaign
        // lookups check for null first.
        myPageStatus = new MyPageStatus();

		informationListItems = new informationListItem[0];

        loginBonusItems = new LoginBonusItem[0];

        loginBonusSpecialItem = new LoginBonusItem();

        transferData = new TransferData();

        this.PurchaseAssetInfo = new PurchaseAssetInfo();
        bonusData = new BonusData();

        m_bonusItemList = new List<UserBonusItem>();
    }




    public PurchaseAssetInfo PurchaseAssetInfo;
    public BonusData bonusData;
}
