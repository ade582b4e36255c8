/*
 * Wraps one owned monster on top of MonsterBaseForSort, adding experience, ability slots, search
 * lists and flags. Level, evolution, rebirth and skill answers come from its master record, which
 * is looked up in masterDataManager on each read. Three factories build instances from multiplayer
 * data, a PvP enemy entry or plain numbers. The first two fill a six-slot ability array with the
 * base ability in slot 0 and, when awakened, the secret ability in slot 3. Rebirthability and the
 * secret-ability rate are cached after their first computation, and Copy shares arrays with its
 * source.
 */
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// 所持モンスターデータ
/// </summary>
public class userMonsterData : MonsterBaseForSort
{
	public const int SKILL_SEARCH_GRP_NUM = 2;		// スキル検索情報の個数
	public const int ABI_SEARCH_GRP_NUM = 2;		// 足枷検索情報の個数
	/// <summary>
	/// SecAbiPercentInteger returns this when the secret ability is unlocked; it sits above the
	/// 1000 that a "100%" text parses to.
	/// </summary>
	public const int MAX_SECABI_PERCENT_INT = 1010;	// 足かせ発動率がMAXの場合の数値

	private int		ex;										// 経験値
	private UserMonster.REBIRTH_STATE rebirth_state;		 // 転生状態
	private int[]	m_skillSearchIDList;					// スキル検索情報
	private int[]	ability_id_list;						// 装備足枷IDリスト
	private int		m_ExAbilityId;							// ExアビリティID
	private int[]	m_abilityCategoryList;					// 足枷情報(0Hp 1攻撃力 2回復量 3スピード 4カウント 5コスト)
	/// <summary>
	/// Holds two search ids per ability category, read at indices category*2 and category*2+1 by
	/// IsIncludeAbiSearchGrp.
	/// </summary>
	private int[]	m_abiSearchIDList;						// 足枷検索情報
	private bool	unlock;									// アビリティアンロック
	private bool	m_exUnlock;								// Exアビリティアンロック
	private string	secretAbilityPercent;					// 足枷100%保有者発動率
	/// <summary>
	/// Starts true, so the first RebirthState read asks the user monster store to fill
	/// rebirth_state.
	/// </summary>
	private	bool	rebirth_check_dirty_flag = true;
	/// <summary>
	/// -1 means not yet computed; IsRebirthable fills it once, and setting it back to -1 makes the
	/// next read recompute it.
	/// </summary>
	public	int		m_rebirthable = -1;
	/// <summary>
	/// -1 means not yet computed; after the first read, later reads return the stored value even if
	/// SecretAbilityPercent changes.
	/// </summary>
	private int		m_iSecAbiPercent = -1;					// 足かせ発動率(数値化したもの)

	protected int	sort_weight;			// 位置ソート用
	protected int	sphereId;				// スフィア
	protected int	monsterStatus;			// 生死
	
	private bool	isEvent;				// イベントフラグ
	private bool	isEvolvable;			// 進化可能フラグ

	public userMonsterData() {
		ex		= 0;
	}

	public userMonsterData( userMonsterData data ) {
		Copy( data );
	}

	/// <summary>
	/// The secret ability goes in slot 3 only when abilityUnlockFlg1 is non-zero, and the Ex
	/// ability is set only when ExAbilityUnlock is true. With no master record, all six slots stay
	/// 0.
	/// </summary>
	public static userMonsterData CreateUserMonsterData(MultiUserMonsterData data)
	{
		userMonsterData newData = new userMonsterData();

		newData.MonsterId = data.monsterId;
		newData.UserMonsterId = data.userMonsterId;
		newData.Level = data.level;
		newData.Exp = data.ex;
		newData.Souls = data.souls;
		newData.IsEvent = false;
		newData.IsEvolvable = false;

		monsterMasterData masterData = masterDataManager.Instance.getMonsterMasterData(newData.MonsterId);

		// 現状までの方法で足かせ設定を反映する
		int[] abilities = new int[6];

		if (masterData != null) {
			// 1枠目:単独の足かせを設定
			abilities[0] = masterData.AbilityId;

			// Slots 1 and 2 are left at 0.
			int idx = 3;
			if (data.abilityUnlockFlg1 != 0)
			{
				// 覚醒足かせ解禁
				abilities[idx] = masterData.SecretAbilityId1;
				idx++;
			}

			if (data.ExAbilityUnlock) {
				newData.ExAbilityId = masterData.ExAbilityId;
			}
		}
		newData.AbilityIdList = abilities;
		// Cleared first, so a null or empty incoming rate leaves an empty string instead of null.
		newData.secretAbilityPercent = string.Empty;

		if ( !string.IsNullOrEmpty(data.secretAbilityPercent) )
			newData.SecretAbilityPercent = data.secretAbilityPercent;
		
		return newData;
	}

