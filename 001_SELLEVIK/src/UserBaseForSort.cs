/// <summary>
/// フレンドソート用ユーザーデータクラス
/// </summary>
public class UserBaseForSort {
	
	/// <summary>
	/// Fields are protected so subclasses can read and fill them directly.
	/// </summary>
	protected int user_id;					//!< ユーザーID
    protected string user_name;				//!< ユーザー名
    protected int user_level;				//!< ユーザーレベル
	protected string login_time;			//!< ログイン時間
	/// <summary>
	/// Numeric twin of login_time: this int is the one meant for ordering, while the string is for
	/// display. Setting one does not update the other.
	/// </summary>
	protected int login_time_sort;			//!< ログイン時間ソート用
    protected userMonsterData leader_monster;	//!< リーダー
	
	/// <summary>
	/// The strings start empty and leader_monster starts as a new userMonsterData, so a default
	/// instance can be read and displayed without null checks.
	/// </summary>
	public UserBaseForSort()
	{
		user_id				= 0;
	    user_name			= string.Empty;
        user_level			= 0;
		login_time			= string.Empty;
		login_time_sort		= 0;
        leader_monster		= new userMonsterData();
	}
	
	public int UserId{
        get{ return user_id; }
        set{ user_id = value; }
    }
    
    public string UserName{
        get{ return user_name; }
        set{ user_name = value; }
    }
    
    public int UserLevel{
        get{ return user_level; }
        set{ user_level = value; }
    }
    
	/// <summary>
	/// 表示用ログイン時間
	/// </summary>
    public string LoginTime{
        get{ return login_time; }
        set{ login_time = value; }
    }
	
	/// <summary>
	/// ソート用のログイン時間
	/// </summary>
    public int LoginTimeSort{
        get{ return login_time_sort; }
        set{ login_time_sort = value; }
    }
    
    public userMonsterData LeaderMonster{
        get{ return leader_monster; }
        // The setter stores the reference it is given, so the caller and this object share the
        // same userMonsterData.
        set{ leader_monster = value; }
    }

    
    //================================================================
    //	デバッグ
    //================================================================

    /// <summary>
    /// ログ出力
    /// </summary>
    public void DumpLog(){
    }

}
