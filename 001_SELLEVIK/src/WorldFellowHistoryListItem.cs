/*
 * Holds one friend history row: user id, name, level, the time the friend was registered (kept as
 * a string), and the leader monster id, all freely settable.
 */
using UnityEngine;

public class WorldFellowHistoryListItem {
  
    private int user_id;            /// <summary>ユーザーID</summary>
    private string name;             /// <summary>ユーザー名</summary>
    private int level;       /// <summary>レベル</summary>
    private string fellow_time;      /// <summary>フレンド登録日時</summary>
    private int leader_monster_id;      /// <summary>リーダーモンスターID</summary>

    /// <summary>
    /// コンストラクタ（初期化に使用）
    /// </summary>
    public WorldFellowHistoryListItem()
    {
        // Numbers start at 0 and strings at string.Empty, so Name and FellowTime are not null on a
        // new instance.
        user_id = 0;
        name = string.Empty;
        level = 0;
        fellow_time = string.Empty;
        leader_monster_id = 0;
    }

    /// <summary>
    /// ユーザーID
    /// </summary>
    public int UserId
    {
        get { return user_id; }
        set { user_id = value; }
    }

    /// <summary>
    /// ユーザー名
    /// </summary>
    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    /// <summary>
    /// レベル
    /// </summary>
    public int Level
    {
        get { return level; }
        set { level = value; }
    }

    /// <summary>
    /// フレンド登録日時
    /// </summary>
    public string FellowTime
    {
        // Returned as stored; no date parsing or format check happens here.
        get { return fellow_time; }
        set { fellow_time = value; }
    }

    /// <summary>
    /// リーダーモンスターID
    /// </summary>
    public int LeaderMonsterId
    {
        // Only the id is kept; the monster's own data is not resolved here.
        get { return leader_monster_id; }
        set { leader_monster_id = value; }
    }

	/// <summary>
	/// ログに出力します
	/// </summary>
	public void DumpLog(int id)
	{
	}
}