	/// <summary>
	/// Uses the same slot layout as the multiplayer factory, with IsArousal deciding slot 3. It
	/// sets no user monster id, no experience and no Ex ability.
	/// </summary>
	public static userMonsterData CreateUserMonsterData(PvPInfomation.LobbyInfo.PvPEnemyMonsterData data)
	{
		userMonsterData newData = new userMonsterData();

		newData.MonsterId = data.MonsterID;
		newData.UserMonsterId = 0;
		newData.Level = data.Lv;
		newData.Exp = 0;
		newData.Souls = data.Soul;
		newData.IsEvent = false;
		newData.IsEvolvable = false;

		monsterMasterData masterData = masterDataManager.Instance.getMonsterMasterData(newData.MonsterId);

		// 現状までの方法で足かせ設定を反映する
		int[] abilities = new int[6];

		if (masterData != null) {
			// 1枠目:単独の足かせを設定
			abilities[0] = masterData.AbilityId;

			int idx = 3;
			if (data.IsArousal)
			{
				// 覚醒足かせ解禁
				abilities[idx] = masterData.SecretAbilityId1;
				idx++;
			}
		}
		newData.AbilityIdList = abilities;
		newData.secretAbilityPercent = string.Empty;

		return newData;
	}


	/// <summary>
	/// Builds a bare instance with no ability array; AbilityIdList stays null until
	/// ForceSetAbilities or its setter fills it.
	/// </summary>
	public static userMonsterData CreateUserMonsterData(int _monsterId, int _lv, int _soul, bool unlock = false, bool _exUnlock = false)
	{
		var data = new userMonsterData()
		{
			MonsterId = _monsterId,
			UserMonsterId = 0,
			Level = _lv,
			Exp = 0,
			Souls = _soul,
			IsEvent = false,
			IsEvolvable = false,
			Unlock = unlock,
			ExUnlock = _exUnlock
		};

		return data;
	}
	public int Exp {
		get { return ex; }
		set { ex = value; }
	}

	/// <summary>転生状態の再チェックが必要か取得/設定</summary>
	public bool RebirthCheckDirty
	{
		get { return rebirth_check_dirty_flag; }
		set { rebirth_check_dirty_flag = value; }
	}
	
	/// <summary>転生状態取得/設定</summary>
	public UserMonster.REBIRTH_STATE RebirthState
	{
		get
		{
			if (RebirthCheckDirty)
			{
				// Runs on every read while the flag is true; this getter itself never clears the
				// flag.
				masterDataManager.Instance.userMonster.SetMonsterRebirthState(this);
			}
			return rebirth_state;
		}
		set { rebirth_state = value; }
	}

	/// <summary>このモンスターが転生可能かどうか調べる</summary>
	public bool IsRebirthable
	{
		get
		{
			// Rebirthable only when the last evolution form has a rebirth ability id above 0. A
			// missing monster or last form counts as not rebirthable, and either result is stored
			// so later reads skip the lookups.
			if (m_rebirthable < 0)
			{
				monsterMasterData m = masterDataManager.Instance.getMonsterMasterData(this.monster_id);
				if (m == null)
					m_rebirthable = (int)monsterStatusConstant.REBIRTHABLE_STATUS.NOT_REBIRTABLE;
				else
				{
					//使い魔の転生可否フラグは最終形態に準ずる
					monsterMasterData mm = masterDataManager.Instance.getMonsterMasterData(m.LastEvolutionMonsterId);
					if (mm == null)
						m_rebirthable = (int)monsterStatusConstant.REBIRTHABLE_STATUS.NOT_REBIRTABLE;
					else
						m_rebirthable = (mm.RebirthAbilityId > 0) ? (int)monsterStatusConstant.REBIRTHABLE_STATUS.REBIRTHABLE : (int)monsterStatusConstant.REBIRTHABLE_STATUS.NOT_REBIRTABLE;
				}
			}
			// Any stored value other than NOT_REBIRTABLE counts as rebirthable.
			return (m_rebirthable != (int)monsterStatusConstant.REBIRTHABLE_STATUS.NOT_REBIRTABLE);
		}
	}

