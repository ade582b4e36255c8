/// <summary>
/// プレー内容情報
/// </summary>
public class ProfilePlayData {

    /// <summary>
    /// RANK_NONE is 0, and RANK_SS through RANK_E take 1 to 7 in declaration order.
    /// </summary>
    public enum PUZZLE_TECHNIQUE {
        RANK_NONE = 0,
        RANK_SS,
        RANK_S,
        RANK_A,
        RANK_B,
        RANK_C,
        RANK_D,
        RANK_E,
    };	
     
     
    private int 		level;                          //!< レベル
    private int 		exp;                            //!< 経験値
    /// <summary>
    /// Paired by index with monster_levels: BattlePower reads monster_levels[i] for every positive
    /// monster_master_ids[i]. The level array must therefore reach at least as far as the last
    /// positive id.
    /// </summary>
    private int[]		monster_master_ids;				//!< フレンドのリーダーのモンスター id
	private int[]		monster_levels;					//!< フレンドのリーダーのモンスターレベル
    /// <summary>
    /// Held as a plain int, and no conversion to PUZZLE_TECHNIQUE happens in this class.
    /// </summary>
    private int 		puzzle_technique;               //!< パズル上手
    
    //クエスト情報
    private int			quest_latest_world_id;          //!< クエストに最後に挑戦したのワールド ID
    private int			quest_clear_num;                //!< クエストのクリア数
    private int			quest_max_chain_num;            //!< クエスト中の最大チェイン数
    private int			quest_max_damage;               //!< クエスト中の最大ダメージ数
    private int			quest_star_num;                 //!< 獲得した星の数
    private int			quest_total_star_num;           //!< 全てのスター（3つ）獲得した数
    
    //その他の情報
    private int			other_shake_num;                //!< たまご孵化回数
    private int			other_shake_user_num;           //!< 集めたフレンドの数
    private int			other_total_play_time; 			//!< プレイ時間

    /// <summary>
    /// Both fellow arrays start empty rather than null. Copy relies on this because it reads their
    /// Length.
    /// </summary>
    private ProfilePlayDataFellowListItem[]			quest_fellow_items; 		//!< 一緒に冒険（サーバーで設定）
    private ProfilePlayDataFellowListItem[]			quest_client_fellow_items; 	//!< 一緒に冒険（クライアント・非サーバー）
    
    private int				endless_max_floor;       			//!< 無限回廊到達フロア数
    
    private ProfilePlayDataLeague	league;							//!< 社内リーグ情報
        
    //----------------------------
    //
    // コンストラクタ
    //
    //----------------------------
	public ProfilePlayData()
	{
        // Every array and the league object start non-null, so the Length reads in BattlePower and
        // Copy work on a default-built instance.
        level						= 0;
        exp							= 0;                        
        monster_master_ids			= new int[0];
        monster_levels			    = new int[0];	
        puzzle_technique			= 0;
        quest_latest_world_id		= 0;
        quest_clear_num				= 0;
        quest_max_chain_num			= 0;
        quest_max_damage			= 0;
        quest_star_num				= 0;
        quest_total_star_num		= 0;
        other_shake_num				= 0;
        other_shake_user_num		= 0;
        other_total_play_time		= 0;
        
		quest_fellow_items			= new ProfilePlayDataFellowListItem[0];
		quest_client_fellow_items	= new ProfilePlayDataFellowListItem[0];
		
        endless_max_floor			= 0;
        league						= new ProfilePlayDataLeague();
	}
	

    //----------------------------
    //
    // プロパティ（取得）
    //
    //----------------------------
    public int Level{
      	get{ return level; }
      	set{ level = value; }
    }

    public int Exp {
        get { return exp; }
        set { exp = value; }
    }

    /// <summary>
    /// 次のレベルまでに必要となる経験値
    /// </summary>
    public int ExpNeedForNext {
        get {
            // Returns the experience still missing for level + 1, never negative. Example: a
            // threshold of 1500 and exp of 1200 give 300. The trailing underscore keeps the local
            // apart from the field.
            int exp_ = CalcUser.CalcExp(level + 1);
            if (exp_ > exp) {
                return (exp_ - exp);
            }
            return 0;
        }
    }

