/// <summary>
/// Holds one user's profile for display: identity, level and experience, leader monster, login
/// times, friend flags and play statistics. Most members are plain fields behind get/set
/// properties. The derived ones (experience-bar values, leader monster name, rarity, HP and attack,
/// latest world name) are recomputed on every read from CalcUser, CalcMonster or masterDataManager
/// rather than cached. SetPlayData overwrites the level, experience and statistics fields from a
/// ProfilePlayData and leaves the identity, login and friend fields as they are. Copy and the copy
/// constructor take another instance field by field, but some members stay shared between the two.
/// </summary>
public class ProfileDetailData
{
    // IDS_PRODUCTION_OT-149　プロフィールのクラスを変更
    private	int		user_id;						//!< ユーザーID
    private	string	user_id_for_disp;				//!< ユーザー表示用ID
    private	string	name;							//!< ユーザー名
    private	int		level;							//!< レベル
    private	int		exp;							//!< 経験値
    private	string	message;						//!< 自己紹介
    private	int		leader_monster_master_id;		//!< リーダーモンスターID
    private	int		leader_monster_level;			//!< リーダーモンスターレベル
    private	userMonsterData	leader_monster_data;	//!< リーダーモンスターのデータ　図鑑画面で利用
    private	string	login_time;						//!< 最終ログイン日時
	private	int		loginTimeSort;					//!< ソート用ログイン日時
    private	bool	is_friend;						//!< フレンド登録済フラグ
    private	bool	is_favorite;					//!< お気に入り登録済フラグ
    private	int		comment_num;					//!< プロフィールのコメント数
    // プレー内容系
    private	int		puzzle_rank;					//!< パズル上手
    private	int		quest_clear_num;				//!< クリアしたクエストの個数
    private	int		quest_star_num;					//!< 獲得した星の数
    private	int		quest_total_star_num;			//!< 星全部獲得したクエストの個数
    private	int		quest_max_chain_num;			//!< プレイ中の最大コンボ数
    private	int		quest_max_damage;				//!< クエスト中の最大ダメージ
    private	int		quest_latest_world_id;			//!< クエスト最新挑戦マップ
    private int[]	monster_master_ids;				//!< 所持モンスターID	
    private int		battle_power;					//!< 戦力
    private	bool	is_view_collection;				//!< コレクション公開フラグ
    private int		endless_max_floor;				//!< 無限回廊最高到達フロア
    private ProfilePlayDataLeague	league;			//!< 社内リーグ
    
    /// <summary>
    /// Every reference field starts non-null: empty strings, an empty array, a fresh
    /// userMonsterData and a fresh ProfilePlayDataLeague. A default-built instance can therefore be
    /// read without null checks.
    /// </summary>
    public ProfileDetailData()
    {
        user_id						= 0;
        user_id_for_disp			= string.Empty;
        name						= string.Empty;
        level						= 0;
        exp							= 0;
        message						= string.Empty;
        leader_monster_master_id	= 0;
        leader_monster_level		= 0;
        leader_monster_data			= new userMonsterData();
        login_time					= string.Empty;
        loginTimeSort				= 0;
        is_friend					= false;
        is_favorite					= false;
        comment_num					= 0;
        puzzle_rank					= 0;
        quest_clear_num				= 0;
        quest_star_num				= 0;
        quest_total_star_num		= 0;
        quest_max_chain_num			= 0;
        quest_max_damage			= 0;
        quest_latest_world_id		= 0;
        monster_master_ids			= new int[0];
        battle_power				= 0;
        is_view_collection			= false;
        endless_max_floor			= 0;
        league						= new ProfilePlayDataLeague();
    }

	/// <summary>
	/// Builds the copy only through Copy, so _data must be non-null because Copy reads its fields
	/// directly. Nothing is pre-initialised here, so a null in _data stays null in the copy.
	/// </summary>
	public ProfileDetailData(ProfileDetailData _data) {
		Copy(_data);
	}

