/*
 * Models the notice entries returned by an information list API. informationListItem is built from
 * one JSON notice, copying each field with a default when its key is absent and turning its
 * prizeList into two parallel arrays of prize items and their IDs. informationDetailItem is a
 * record of an asset and message detail whose values can only be set through its constructors.
 * IsNew treats a notice as new when it is unconfirmed or carries prizes, and IsSetting tests bit
 * flags from infoSettings.
 */
using UnityEngine;
/**
 * INFORMATION一覧取得 API.
 */
public class informationDetailItem
{
	/// <summary>
	/// The empty form sets numbers to 0 and strings to empty.
	/// </summary>
	public informationDetailItem()
	{
		assetCategoryId = 0;
		assetNum = 0;
		assetValue = 0;
		assetAction = string.Empty;
		message = string.Empty;
		updateTime = string.Empty;
		itemId = 0;
		itemName = string.Empty;
	}
	//フルパラメータのコンストラクタ.
	public informationDetailItem(int _assetCategoryId,
                             int _assetNum,
                             int _assetValue,
                             string _assetAction,
                             string _message,
                             string _updateTime,
                             int _itemId,
                             string _itemName)
	{
		assetCategoryId = _assetCategoryId;
		assetNum = _assetNum;
		assetValue = _assetValue;
		assetAction = _assetAction;
		message = _message;
		updateTime = _updateTime;
		itemId = _itemId;
		itemName = _itemName;
	}

	// プロパティ群.
	public int assetCategoryId { get; private set; }
	public int assetNum { get; private set; }
	public int assetValue { get; private set; }
	public string assetAction { get; private set; }
	public string message { get; private set; }
	public string updateTime { get; private set; }
	public int itemId { get; private set; }
	public string itemName { get; private set; }

	// ログ表示.
	public void DumpLog(int id)
	{
	}
}
/**
 * INFORMATION一覧取得 API.
 * [戻り値] INFORMATION一覧
 * 
 */
public class informationListItem
{

	/// <summary>
	/// category_type is kept as a raw int, so values without a member, such as 7, pass through
	/// unchanged.
	/// </summary>
	public enum CATEGORY_TYPE
	{
		NONE = 0,
		NEWS = 1,
		EVENT = 2,
		GACHA = 3,
		LOGIN_BONUS = 4,
		FORCEPOPUP = 5,
		TWITTER = 6,
		ARENA = 8,
		EXCHANGE = 9,
		EVENT_NOTICE = 10,
		NEWS_TROUBLE = 11,
		FORCE_GACHA = 12,
		DREAM_BOARD = 13,
		CAMPAIGN = 14,
		SHOP = 15
	}

	/// <summary>
	/// The label is kept as a raw int and exposed through LabelType.
	/// </summary>
	public enum INFORMATION_LABEL
	{
		NORMAL = 1,			// 通常
		EVENT = 2,			// イベント
		CAMPAIGN = 3,		// キャンペーン
		TROUBLESOME = 4,	// トラブル対象
	}


	/// <summary>
	/// お知らせ設定フラグ
	/// </summary>
	public enum InfoSettings
	{
		/// <summary>
		/// 閉じる表示が遅延する
		/// </summary>
		IS_DELAY_CLOSE_BUTTON = 1,
		/// <summary>
		/// 初回起動時のみ表示する
		/// </summary>
		IS_DISPLAY_ONLY_ONCE  = 1<<1,
	}

	//受取りタイプ 0:通常, 2:受け取る , 3:表示だけ.
	public enum RecieveType
	{
		/// <summary>
		/// There is no member for 1.
		/// </summary>
		NORMAL = 0,
		RECEIVE_PRESENTS = 2,
		SET_AS_READ_ONLY = 3,
	}

	private string m_accessPath = string.Empty;
	/// <summary>
	/// Starts as an empty array so PrizeDataArray is not null even after the default constructor.
	/// </summary>
	private response_GET_INFORMATION_PRIZE_LIST_ITEM[] m_prizeDataArray = new response_GET_INFORMATION_PRIZE_LIST_ITEM[0];	//プレゼントデータの配列