    /// <summary>
    /// 次のレベルまでに必要となる経験値
    /// </summary>
    public int ExpBarBaseValue {
        get {
            // Gives the width of the current level band, used as the bar's maximum. Returns 0 when
            // CalcExp(level + 1) is not above CalcExp(level).
            int exp1 = CalcUser.CalcExp(level);
            int exp2 = CalcUser.CalcExp(level + 1);
            if (exp2 > exp1) {
                return (exp2 - exp1);
            }
            return 0;
        }
    }

    /// <summary>
    /// 現在のレベルの経験値
    /// </summary>
    public int ExpBarValue {
        get {
            // Gives the experience gained since reaching the current level, floored at 0. With a
            // threshold of 1000 and exp of 1200 it returns 200.
            int exp_ = CalcUser.CalcExp(level);
            if (exp > exp_) {
                return (exp - exp_);
            }
            return 0;
        }
    }

    /// <summary>
    /// リーダーモンスター(= 所持モンスター) ID
    /// </summary>
    public int[] MonsterMasterIds{
        // Returns the live array, not a copy.
        get{ return monster_master_ids; }
        set{ monster_master_ids = value; }
    }

	/// <summary>
	/// リーダーのモンスターレベル
	/// プロフィール表示で使用。
	/// </summary>
	public int[] MonsterLevels{
		// Must be indexed in step with MonsterMasterIds; see BattlePower.
		get{ return monster_levels; }
		set{ monster_levels = value; }
	}

    /// <summary>
    /// 戦力
    /// </summary>
    public int BattlePower {
        // Recomputed on every read by summing CalcAttack over the leader monsters. Ids of 0 or
        // below are skipped, so empty slots add nothing. Example: ids {10, 0, 12} with levels {5,
        // 0, 7} give CalcAttack(10, 5) + CalcAttack(12, 7). An empty id array returns 0.
        get {
            int power = 0;
            for (int i = 0; i < monster_master_ids.Length; ++i) {
                if (0 < monster_master_ids[i]) {
                    power += CalcMonster.CalcAttack(monster_master_ids[i], monster_levels[i]);
                }
            }
            return power;
        }
    }

    /// <summary>
    /// パズル上手
    /// </summary>
    public int PuzzleTechnique {
        get{ return puzzle_technique; }
        set{ puzzle_technique = value; }
    }


	
    //---------------------------
    //
    // クエスト情報
    //
    //---------------------------    
	/// <summary>
	/// 最後にプレイしたワールド区分
	/// </summary>
    public int QuestLatestWorldId {
        get{ return quest_latest_world_id; }
        set{ quest_latest_world_id = value; }
    }

    public string QuestLatestWorldName {
        get { 
			// Looked up in master data on every read; returns an empty string when no world
			// matches quest_latest_world_id.
			WorldMasterData master = masterDataManager.Instance.getWorldMasterData(quest_latest_world_id);
			if( master != null ) {
				return master.Name;
			}
            return string.Empty; }
    }
	
    public int QuestClearNum{
        get{ return quest_clear_num; }
        set{ quest_clear_num = value; }
    }

    public int QuestMaxChainNum{
        get{ return quest_max_chain_num; }
        set{ quest_max_chain_num = value; }
    }

    public int QuestMaxDamage{
        get{ return quest_max_damage; }
        set{ quest_max_damage = value; }
    }

    public int QuestStarNum{
        get{ return quest_star_num; }
        set{ quest_star_num = value; }
    }

    public int QuestTotalStarNum{
        get{ return quest_total_star_num; }
        set{ quest_total_star_num = value; }
    }


    //---------------------------
    //
    // その他の情報
    //
    //---------------------------    
    public int OtherShakeNum{
        get{ return other_shake_num; }
        set{ other_shake_num = value; }
    }
    
    public int OtherShakeUserNum{
        get{ return other_shake_user_num; }
        set{ other_shake_user_num = value; }
    }

    public int OtherFavoriteNum{
        // Always 0; there is no backing field or setter.
        get{ return 0; }
    }
	
    public int OtherTotalPlayTime{
        get{ return other_total_play_time; }
        set{ other_total_play_time = value; }
    }

    /// <summary>
    /// プレイ時間(h)
    /// </summary>
    public int OtherTotalPlayTimeInHour {
        get {
            // Integer division truncates, so 7199 gives 1 and 3599 gives 0.
            return other_total_play_time / 3600;
        }
    }

