/*
 * Holds a friend history summary: the friend count, the friend points gained, and an array of
 * WorldFellowHistoryListItem. FriendPointBefore and FriendPointAfter read the current total from
 * masterDataManager's userDataInfo each time they are read, so their values change whenever that
 * total changes.
 */
using UnityEngine;

public class WorldFellowHistory {
  
    private int fellow_count;            /// <summary>フレンド数</summary>
    private int friend_point;             /// <summary>獲得フレンドポイント</summary>
    private WorldFellowHistoryListItem[] fellows;       /// <summary>フレンド履歴のリスト</summary>

    /// <summary>
    /// コンストラクタ（初期化に使用）
    /// </summary>
    public WorldFellowHistory()
    {
        fellow_count = 0;
        friend_point = 0;
        // Starts as an empty array so Fellows is not null on a new instance.
        fellows = new WorldFellowHistoryListItem[0];
    }

    /// <summary>
    /// フレンド数
    /// </summary>
    public int FellowCount
    {
        get { return fellow_count; }
        set { fellow_count = value; }
    }

    /// <summary>
    /// 獲得フレンドポイント
    /// </summary>
    public int FriendPoint
    {
        get {
            return friend_point;
        }
        set { friend_point = value; }
    }

    public int FriendPointBefore
    {
        get {    
            // Treats the current total as already including the gain: a total of 500 with
            // friend_point 120 gives 380.
            int fp =  masterDataManager.Instance.userDataInfo.FriendPoint;
            fp -= friend_point;
            return fp;
        }
    }

    public int FriendPointAfter
    {
        get
        {
            return masterDataManager.Instance.userDataInfo.FriendPoint;
        }
    }

    /// <summary>
    /// フレンド履歴のリスト
    /// </summary>
    public WorldFellowHistoryListItem[] Fellows
    {
        get { return fellows; }
        set { fellows = value; }
    }

	/// <summary>
	/// ログに出力します
	/// </summary>
	public void DumpLog()
	{
	}
}