	/// <summary>
	/// 現在レベルの経験値を取得
	/// </summary>
	public int LevelExp
	{
		get
		{
			return CalcMonster.CalcExp(this.monster_id, this.level);
		}
	}
	
	/// <summary>
	/// 現在レベルの次のレベルの経験値取得
	/// </summary>
	public int NextLevelExp
	{
		get
		{
			if (IsLevelMax)
			{
				CalcMonster.CalcExp(this.monster_id, this.level);
			}

			return CalcMonster.CalcExp(this.monster_id, this.level + 1);
		}
	}
	
	/// <summary>
	/// 次のレベルまでに必要な経験値を取得
	/// </summary>
	public int ExpForNextLevel
	{
		get
		{
			// Reports 0 at max level; otherwise it gives the gap to the next level's total and
			// never goes negative: a next total of 500 with ex 420 gives 80, and ex 520 gives 0.
			if (IsLevelMax)
			{
				return 0;
			}

			int nextLevelExp = this.NextLevelExp;
			if (nextLevelExp > this.ex)
				return nextLevelExp - this.ex;

			return 0;
		}
	}

	/// <summary>
	/// 現在経験値から現在LVの経験値分をマイナスした値を取得(100/xx表示専用数値)
	/// </summary>
	public int ExpFromLevel
	{
		get
		{
			if (IsLevelMax)
			{
				return 0;
			}

			// Gives progress within the current level: a level total of 300 with ex 420 gives 120.
			// It is 0 at max level or when ex is not above the level total.
			int levelExp = this.LevelExp;
			if (this.ex > levelExp)
				return this.ex - levelExp;

			return 0;
		}
	}

	/// レベルの始点から終点までの幅
	public int ExpBaseForNextLevel
	{
		get
		{
			// Gives 1 instead of 0 at max level, or when the next total is not above the current
			// one, so dividing by it never divides by zero; totals of 300 and 500 give 200.
			if (this.IsLevelMax)
			{
				return 1;
			}
			int levelExp = this.LevelExp;
			int nextLevelExp = this.NextLevelExp;
			if (nextLevelExp > levelExp)
				return nextLevelExp - levelExp;

			return 1;
		}
	}
 
	public int LevelMax
	{
		get
		{
			monsterMasterData md = masterDataManager.Instance.getMonsterMasterData(this.monster_id);
			if (md != null)
			{
				// levelLimitPlus, from the base class, raises the master cap. Without a master
				// record 0 is returned, so IsLevelMax is true for any level of 0 or more.
				return md.MaxLevel + levelLimitPlus;
			}

			return 0;
		}
	}
	
	public bool IsLevelMax
	{
		get
		{
			return this.level >= this.LevelMax;
		}
	}

	public bool IsSoulMax
	{
		get
		{
			// The soul cap comes from masterDataManager for each monster; being at or above it
			// counts as max.
			int limit = masterDataManager.Instance.getSoulLimit( monster_id );
			return this.Souls >= limit;
		}
	}
	
	/// <summary>
	/// 進化先モンスターのID
	/// </summary>
	public int EvolutionAfterID
	{
		get
		{
			monsterMasterData md = masterDataManager.Instance.getMonsterMasterData( this.monster_id);
			if (md != null)
				return md.EvolutionAfterID;

			return 0;
		}
	}
	
	public int EvolutionStep
	{
		get
		{
			monsterMasterData md = masterDataManager.Instance.getMonsterMasterData( this.monster_id);
			if (md != null)
				return md.EvolutionStep;
			return 0;
		}
	}