	/// <summary>
	/// 一緒に冒険
	/// </summary>
    public ProfilePlayDataFellowListItem[] QuestFellowItems {
        // quest_fellow_items and quest_client_fellow_items are separate arrays kept side by side.
        // Copy duplicates both, but nothing here merges them.
        get{ return quest_fellow_items; }
        set{ quest_fellow_items = value; }
    }
	
	public ProfilePlayDataFellowListItem[] QuestClientFellowItems {
        get{ return quest_client_fellow_items; }
        set{ quest_client_fellow_items = value; }
    }

    public int EndlessMaxFloor {
        get { return endless_max_floor; }
        set { endless_max_floor = value; }
    }

    public ProfilePlayDataLeague League {
        get { return league; }
        set { league = value; }
    }

	//---------------------------
    
    /// <summary>
    /// 現在使われていないパラメータ。
    /// 確認せずに削除しないこと。
    /// </summary>
    public int QuestEventClearNum{
        // Every property from here to EventBestScore returns a fixed zero or empty string and has
        // no setter, so assigning to any of them does not compile.
        get{ return 0; }
    }

    public int PvpLeagueId{
        get{ return 0; }
    }

    public string PvpLeagueName{
        get{ return string.Empty; }
    }

    public int PvpLeagueRank{
        get{ return 0; }
    }

    public int PvpWinNum{
        get{ return 0; }
    }

    public int GoldGateBestScore{
        get{ return 0; }
    }

    public int CrashGateClearNum{
        get{ return 0; }
    }

    public int LimitGateClearNum{
        get{ return 0; }
    }

    public int EventDungeonClearType{
        get{ return 0; }
    }

    public int EventDungeonClearNum{
        get{ return 0; }
    }
    
    public int EventClearNum{
        get{ return 0; }
    }
    
    public int EventBestScoreRank{
        get{ return 0; }
    }
    
    public int EventBestScore{
        get{ return 0; }
    }
    
    
    
    //---------------------------
    //
    // コピー
    //
    //---------------------------    
	/// <summary>
	/// コピーコンストラクタだお。
	/// </summary>
	public ProfilePlayData(ProfilePlayData _data) {
		// Goes straight to Copy with no default initialisation. _data, its two fellow arrays and
		// every item in them must be non-null, or Copy throws NullReferenceException.
		Copy(_data);
	}

	public void Copy(ProfilePlayData _data) {
        // Scalar fields copy by value. The two int arrays go through Misc.DuplicateData. Each
        // fellow item is rebuilt through its copy constructor, so edits to the copy's items leave
        // _data's items alone. league stays shared by reference.
        level						= _data.level;
        exp							= _data.exp;
        monster_master_ids			= Misc.DuplicateData(_data.monster_master_ids);
        monster_levels 				= Misc.DuplicateData(_data.monster_levels);
       	puzzle_technique			= _data.puzzle_technique;
		
        quest_latest_world_id		= _data.quest_latest_world_id;
        quest_clear_num				= _data.quest_clear_num;
        quest_max_chain_num			= _data.quest_max_chain_num;
        quest_max_damage			= _data.quest_max_damage;
        quest_star_num				= _data.quest_star_num;
        quest_total_star_num		= _data.quest_total_star_num;
        
        other_shake_num				= _data.other_shake_num;
        other_shake_user_num		= _data.other_shake_user_num;
        
        other_total_play_time		= _data.other_total_play_time;
        
        // Allocates a new array of the source's length before filling it; an empty source gives an
        // empty array, not null.
        quest_fellow_items          = new ProfilePlayDataFellowListItem[_data.quest_fellow_items.Length];
        for (int i = 0; i < _data.quest_fellow_items.Length; ++i)
        {
            quest_fellow_items[i] = new ProfilePlayDataFellowListItem(_data.quest_fellow_items[i]);
        }

		quest_client_fellow_items	= new ProfilePlayDataFellowListItem[_data.quest_client_fellow_items.Length];
		for( int i = 0; i < _data.quest_client_fellow_items.Length; ++i ){
			quest_client_fellow_items[i] = new ProfilePlayDataFellowListItem(_data.quest_client_fellow_items[i]);
		}

        endless_max_floor			= _data.endless_max_floor;
        // This is the same league object as _data's. A change to its Current or Latest made
        // through either instance shows in both.
        league						= _data.league;
    }
    
    
        
    //================================================================
    //	デバッグ
    //================================================================
	public void DumpLog(){
    }
}

