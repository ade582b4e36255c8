using System.Collections.Generic;
using System;
using UnityEngine;

//
// モンスターマスター
//
public class monsterMasterData
{
	// モンスターマスター定数データ
	public const int ID_NONE				= 0;	// 指定無しID
	public const int RARE_MAX				= 7;	// レア度最大値
	public const int SOUL_RANGE_LV1			= 10;	// 旧魂経験値幅
	public const int SOUL_RANGE_LV2			= 30;
	public const int SOUL_RANGE_LV3			= 99;
	public const int SOUL_SLASH_LV1			= 10;	// 新魂経験値幅
	public const int SOUL_SLASH_LV2			= 30;

	/// <summary>
	/// Drop types are bit flags, so one monster may carry several appearance routes at once; the
	/// highest bit used is 1 &lt;&lt; 16.
	/// </summary>
	public const int MONSTER_DROP_TYPE_MAX = 16;	//モンスターの進化や出現はビットを使用して、有効化を管理します

	// 各属性
	public enum MONSTER_ATTRIBUTE
	{
		ATTRIBUTE_NONE = 0,
		ATTRIBUTE_RED,		// 火
		ATTRIBUTE_BLUE,		// 水
		ATTRIBUTE_GREEN,		// 風
		ATTRIBUTE_YELLOW,	// 光
		ATTRIBUTE_PURPLE,	// 闇
		/// <summary>
		/// ATTRIBUTE_MAX aliases PURPLE, so loops up to ATTRIBUTE_MAX cover only the five battle
		/// attributes and skip TUTORIAL and FAIRY.
		/// </summary>
		ATTRIBUTE_MAX	= ATTRIBUTE_PURPLE,
		ATTRIBUTE_TUTORIAL,
		ATTRIBUTE_FAIRY,
		/// <summary>
		/// Values from 99 up sit outside the monster attribute range.
		/// </summary>
		ATTRIBUTE_BERRY_MAX = 99,
		/// <summary>
		/// The same attributes under their element names (thunder is green, as
		/// masterDataManager.SKILL_TARGET_ATTRIBUTE maps it).
		/// </summary>
		ATTRIBUTE_FIRE = ATTRIBUTE_RED,
		ATTRIBUTE_WATER = ATTRIBUTE_BLUE,
		ATTRIBUTE_THUNDER = ATTRIBUTE_GREEN,
		ATTRIBUTE_LIGHT = ATTRIBUTE_YELLOW,
	};

	/// <summary>
	/// A unit's bad condition in battle, as an ability's ConditionType names it; the numbers are
	/// gb2Puzzle._PIECE_CONDITION's (a worsened paralysis is the coma).
	/// </summary>
	public enum BATTLE_STATE
	{
		BATTLE_STATE_COMA = 3,
	}

	// 各出現方法
	public enum MONSTER_DROP_TYPE
	{
		Evolution               = (1 << 0),     // 進化        1
		Quest                   = (1 << 1),     // クエスト      2
		Events                  = (1 << 2),     // イベント      4
		Chunk                   = (1 << 3),     // ガチャ0      8
		GachaA                  = (1 << 4),     // ガチャA      16
		GachaB                  = (1 << 5),     // ガチャB      32
		LogIn                   = (1 << 6),     // ログインボーナス    64
		Crystal                 = (1 << 7),     // おいせん     128
		Collaboration				= (1 << 8),		// コラボガチャ
		SingleEvent                 = (1 << 9), //シングルモードのイベント  512
		Arena						= (1 << 10),		//アリーナ報酬 
		ClearingHouse				= (1 << 11),		//期間限定イベント(フォトカルーセルで表示)
		ClearingHouseAllowSeed = (1 << 12),		//期間限定イベント(スライド系で表示/シード取得ガチャでも表示)
		DivinePalace			= (1 << 13),		//神殿チャレンジの報酬
		Championship			= (1 << 14),		// チャンピオンシップ報酬2016/05/12
		Underground			= (1 << 15),		// 地底探検
		Mysterious			= (1 << 16),		// 不思議のクエスト
	};

	// 進化・性別
	public enum MONSTER_GENDER
	{
		UNSET = -1,		// 未設定
		NONE = 0,		// はねどき等性別なし
		MALE,			// オス
		FEMALE,			// メス
		BOTH,			// オスメスどっち
	};

