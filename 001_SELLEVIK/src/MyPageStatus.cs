/*
 * Holds three notification counts for the my page: claimable prizes, unread information and unread
 * profile comments. Each count is a plain get and set with no clamping or validation, so any int,
 * including a negative one, is stored as given. The constructor starts all three at 0.
 */
using System;

//============================================================================
// マイページステータス
//============================================================================
[Serializable]
public class MyPageStatus
{
	//=================================================
	#region プロパティ
    private const int BATDGE_LIMIT_FOR_DISP = 99;

    // 報酬受取可（デイリー/月間）
    private int num_prize;
	/// <summary>報酬受取可（デイリー/月間）</summary>
	public int NumPrize
	{
		get { return num_prize; }
		set { num_prize = value; }
	}
    // インフォメーションの未読数
    private int num_info;
    public int NumInfo
    {
        get { return num_info; }
        set { num_info = value; }
    }
    // プロフィールコメントの未読数
    private int num_profile_comment;
    /// <summary>プロフィールコメントの未読数</summary>
    public int NumProfileComment
    {
        get { return num_profile_comment; }
        set { num_profile_comment = value; }
    }
    #endregion

	//=================================================
	#region 関数
	/// <summary>コンストラクタ</summary>
	public MyPageStatus()
	{
		num_prize = 0;
        num_info = 0;
        num_profile_comment = 0;
	}


	#endregion
}