	/// <summary>
	/// アクションスキルID取得(IDが大きい方を返却)
	/// </summary>
	public int ActionSkillId {
		get {
			monsterMasterData master = masterDataManager.Instance.getMonsterMasterData( monster_id );
			// Uses only the one id that monsterMasterData.ActionSkillId picks (slot 3, then 2,
			// then 1) and maps it to the skill master's SkillID. Returns 0 when there is no master
			// record or no skill.
			if(master != null && master.ActionSkillId > 0)
			{
				actionSkillMasterData actionSkillMaster = masterDataManager.Instance.getActionSkillMasterData ( master.ActionSkillId );
				return actionSkillMaster.SkillID;
			}
			return 0;
		}
	}
	
	/// <summary>
	/// アクションスキルID配列
	/// </summary>
	public int[] ActionSkillIdList {
		get;
		set;
	}

	/// <summary>アクションスキルID配列（全取得）</summary>
	public int[] ActionSkillAllIdList { get; set; }

	/// <summary> 検索用スキルグループ情報</summary>
	public int[] SkillSearchIDList
	{
		get { return m_skillSearchIDList; }
		set { m_skillSearchIDList = value; }
	}
	
	public int[] AbilityIdList
	{
		get { return ability_id_list; }
		set { ability_id_list = value; }
	}

	/// <summary>Exアビリティを取得/設定します</summary>
	public int ExAbilityId
	{
		get { return m_ExAbilityId; }
		set { m_ExAbilityId = value; }
	}

	public int[]	AbilityCategoryList
	{
		get { return m_abilityCategoryList;}
		set { m_abilityCategoryList = value; }
	}

	public int[] AbiSearchIDList
	{
		get { return m_abiSearchIDList;}
		set { m_abiSearchIDList = value; }
	}

	/// <param name="_abilityCategoryListIdx">足かせ効果検索用情報配列番号 0:体力 1:攻撃 2:回復 3:スピード 4:カウント 5コスト </param>
	/// <param name="_searchGrpList">検索用グループIDリスト</param>
	public bool IsIncludeAbiSearchGrp(int _abilityCategoryListIdx, List<int> _searchGrpList)
	{
		// Each category owns two adjacent entries, so category 3 checks indices 6 and 7; the list
		// must be set and long enough, or this throws.
		return (	_searchGrpList.Contains(m_abiSearchIDList[_abilityCategoryListIdx * 2    ]) ||
					_searchGrpList.Contains(m_abiSearchIDList[_abilityCategoryListIdx * 2 + 1])	);
	}

	/// <summary>
	/// スキルが遠隔か
	/// </summary>
	public int[] SkillFormList
	{
		get;
		set;
	}
	
	/// <summary>
	/// 隠し足かせ解放済みフラグを取得/設定します
	/// </summary>
	public bool Unlock
	{
		get { return unlock; }
		set { unlock = value; }
	}

	/// <summary>
	/// Ex足かせ解放済みフラグを取得/設定します
	/// </summary>
	public bool ExUnlock
	{
		// Reads as unlocked when the flag is set or an Ex ability id is present, so setting false
		// does not hide an Ex ability that has an id.
		get { return m_exUnlock || ExAbilityId > 0; }
		set { m_exUnlock = value; }
	}
	
	/// <summary>
	/// 足枷100%を保有しているユーザーの発動率を取得/設定します
	/// </summary>
	public string SecretAbilityPercent
	{
		get { return secretAbilityPercent; }
		set { secretAbilityPercent = value; }
	}