	// 特性(もんぺ)
	public enum MONSTER_TRIBE
	{
		TRIBE_NONE = 0,		// 指定数値データで設定されているので、この値は基本的に使用しない。
		TRIBE_BEAST,	
		TRIBE_SPIRIT,
		TRIBE_DRAGON,
		TRIBE_DEVIL,
		TRIBE_GOD,
		TRIBE_HUMAN,
		TRIBE_IMMORTALITY,
		TRIBE_NATURE,
		TRIBE_EVOLUTION,
		TRIBE_ENHANCE,
		TRIBE_SALE,
		TRIBE_SKILL,
		TRIBE_SKILL_RATE,
		TRIBE_LIMIT,
		/// <summary>
		/// TRIBE_DECK_LOWER and TRIBE_DECK_UPPER are aliases marking the tribe range NONE..NATURE,
		/// not tribes of their own.
		/// </summary>
		TRIBE_DECK_LOWER = TRIBE_NONE,
		TRIBE_DECK_UPPER = TRIBE_NATURE,
	};

	// サイズ
	public enum _MONSTER_SCALE
	{
		SCALE_SMALL = 1,
		SCALE_MIDDLE,
		SCALE_BIG,
		SCALE_SPECIAL_BIG
	};
	
	protected int monster_id;				// ID
	protected int monster_collection_id;	// コレクションID
	protected int monster_category_id;		// category
	protected string monster_name;			// name
	protected string explanation;			// 説明
	protected string short_explanation;		// 短い説明
	protected int evolution_step;			// 進化ステップ
	protected int evolution_type;			// 進化タイプ
	protected int rare;						// レアリティ
	/// <summary>
	/// BaseRare keeps the rarity the data arrived with, so rare may be changed while the source
	/// value is still at hand.
	/// </summary>
	protected int m_baseRare;				// 元のレアリティ値(レアリティを書き換えて良い数値が格納されます)
	protected int max_level;				// 最大レベル
	protected int attribute;				// 属性
	protected int attribute_sub;			// 属性(サブ)
	protected int rebirth_stage_id;			// 転生先モンスターID
	protected int rebirth_ability_id;		// 転生先足かせID
	protected int ex_ability_id;			// EX足かせID
	protected int tribe;					// 種族
	protected int gender;					// 性別
	protected int secret_ability_id1;		// 隠し足かせID
	protected int hp;						// HP
	protected int hp_max;					// HP最大値α追加
	protected int attack;					// 攻撃力
	protected int attack_max;				// 攻撃力最大値α追加
	protected int expTableID;				// 経験値テーブルID
	protected int price;					// 売値
	protected int size;						// サイズ
	protected int focus_point_x;			// 注目点(x)α追加
	protected int focus_point_y;			// 注目点(y)α追加
	protected bool release_flg;				// 表示フラグα追加 
	protected int soul_ability_group_id;	// 魂アビリティグループIDα追加 

	protected int last_evolution_monster_id;	// 最終進化モンスター
	/// <summary>
	/// Cached result of SetNextEvolveMonster; stays null until that method has run once.
	/// </summary>
	monsterMasterData next_evolve_monster = null;
	/// <summary>
	/// Set on the first SetNextEvolveMonster call, so later calls, including the NextEvolveMonster
	/// getter, never rebuild the cache.
	/// </summary>
	bool next_evolve_monster_check = false;
	/// <summary>
	/// Cached index into m_evolveList; -1 means not yet worked out.
	/// </summary>
	int m_lastEvolveIdxExcludeRebirth = -1;
	/// <summary>
	/// The shared per-category list from the evolve map, in the order monsters were added by
	/// makeInstance.
	/// </summary>
	List<monsterMasterData> m_evolveList = null;

	private monsterMasterData() {}
	
