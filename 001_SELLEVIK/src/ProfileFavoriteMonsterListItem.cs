/// <summary>
/// プロフィール役割
/// お気に入りモンスターリスト項目
/// IDS_PROD_OT-121
/// </summary>
public class ProfileFavoriteMonsterListItem {
	/// <summary>
	/// Holds the per-user monster id of the favourited monster.
	/// </summary>
	int		monsterUserId = 0;


//----------------------------
//	コンストラクタ
//----------------------------
	public ProfileFavoriteMonsterListItem(){
		monsterUserId = 0;
	}
	
	
//----------------------------
//	プロパティ
//----------------------------
	/// <summary>
	/// お気に入りに加えているモンスターの、ユーザーに固有なモンスター ID
	/// </summary>
	public int MonsterUserId{
		get{ return monsterUserId; }
		set{ monsterUserId = value; }
	}


//================================================================
//	デバッグ
//================================================================

	/// <summary>
	/// ログ出力
	/// </summary>
	public void DumpLog( int id ){
	}

}