	/// <summary>足かせ発動率(数値化したもの)</summary>
	public int SecAbiPercentInteger
	{
		get
		{
			if(m_iSecAbiPercent >= 0)
				return m_iSecAbiPercent;
			
			monsterMasterData masterData = masterDataManager.Instance.getMonsterMasterData(MonsterId);
			// An unlocked secret ability fixes the value at MAX_SECABI_PERCENT_INT and rewrites
			// the text to "100%".
			if(masterData != null && MonsterManager.IsAbilityUnlocked(this,masterData.SecretAbilityId1))
			{
				m_iSecAbiPercent = MAX_SECABI_PERCENT_INT;
				secretAbilityPercent="100%";
				return m_iSecAbiPercent;
			}
			
			float calc;
			if(!string.IsNullOrEmpty(SecretAbilityPercent) && float.TryParse(SecretAbilityPercent.Replace("%",string.Empty),NumberStyles.Float,CultureInfo.InvariantCulture,out calc))
			{
				// A "%" sign is removed and one decimal is kept by scaling by ten: "12.5%" gives
				// 125. Parsing uses the invariant culture.
				m_iSecAbiPercent = (int)(calc * 10 );
			}
			else
			{
				// Empty or unparsable text gives 0, which is cached like any other result.
				m_iSecAbiPercent = 0;
			}
			return m_iSecAbiPercent;
		}
	}

	/// <summary> 位置ソート時に使用 </summary>
	public int SortWeight
	{
		get { return sort_weight; }
		set { sort_weight = value; }
	}
	
	/// <summary> スフィアID </summary>
	public int SphereID
	{
		get { return sphereId; }
		set { sphereId = value; }
	}

	/// <summary> モンスターステータス </summary>
	public int MonsterStatus
	{
		get { return monsterStatus; }
		set { monsterStatus = value; }
	}

	/// <summary> 通常モンスターマスタデータを返します </summary>
	public monsterMasterData MonsterMaster
	{
		get
		{
			return masterDataManager.Instance.getMonsterMasterData( MonsterId );
		}
	}
	

	/// <summary> このモンスターが季節モンスターであり、季節モンスターとしてのデータが存在すればそのデータを返します </summary>
	public userMonsterData SeasonalMonsterData
	{
		get
		{
			return Singleton<MonsterManager>.Instance.GetSeasonalMonsterData( this );
		}
	}
	
	/// <summary> イベントフラグ </summary>
	public bool IsEvent
	{
		get { return isEvent; }
		set { isEvent = value; }
	}

	/// <summary> 進化可能フラグ </summary>
	public bool IsEvolvable
	{
		get { return isEvolvable; }
		set { isEvolvable = value; }
	}

	/// <summary>Unlockプロパティによらず足かせを解放状態にする</summary>
	/// <param name="isAwake">隠し足かせの解放状態にするか。trueで隠し足かせを解放状態にする</param>
	public void ForceSetAbilities(bool isAwake)
	{
		// Uses the same slot layout as the factories: slot 0 holds the base ability, slot 3 the
		// secret ability when isAwake, and every other slot is 0. All slots stay 0 without a
		// master record.
		int[] abilities = new int[6];

		var masterData = masterDataManager.Instance.getMonsterMasterData(MonsterId);
		if (masterData != null)
		{
			// 1枠目:単独の足かせを設定
			abilities[0] = masterData.AbilityId;

			int idx = 3;
			if (isAwake == true)
			{
				// 覚醒足かせ解禁
				abilities[idx] = masterData.SecretAbilityId1;
				idx++;
			}
		}
		this.AbilityIdList = abilities;
	}

	public void Copy( userMonsterData data )
	{
		// Base fields are copied first, then this class's own. Unlock flags, search and category
		// lists, rebirth data and the cached rate are not copied, so a copy made by the
		// constructor keeps their defaults for these.
		base.Copy( data );

		ex						= data.Exp;
		// Arrays are assigned by reference, so the copy and its source share the same
		// ActionSkillIdList and AbilityIdList arrays.
		ActionSkillIdList		= data.ActionSkillIdList; 
		ability_id_list			= data.AbilityIdList;
		sort_weight				= data.SortWeight;
		sphereId				= data.SphereID;
		IsEvent					= data.IsEvent;
		IsEvolvable				= data.IsEvolvable;
		SecretAbilityPercent	= data.SecretAbilityPercent;
		ExAbilityId				= data.ExAbilityId;
	}


	/// <summary>
	/// デバッグ用：マスターデータログ出力
	/// </summary>
	/// <param name="i">出力する回数</param>
	public void DumpLog(int i)
	{
		return ;
	}
}