	//get
	/// <summary>
	/// ID
	/// </summary>
	public int MonsterId {
		get { return monster_id; }
	}
	/// <summary>
	/// ID
	/// </summary>
	public int MonsterCollectionId {
		get { return monster_collection_id; }
	}
	/// <summary>
	/// カテゴリーID
	/// </summary>
	public int MonsterCategoryId {
		get { return monster_category_id; }
	}
	/// <summary>
	/// モンスター名
	/// </summary>
	public string MonsterName {
		get { return monster_name; }
	}
	/// <summary>
	/// 説明
	/// </summary>
	public string Explanation {
		get { return explanation; }
	}
	/// <summary>
	/// 短い説明。短い説明が無い場合は長い説明を返す
	/// </summary>
	public string ShortExplanation {
		get {
			// An empty short text counts as missing; makeInstance always sets it empty, so this
			// normally returns the long text.
			if (short_explanation != null && short_explanation.Length > 0)
			{
				return short_explanation;
			}
			else
			{
				return explanation;
			}
		}
	}
	/// <summary>
	/// 進化ステップ
	/// </summary>
	public int EvolutionStep {
		get { return evolution_step; }
	}
	/// <summary>
	/// 進化タイプ
	/// </summary>
	public int EvolutionType {
		get { return evolution_type; }
	}
	/// <summary>
	/// レアリティ
	/// </summary>
	public int Rare {
		get { return rare; }
	}
	/// <summary>
	/// 元のレアリティ
	/// </summary>
	public int BaseRare {
		get { return m_baseRare; }
		private set { m_baseRare = value; }
	}
	/// <summary>
	/// 最大レベル
	/// </summary>
	public int MaxLevel {
		get { return max_level; }
	}
	/// <summary>
	/// 属性
	/// </summary>
	public int Attribute {
		get { return attribute; }
	}
	/// <summary>
	/// 属性(サブ)
	/// </summary>
	public int AttributeSub {
		get { return attribute_sub; }
	}
	/// <summary>
	/// 転生先モンスターID
	/// </summary>
	public int RebirthStageId {
		get { return rebirth_stage_id; }
	}
	/// <summary>
	/// 転生先足かせID
	/// </summary>
	public int RebirthAbilityId {
		get { return rebirth_ability_id; }
	}
	/// <summary>
	/// ExアビリティID
	/// </summary>
	public int ExAbilityId {
		get { return ex_ability_id; }
	}
	/// <summary>
	/// 種族
	/// </summary>
	public int Tribe {
		get { return tribe; }
	}
	/// <summary>
	/// 種族名
	///  ※ 中身はマスターデータから拾ってくる　インゲームで使用するグローバルリソースから CreateComSprite より使用可能
	/// </summary>
	string TribeName {
		// Indexes the tribe name table by the raw tribe value, so an unknown tribe throws.
		get { return masterDataManager.Instance.monsterTribeName[tribe]; }
	}
	/// <summary>
	/// 性別
	/// </summary>
	public int Gender {
		get { return gender; }
	}
	/// <summary>
	/// 素材ID
	/// </summary>
	public int MaterialId {
		get;
		private set;
	}
	/// <summary>
	/// アクションスキルID
	/// </summary>
	public int ActionSkillId {
		get {
			// The highest filled slot wins: slot 3 before 2 before 1. A value of 0 or less counts
			// as empty.
			if (ActionSkillId3 > 0)
			{
				return ActionSkillId3;
			}
			else if (ActionSkillId2 > 0)
			{
				return ActionSkillId2;
			}
			else
			{
				return ActionSkillId1;
			}
		}
	}
	/// <summary>
	/// アクションスキルID
	/// </summary>
	public int ActionSkillId1 {
		get;
		private set;
	}
	/// <summary>
	/// アクションスキルID
	/// </summary>
	public int ActionSkillId2 {
		get;
		private set;
	}
	/// <summary>
	/// アクションスキルID
	/// </summary>
	public int ActionSkillId3 {
		get;
		private set;
	}
	/// <summary>
	/// 足かせID
	/// </summary>
	public int AbilityId {
		get;
		private set;
	}
	/// <summary>
	/// 足かせID 1～3 (通常、転生、EX; 無ければ0)
	/// </summary>
	public int AbilityId1 {
		get { return AbilityId; }
	}
	public int AbilityId2 {
		get { return rebirth_ability_id; }
	}
	public int AbilityId3 {
		get { return ex_ability_id; }
	}
	/// <summary>
	/// ガチャ一覧でリボン(おすすめ)を付けるか(1:付ける); 一覧が並べる前に入れる
	/// </summary>
	public int ribbonFlg;
	/// <summary>
	/// 隠し足かせID
	/// </summary>
	public int SecretAbilityId1 {
		get { return secret_ability_id1; }
	}
	/// <summary>
	/// HP
	/// </summary>
	public int Hp {
		get { return hp; }
	}
	/// <summary>
	/// HP最大値
	/// </summary>
	public int HpMax {
		get { return hp_max; }
	}
	/// <summary>
	/// 攻撃力
	/// </summary>
	public int Attack {
		get { return attack; }
	}
	/// <summary>
	/// 攻撃力最大値
	/// </summary>
	public int AttackMax {
		get { return attack_max; }
	}
	/// <summary>
	/// EX経験値テーブル参照番号
	/// </summary>
	public int ExpTableID {
		get { return expTableID; }
	}
	/// <summary>
	/// 売値
	/// </summary>
	public int Price {
		get { return price; }
	}
	/// <summary>
	/// サイズ
	/// </summary>
	public int Size {
		get { return size; }
	}
	/// <summary>
	/// 注目点(x)
	/// </summary>
	public int FocusPointX {
		get { return focus_point_x; }
	}
	/// <summary>
	/// 注目点(y)
	/// </summary>
	public int FocusPointY {
		get { return focus_point_y; }
	}
	/// <summary>
	/// 表示フラグ
	/// </summary>
	public bool ReleaseFlg {
		get { return release_flg; }
	}
	/// <summary>
	/// 魂アビリティグループID
	/// </summary>
	public int SoulAbilityGroupId {
		get { return soul_ability_group_id; }
	}