    public int UserId {
        get { return user_id; }
        set { user_id = value; }
    }
    public string UserIdForDisp {
        get { return user_id_for_disp; }
        set { user_id_for_disp = value; }
    }
    public string Name {
        get { return name; }
        set { name = value; }
    }
    public int Level {
        get { return level; }
        set { level = value; }
    }
    public int Exp {
        get { return exp; }
        set { exp = value; }
    }
    /// <summary>
    /// (性能が非常に悪いので)毎フレーム呼ばない事
    /// </summary>
    public int ExpNeedForNext {
        // Returns the experience still needed to reach level + 1, never below zero. Example: if
        // CalcExp(6) is 1500 and exp is 1200 at level 5, it returns 300; with exp at 1500 or more
        // it returns 0. The local exp shadows the field, hence this.exp in the comparison.
        get {
            int exp = CalcUser.CalcExp(level + 1);
            if (exp > this.exp) {
                return (exp - this.exp);
            }
            return 0;
        }
    }
    public int ExpBarBaseValue {
        // Gives the width of the current level band for the experience bar: CalcExp(level + 1)
        // minus CalcExp(level), or 0 if the next threshold is not higher. With thresholds 1000 and
        // 1500 it returns 500.
        get {
            int exp1 = CalcUser.CalcExp(level);
            int exp2 = CalcUser.CalcExp(level + 1);
            if (exp2 > exp1) {
                return exp2 - exp1;
            }
            return 0;
        }
    }
    public int ExpBarValue {
        // Gives progress inside the current band: exp minus the current level's threshold, never
        // below 0. With threshold 1000 and exp 1200 it gives 200, which against an ExpBarBaseValue
        // of 500 is 40 percent of the bar.
        get {
            int exp = CalcUser.CalcExp(level);
            if (this.exp > exp) {
                return this.exp - exp;
            }
            return 0;
        }
    }
    public string Message {
        get { return message; }
        set { message = value; }
    }
    public int LeaderMonsterMasterId {
        get { return leader_monster_master_id; }
        set { leader_monster_master_id = value; }
    }
    public int LeaderMonsterLevel {
        get { return leader_monster_level; }
        set { leader_monster_level = value; }
    }
    public string LeaderMonsterName {
        get { 
			// Looks up the monster master record on every read. An id with no master record yields
			// an empty string rather than null.
			monsterMasterData monsterMaster = masterDataManager.Instance.getMonsterMasterData(leader_monster_master_id);
			if( monsterMaster != null ) {
				return monsterMaster.MonsterName;
			}
            return string.Empty; }
    }
    public int LeaderMonsterRare {
        get { 
			// Uses the same lookup as LeaderMonsterName and returns 0 when the id has no master
			// record.
			monsterMasterData monsterMaster = masterDataManager.Instance.getMonsterMasterData(leader_monster_master_id);
			if( monsterMaster != null ) {
				return monsterMaster.Rare;
			}
            return 0; }
    }
    public int LeaderMonsterHp {
        get {
            // Computed from leader_monster_master_id and leader_monster_level alone, not from
            // leader_monster_data.
            return CalcMonster.CalcHp(leader_monster_master_id, leader_monster_level);
        }
    }
    public int LeaderMonsterAttack {
        get {
            return CalcMonster.CalcAttack(leader_monster_master_id, leader_monster_level);
        }
    }
    public userMonsterData LeaderMonsterData {
        get { return leader_monster_data; }
        set { 
            // Stores a new userMonsterData built from value rather than value itself. The -1 below
            // is therefore written to that new instance, and the object passed in keeps its own
            // id.
            leader_monster_data = new userMonsterData(value);
            // 強化合成等で使用しないように、id を無効値に変更
            leader_monster_data.UserMonsterId = -1;
        }
    }
    /// <summary>
    /// IDS_SDC-312 フレンドリストログイン日時対応
    /// 最終ログイン日時。
    /// 文字列表示用。
    /// </summary>
	public string LoginTime{
        get { return login_time; }
        set { login_time = value; }
    }
    
    /// <summary>
    /// IDS_SDC-312 フレンドリストログイン日時対応
    /// ソート用最終ログイン日時。
    /// </summary>
	public int LoginTimeSort {
        get { return loginTimeSort; }
        set { loginTimeSort = value; }
    }
	