	/// <summary>
	/// ForcePopupFlg, priority, isHidden, BrowserUrl and PrizeReceiveIds are not set here and keep
	/// their defaults; PrizeReceiveIds stays null, which IsNew checks for.
	/// </summary>
	public informationListItem()
	{
		information_id = 0;
		title = string.Empty;
		message = string.Empty;
		exValue = string.Empty;
		category_type = 0;
		link_category_type = 0;
		open_time = string.Empty;
		info_view_path = string.Empty;
		is_new = false;
		m_label = 0;
		wasOpened = false;
		m_infoSettingFlags = 0;
	}
	public informationListItem(JSONObject json)
	{
		information_id = json.GetInt("userInfoId",0);
		title = json.GetString("title",string.Empty);
		// Any positive value turns the forced popup on.
		ForcePopupFlg = json.GetInt("forcePopupFlg",0) > 0;	//0:初期 / 1:強制ポップアップ
		m_accessPath = json.GetString("accessPath", string.Empty); //文字列
		message = json.GetString("message", string.Empty);
		exValue = json.GetString("exValue",string.Empty);
		category_type = json.GetInt("categoryType",0);	//１：お知らせ
		link_category_type = json.GetInt("linkCategoryType", 0); // リンク先が別途カテゴリで存在する物
		priority = json.GetInt("priority",0);
		// confirmationFlg 0 means not yet confirmed, so the notice is new; any other value means
		// it is not.
		is_new = json.GetInt("confirmationFlg",0) == 0 ? true : false;
		info_view_path = json.GetString("infoViewPath",string.Empty);
		open_time = json.GetString("openTime",string.Empty);
		m_label = json.GetInt("label",0);
		// Any nonzero value hides the notice.
		isHidden = json.GetInt("hidden", 0) != 0 ? true : false;
		BrowserUrl = json.GetString("browserUrl", string.Empty);
		m_infoSettingFlags = json.GetInt("infoSettings",0);

		wasOpened = false;

		JSONObject prizes = json.GetJSONObject("prizeList");
		if (prizes != null && !prizes.IsNull)
		{
			// Both arrays have one slot per prize, and index i in each refers to the same prize,
			// with PrizeReceiveIds holding that item's informationId.
			PrizeReceiveIds = new int[prizes.Count];
			m_prizeDataArray = new response_GET_INFORMATION_PRIZE_LIST_ITEM[prizes.Count];
			for (int i = 0; i < prizes.Count; ++i)
			{
				response_GET_INFORMATION_PRIZE_LIST_ITEM item = new response_GET_INFORMATION_PRIZE_LIST_ITEM(prizes[i]);
				PrizeReceiveIds[i] = item.informationId;
				m_prizeDataArray[i] = item;		//プレゼントデータの配列
			}
		}
		else
		{
			// A missing or null prizeList gives empty arrays rather than null.
			PrizeReceiveIds = new int[0];
			m_prizeDataArray = new response_GET_INFORMATION_PRIZE_LIST_ITEM[0];		//プレゼントデータの配列
		}
	}

	public int InformationId { get { return information_id; } set { information_id = value; } }
	public string Title { get { return title; } set { title = value; } }
	public bool ForcePopupFlg { get { return m_forcePopupFlg; } set { m_forcePopupFlg = value; } }
	public string AccessPath { get { return m_accessPath; } set { m_accessPath = value; } }
	public string Message { get { return message; } set { message = value; } }
	public string ExValue { get { return exValue; } set { exValue = value; } }
	public int CategoryType { get { return category_type; } set { category_type = value; } }
	public int LinkCategoryType { get { return link_category_type; } set { link_category_type = value; } }
	public int Priority { get { return priority; } set { priority = value; } }
	public int[] PrizeReceiveIds { get { return prize_receive_ids; } set { prize_receive_ids = value; } }
	public string InfoViewPath { get { return info_view_path; } set { info_view_path = value; } }
	public string OpenTime { get { return open_time; } set { open_time = value; } }
	/// <summary>
	/// Clearing is_new does not make the notice old while prizes remain: with is_new false and two
	/// prize IDs, IsNew still returns true.
	/// </summary>
	public bool IsNew 
	{ 
		get 
		{ 
			// プレゼントアイテムの有無でも判断する
			return ( is_new || (PrizeReceiveIds != null && PrizeReceiveIds.Length > 0) ); 
		} 
		set 
		{ 
			is_new = value; 
		}
	}

	public int LabelType { get { return m_label; } }
	public string BrowserUrl { get; private set; }
	/// <summary>
	/// Setting either prize array does not update the other, so the two can stop matching.
	/// </summary>
	public response_GET_INFORMATION_PRIZE_LIST_ITEM[] PrizeDataArray { get { return m_prizeDataArray; } set { m_prizeDataArray = value; } }


	public bool IsHidden { get { return isHidden; } set { isHidden = value; } }
	private bool isHidden;

	public bool WasOpened { get { return wasOpened; } set { wasOpened = value; } }
	private bool wasOpened;

	/// <summary>
	/// Raw bit flags; use IsSetting to test a single flag.
	/// </summary>
	public int InfoSettingsFlags { get { return m_infoSettingFlags; } }


	private int		information_id ;
	private string	title ;
	private bool	m_forcePopupFlg;
	private string	message ;
	private string	exValue;
	private int		category_type ;
	private int		link_category_type;
	private int 	priority;
	private int[]	prize_receive_ids;
	private string	info_view_path;
	private string	open_time ;
	private bool	is_new;
	private int 	m_label ;
	private int 	m_infoSettingFlags;

	/// <summary>
	/// フラグが設定されているか
	/// </summary>
	/// <param name="s">対象フラグ.</param>
	/// <returns></returns>
	public bool IsSetting(InfoSettings s)
	{
		// Tests one bit of the mask: with flags 2, IS_DISPLAY_ONLY_ONCE is set and
		// IS_DELAY_CLOSE_BUTTON is not, and with flags 3 both are set.
		return (m_infoSettingFlags & (int)s) > 0;
	}

	// ログ表示.
	public void DumpLog(int id)
	{
	}
}