	public int LastEvolutionMonsterId {
		get { return last_evolution_monster_id; }
	}

	/// <summary>
	/// ガチャで表示される位置
	/// </summary>
	public int dropPosition {
		get;
		private set;
	}
	
	/// <summary>
	/// 季節モンスターならtrue
	/// </summary>
	public bool IsSeasonal {
		get { return Singleton<MonsterManager>.Instance.IsSeasonal(this.MonsterCategoryId);}
	}

	/// <summary>
	/// 1つ先の進化モンスターを取得
	/// </summary>
	public int EvolutionAfterID {
		get
		{
			// Looks the step up in m_evolveList, so this returns 0 until SetNextEvolveMonster has
			// been given an evolve map.
			var estep = this.evolution_step + 1;
			var monsterMaster = this.GetMonsterByEvolveStep(estep);
			if (monsterMaster != null)
			{
				return monsterMaster.MonsterId;
			}

			return 0;
		}
	}

	public int EvolutionBeforeID {
		get
		{
			var estep = this.evolution_step - 1;
			var monsterMaster = this.GetMonsterByEvolveStep(estep);
			if (monsterMaster != null)
			{
				return monsterMaster.MonsterId;
			}

			return 0;
		}
	}

	/// <summary>
	/// 次の進化モンスター
	/// </summary>
	public monsterMasterData NextEvolveMonster
	{
		get
		{
			// Passing null only fills the cache when no map was given before. With null it falls
			// back to a lookup by category and step + 1.
			SetNextEvolveMonster(null);
			return next_evolve_monster;
		}
	}

	/// <summary>
	/// 転生済み以外の最終形を返す
	/// </summary>
	public monsterMasterData LastEvolveMonsterExcludeRebirth
	{
		get
		{
			if (m_evolveList == null)
			{
				Debug.LogError("Am_evolveList is null mid=" + MonsterId);
				return null;
			}

			// The cached index is built from the list as it is now; later changes to the shared
			// list do not refresh it.
			if (m_lastEvolveIdxExcludeRebirth >= 0)
			{
				return m_evolveList[m_lastEvolveIdxExcludeRebirth];
			}

			// When the last form has a rebirth target, it is the reborn form, so the form before
			// it counts as last. With one entry that entry is returned even with a rebirth target.
			int lastEvolveIdx = m_evolveList.Count - 1;
			var lastMonster = m_evolveList[lastEvolveIdx];
			if (lastMonster.RebirthStageId > 0 && lastEvolveIdx > 0)
			{
				--lastEvolveIdx;
			}

			m_lastEvolveIdxExcludeRebirth = lastEvolveIdx;
			return m_evolveList[lastEvolveIdx];
		}
	}
	
	/// <summary>
	/// 進化ステップからモンスターの取得
	/// </summary>
	monsterMasterData GetMonsterByEvolveStep(int estep)
	{
		if (m_evolveList == null)
		{
			Debug.LogError("Bm_evolveList is null mid=" + MonsterId);
			return null;
		}

		// Linear scan: the first entry with a matching step wins if steps repeat.
		for (int i = 0; i < m_evolveList.Count; ++i)
		{
			if (m_evolveList[i].EvolutionStep == estep)
			{
				return m_evolveList[i];
			}
		}

		return null;
	}