    public bool IsFriend {
        get { return is_friend; }
        set { is_friend = value; }
    }
    public bool IsFavorite {
        get { return is_favorite; }
        set { is_favorite = value; }
    }
    public int CommentNum {
        get { return comment_num; }
        set { comment_num = value; }
    }
    public int PuzzleRank {
        get { return puzzle_rank; }
        set { puzzle_rank = value; }
    }
    public int QuestClearNum {
        get { return quest_clear_num; }
        set { quest_clear_num = value; }
    }
    public int QuestStarNum {
        get { return quest_star_num; }
        set { quest_star_num = value; }
    }
    public int QuestTotalStarNum {
        get { return quest_total_star_num; }
        set { quest_total_star_num = value; }
    }
    public int QuestMaxChainNum {
        get { return quest_max_chain_num; }
        set { quest_max_chain_num = value; }
    }
    public int QuestMaxDamage {
        get { return quest_max_damage; }
        set { quest_max_damage = value; }
    }
    public int QuestLatestWorldId {
        get { return quest_latest_world_id; }
        set { quest_latest_world_id = value; }
    }
    public string QuestLatestWorldName {
        get { 
			// Resolves the world name from master data on every read; returns an empty string when
			// quest_latest_world_id has no world record.
			WorldMasterData master = masterDataManager.Instance.getWorldMasterData(quest_latest_world_id);
			if( master != null ) {
				return master.Name;
			}
            return string.Empty; }
    }
    public int[] MonsterMasterIds{
        // Returns the stored array itself. After SetPlayData this is the same array object that
        // the ProfilePlayData holds, until either side reassigns it.
        get {return monster_master_ids;}
        set { monster_master_ids = value; }
    }
    public int BattlePower {
        get { return battle_power; }
        set { battle_power = value; }
    }
    public bool IsViewCollection {
        get { return is_view_collection; }
        set { is_view_collection = value; }
    }
    public int EndlessMaxFloor {
        get { return endless_max_floor; }
        set { endless_max_floor = value; }
    }

    public ProfilePlayDataLeague League {
        get { return league; }
        set { league = value; }
    }

	public void Copy( ProfileDetailData _data ){
		// Value types and strings end up independent, but leader_monster_data and league are
		// assigned by reference, so this instance and _data share those two objects afterwards.
		// Only monster_master_ids passes through Misc.DuplicateData.
		user_id						= _data.user_id;
        user_id_for_disp			= _data.user_id_for_disp;
        name						= _data.name;
        level						= _data.level;
        exp							= _data.exp;
        message						= _data.message;
        leader_monster_master_id	= _data.leader_monster_master_id;
        leader_monster_level		= _data.leader_monster_level;
        leader_monster_data			= _data.leader_monster_data;
        login_time					= _data.login_time;
		loginTimeSort				= _data.loginTimeSort;
        is_friend					= _data.is_friend;
        is_favorite					= _data.is_favorite;
        comment_num					= _data.comment_num;
        puzzle_rank					= _data.puzzle_rank;
        quest_clear_num				= _data.quest_clear_num;
        quest_star_num				= _data.quest_star_num;
        quest_total_star_num		= _data.quest_total_star_num;
        quest_max_chain_num			= _data.quest_max_chain_num;
        quest_max_damage			= _data.quest_max_damage;
        quest_latest_world_id		= _data.quest_latest_world_id;
        monster_master_ids			= Misc.DuplicateData(_data.monster_master_ids);		
        battle_power				= _data.battle_power;
        is_view_collection			= _data.is_view_collection;
        endless_max_floor			= _data.endless_max_floor;
        league						= _data.league;
	}
    
    public void SetPlayData( ProfilePlayData playData ){
        // Overwrites only play-derived fields. The user ids, name, message, leader monster fields,
        // login times, comment count and friend/favourite flags keep their current values.
        // battle_power takes playData.BattlePower as summed at the moment of this call, so later
        // changes to playData's monsters do not update it. monster_master_ids and league are taken
        // by reference.
        level						= playData.Level;
        exp							= playData.Exp;
        puzzle_rank                 = playData.PuzzleTechnique;
        quest_clear_num				= playData.QuestClearNum;
        quest_star_num				= playData.QuestStarNum;
        quest_total_star_num		= playData.QuestTotalStarNum;
        quest_max_chain_num			= playData.QuestMaxChainNum;
        quest_max_damage			= playData.QuestMaxDamage;
        quest_latest_world_id		= playData.QuestLatestWorldId;
        monster_master_ids          = playData.MonsterMasterIds;
        battle_power				= playData.BattlePower;
        endless_max_floor			= playData.EndlessMaxFloor;
        league						= playData.League;
    }

    public void DumpLog() {
    }
}
