/*
 * Holds one exchange entry and its rewards. The full constructor copies the given values and
 * indexes rewardList by groupId into groupRewardList, which GetGroupRewardList later reads and
 * extends. IsShowTermDate compares endUnixTime with the current UTC clock to decide whether an end
 * date needs showing. GetTermString turns startUnixTime and endUnixTime into a localized period
 * string.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 交換リスト情報クラス
/// </summary>
public class ExchangeListData
{
	//無期限判定する残り期間（730日）
	private const int INFINITY_BORDER_DAYS = 730;

	/// <summary>
	/// Empty entry: IDs, counts and times are 0, strings are empty and both reward collections are
	/// empty, while userItemCnt stays null and informationId stays 0.
	/// </summary>
	public ExchangeListData ()
	{
		assetExchangeId = 0;
		typeCnt = 0;
		name = string.Empty;
		status = 0;
		bundlePath = string.Empty;
		accessPath = string.Empty;
		rewardList = new List<ExchangeRewardData>();
        groupRewardList = new Dictionary<int, List<ExchangeRewardData>>();
        startUnixTime = 0;
        endUnixTime = 0;
        viewType = 0;
	}


    public ExchangeListData(int _assetExchangeId, int _typeCnt, string _name, int _status, string _bundlePath, 
	                                  string _accessPath, List<AssetData> _userItemCnt, List<ExchangeRewardData> _rewardList, 
	                                  int _informationId, int _startUnixTime, int _endUnixTime, int _viewType)
    {
        assetExchangeId = _assetExchangeId;
        typeCnt = _typeCnt;
		name = _name;
		status = _status;
		bundlePath = _bundlePath;
		accessPath= _accessPath;
        userItemCnt = _userItemCnt;
		rewardList= _rewardList;
        // Rewards are bucketed by groupId in list order, so groupIds 1, 1, 2 give {1: [first,
        // second], 2: [third]}; a null rewardList leaves the dictionary empty.
        groupRewardList = new Dictionary<int, List<ExchangeRewardData>>();
        // グループID単位ごとに交換リスト分け
        if (rewardList != null)
        {
            foreach (ExchangeRewardData reward in rewardList)
            {
                if (!groupRewardList.ContainsKey(reward.groupId))
                {
                    groupRewardList[reward.groupId] = new List<ExchangeRewardData>(); 
                }
                List<ExchangeRewardData> rewardGroupList = groupRewardList[reward.groupId];
                rewardGroupList.Add(reward);
            }
        }
		informationId = _informationId;
        startUnixTime = _startUnixTime;
        endUnixTime = _endUnixTime;
        viewType = _viewType;
    }

	//交換対象ID
	public int assetExchangeId{get; private set;}
	//交換回数
	public int typeCnt{get; private set;}
	//交換対象名称
	public string name{get; private set;}
	//交換可能回数
	public int status{get; private set;}
	//交換対象背景画像名
	public string bundlePath{get; private set;}
	//交換対象背景画像URL
	public string accessPath{get; private set;}


	//交換対象情報ID
	public int informationId{get; private set;}
	//所持アイテム数
	public List<AssetData> userItemCnt{get; private set;}
	//交換対象リスト
	public List<ExchangeRewardData> rewardList{get; private set;}

    //グループID単位に交換する景品一覧
    public Dictionary<int , List<ExchangeRewardData>> groupRewardList;

    //交換対象表示開始時間 (Unixタイム)
    public int startUnixTime{get; private set;}
    //交換対象表示終了時間 (Unixタイム)
    public int endUnixTime{get; private set;}

    //バナー表示タイプ (0:通常バナー 1: 月間報酬バナー)
    public int viewType{get; private set;}
    
    /// <summary>
    /// Returns the stored list itself, so adding to it changes groupRewardList; an unknown groupId
    /// gets a new empty list inserted and returned.
    /// </summary>
    public List<ExchangeRewardData> GetGroupRewardList(int groupId)
    {
        if (!groupRewardList.ContainsKey(groupId))
        {
            groupRewardList[groupId] = new List<ExchangeRewardData>();
        }
        return groupRewardList[groupId];
    }
	/// <summary>
	/// 終了日付の期間表示が必要か
	/// </summary>
	public bool IsShowTermDate()
	{
		// Seconds since the Unix epoch in UTC, truncated to int so it can be compared with
		// endUnixTime.
		TimeSpan t = DateTime.UtcNow - new DateTime(1970, 1, 1);
		int timestamp = (int)t.TotalSeconds;
		// Remaining seconds until the end: an end 10 days away gives a span of 864,000, below the
		// border, so the date is shown; an end already passed gives a negative span and also
		// returns true.
		int span = endUnixTime-timestamp;
		if (IsInfinityEnd(span))
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// 無期限判定
	/// </summary>
	static bool IsInfinityEnd(int periodSec)
	{
		// The border is 730 × 86,400 = 63,072,000 seconds; a period at or above it counts as
		// having no end.
		if ((INFINITY_BORDER_DAYS * 86400) <= periodSec)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// 交換対象 表示期間取得
	/// UI表示期間 x/x - y/y
	/// </summary>
	public string GetTermString()
	{
		DateTime startDate = UIUtil.ConvertUnixTimeToDateTime(startUnixTime);
        DateTime endDate = UIUtil.ConvertUnixTimeToDateTime(endUnixTime);

		// The localized format receives the start date first and then the end date, each written
		// as MM/dd HH:mm.
		string format = UIManager.LocalizeKey("TRADE_LIST_TERM_DATE_FORMAT", null);

		string termDate = UIUtil.Format(format,
			startDate.ToString("MM/dd HH:mm"),
			endDate.ToString("MM/dd HH:mm")
		);

		return termDate;
	}
}