	/// <summary>
	/// 次の進化モンスター
	/// </summary>
	public void SetNextEvolveMonster(Dictionary<int, List<monsterMasterData>> evolveMap)
	{
		// Runs only once per instance, whatever map is passed later.
		if (!next_evolve_monster_check)
		{
			next_evolve_monster_check = true;

			if (evolveMap != null && evolveMap.ContainsKey(MonsterCategoryId))
			{
				var ev_list = evolveMap[MonsterCategoryId];
				// Assumes the list is ordered by evolution, so the entry after this monster is its
				// next form.
				for (int i = 0; i < ev_list.Count; ++i)
				{
					if (ev_list[i].MonsterId == monster_id)
					{
						if (i + 1 < ev_list.Count)
						{
							next_evolve_monster = ev_list[i + 1];
						}
						else
						{
							next_evolve_monster = null;
						}
						break;
					}
				}
				// The last list entry becomes the final form even when this monster's own ID is
				// not in the list.
				last_evolution_monster_id = ev_list[ev_list.Count - 1].MonsterId;
				m_evolveList = ev_list;
			}
			else
			{
				// Without a map, m_evolveList stays null, so step lookups and
				// LastEvolveMonsterExcludeRebirth log an error and return null.
				next_evolve_monster = masterDataManager.Instance.getEvolutionMonsterMasterData(monster_category_id, (evolution_step + 1));
			}
		}
	}
	
	/// <summary>
	/// デバッグ用：マスターデータログ出力
	/// </summary>
	/// <param name="i">出力する回数</param>
	public void DumpLog(int i)
	{
		return ;
	}

	public static monsterMasterData makeInstance(MonsterTable.MonsterData data,Dictionary<int,List<monsterMasterData>> evolveMap)
	{
		monsterMasterData ret = new monsterMasterData();
		ret.monster_id = data.MonsterId;
		ret.monster_collection_id = data.MonsterCollectionId;
		ret.monster_category_id = data.MonsterCategoryId;
		ret.monster_name = data.MonsterName;
		ret.explanation = data.MonsterDescription;
		// Overwritten to empty just below; ShortExplanation then falls back to the long text.
		ret.short_explanation = data.MonsterDescription;
		ret.MaterialId = data.MaterialId;
		ret.evolution_step = data.EvolutionStep;
		// Evolution type is not read from the table and is always 0.
		ret.evolution_type = 0;
		ret.rare = data.Rare;
		ret.BaseRare = data.BaseRare;
		ret.max_level = data.MaxLevel;
		ret.attribute = data.Attribute;
		ret.tribe = data.Tribe;
		ret.gender = data.Gender;
		ret.ActionSkillId1 = data.MonsterActionSkillId1;
		ret.ActionSkillId2 = data.MonsterActionSkillId2;
		ret.ActionSkillId3 = data.MonsterActionSkillId3;
		ret.hp = data.Hp;
		ret.hp_max = data.HpMax;
		ret.attack = data.Attack;
		ret.attack_max = data.AttackMax;
		ret.expTableID = data.ExperienceType;
		ret.price = data.Price;
		ret.size = data.Size;
		ret.focus_point_x = data.FocusPointX;
		ret.focus_point_y = data.FocusPointY;
		ret.soul_ability_group_id = data.SoulAbilityGroupId;
		ret.AbilityId = data.AbilityId;
		ret.secret_ability_id1 = data.SecretAbilityId1;
		ret.dropPosition = data.DropPosition;
		ret.attribute_sub = data.AttributeSub;
		ret.rebirth_stage_id = data.RebirthStageId;
		ret.rebirth_ability_id = data.RebirthAbilityId;
		ret.ex_ability_id = data.ExAbilityId;
		// Any nonzero flag value counts as released.
		ret.release_flg = (data.ReleaseFlg == 0 ? false : true);
		
		// Turns the two-character sequence backslash-n from the table into a real line break; a
		// null description throws here.
		ret.explanation = ret.explanation.Replace(@"\n", "\n");
		ret.short_explanation = string.Empty;

		if (evolveMap == null)
		{
			// With no map, the final form is looked up by category instead of from the list.
			ret.last_evolution_monster_id = MonsterManager.GetLastEvolutionMonsterIDByCategory(data.MonsterCategoryId);
		}
		else
		{
			if (evolveMap.ContainsKey(ret.monster_category_id) == false)
			{
				evolveMap.Add(ret.monster_category_id, new List<monsterMasterData>());
			}
			List<monsterMasterData> list = evolveMap[ret.monster_category_id];

			// The list is filled in load order, so callers must add rows sorted by evolution step
			// for next-form lookups to hold.
			list.Add(ret);
		}
		
		return ret;
	}
}
