/// <summary>
/// プロフィール役割
/// お気に入りユーザーリスト項目
/// </summary>
public class ProfileFavoriteUserListItem
{
	int				userId;
	string			userName;
	string			description;
	int				level;
	string			loginTime;													//!< 最終ログイン日時
	/// <summary>
	/// The int value used to order rows by last login, kept apart from the display string.
	/// </summary>
	int				loginTimeSort;												//!< ソート用ログイン日時
	userMonsterData	leaderMonster;

	//----------------------------

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public ProfileFavoriteUserListItem()
	{
		userId				= 0;
		userName			= string.Empty;
		description			= string.Empty;
		level				= 0;
		loginTime			= string.Empty;
		loginTimeSort		= 0;
		leaderMonster		= new userMonsterData();
	}


	//----------------------------

	/// <summary>
	/// ユーザー ID
	/// </summary>
	public int UserId
	{
		get { return userId; }
		set { userId = value; }
	}

	/// <summary>
	/// ユーザー名
	/// </summary>
	public string UserName
	{
		get{ return userName; }
		set{ userName = value; }
	}

	/// <summary>
	/// 説明
	/// </summary>
	public string Description
	{
		get { return description; }
		set { description = value; }
	}

	/// <summary>
	/// レベル
	/// </summary>
	public int Level
	{
		get{ return level; }
		set{ level = value; }
	}
    
    /// <summary>
    /// 最終ログイン日時
    /// </summary>
    public string LoginTime {
        get { return loginTime; }
        set { loginTime = value; }
    }
 
    /// <summary>
    /// ソート用最終ログイン日時
    /// </summary>
    public int LoginTimeSort {
        get { return loginTimeSort; }
        set { loginTimeSort = value; }
    }
 
	/// <summary>
	/// リーダーのデータ
	/// </summary>
	public userMonsterData LeaderMonster{
		get{ return leaderMonster; }
		set{ leaderMonster = value; }
	}


	//================================================================
	//	デバッグ
	//================================================================

	/// <summary>
	/// ログ出力
	/// </summary>
	public void DumpLog( int id )
	{
	}
}