/// <summary>
/// 社内リーグ用プレーデータ
/// </summary>
public class ProfilePlayDataLeague {
	/// <summary>
	/// False until set. latest and current exist whatever this flag holds.
	/// </summary>
	bool						is_released;	//!< 社内リーグが開始しているかどうか
	ProfilePlayDataLeagueInfo	latest;			//!< 前回のリーグ情報
	ProfilePlayDataLeagueInfo	current;		//!< 今回のリーグ情報

	/// <summary>
	/// latest and current start as NO_ENTRY records with rank 0 and 0 points, so a user with no
	/// league history still has both objects to read.
	/// </summary>
	public ProfilePlayDataLeague() {
		is_released = false;
		latest		= new ProfilePlayDataLeagueInfo();
		current		= new ProfilePlayDataLeagueInfo();
	}

	//-------------------------

	public bool IsReleased {
		get { return is_released; }
		set { is_released = value; }
	}

	/// <summary>
	/// 前回のリーグ情報
	/// 参加していない場合を想定する
	/// 前のリーグではエントリーしていない場合もある。
	/// </summary>
	public ProfilePlayDataLeagueInfo Latest {
		get { return latest; }
		set { latest = value; }
	}

	/// <summary>
	/// 今回のリーグ情報
	/// 参加していない場合を想定する
	/// </summary>
	public ProfilePlayDataLeagueInfo Current {
		get { return current; }
		set { current = value; }
	}

	//----------------------------
	
	public void DumpLog(){
	}
}

/// <summary>
/// 社内リーグのリーグ情報。
/// </summary>
public class ProfilePlayDataLeagueInfo {
	/// <summary>
	/// 参加ステータス
	/// </summary>
	public enum STATUS {
		/// <summary>
		/// NO_ENTRY is 0, so a zero-initialised status reads as not entered; the constructor also
		/// sets it explicitly.
		/// </summary>
		NO_ENTRY,			//!< 未参加
		ENTRY,				//!< 参加中
	};

	/// <summary>
	/// A NO_ENTRY record keeps rank and league_point at 0 unless they are set separately.
	/// </summary>
	private int				rank;				//!< アカウント順位
	private STATUS			status;				//!< 参加ステータス
	private int				league_point;		//!< 社内リーグポイント

	//-------------------------

	public ProfilePlayDataLeagueInfo() {
		rank			= 0;
		status			= STATUS.NO_ENTRY;
		league_point	= 0;
	}

	//-------------------------

	public int Rank {
		get { return rank; }
		set { rank = value; }
	}

	public STATUS Status {
		get { return status; }
		set { status = value; }
	}

	public int LeaguePoint {
		get { return league_point; }
		set { league_point = value; }
	}

	//-------------------------
	
	public void DumpLog(){
	}
}

public class ProfilePlayDataFellowListItem {
	int				user_id;
	string			name;
	int				level;
	string			fellow_time;
	int				leader_monster_id;
	
	/// <summary>
	/// Strings start empty instead of null, so a default item can be shown without null checks.
	/// </summary>
	public ProfilePlayDataFellowListItem() {
		user_id				= 0;
		name				= string.Empty;
		level				= 0;
		fellow_time			= string.Empty;
		leader_monster_id	= 0;
	}

	/// <summary>
	/// Built only from _data through Copy, so _data must be non-null.
	/// </summary>
	public ProfilePlayDataFellowListItem(ProfilePlayDataFellowListItem _data) {
		Copy (_data);
	}

    //===========================================
	
	public int UserId {
		get { return user_id; }
		set { user_id = value; }
	}
	
	public string Name {
		get { return name; }
		set { name = value; }
	}
	
	public int Level {
		get { return level; }
		set { level = value; }
	}
	
	public string FellowTime {
		get { return fellow_time; }
		set { fellow_time = value; }
	}
	
	public int LeaderMonsterId {
		get { return leader_monster_id; }
		set { leader_monster_id = value; }
	}
	
	//===========================================
	
	public void Copy( ProfilePlayDataFellowListItem _data ) {
		// All five fields are ints or strings, so after the copy this item shares nothing mutable
		// with _data.
		user_id				= _data.user_id;
		name				= _data.name;
		level				= _data.level;
		fellow_time			= _data.fellow_time;
		leader_monster_id	= _data.leader_monster_id;
	}

	//================================================================
	//	デバッグ
	//================================================================
	public void DumpLog( int id ){
    }
}
