/*
 * Holds one enemy's battle values as filled by BattleData's floor-monster factory, plus five
 * values taken from monster master data by FixData. The constructor zeroes every number, clears
 * the boss flag and creates an empty AI object. The accessors read and write the fields with no
 * checks. FixData must run after MonsterId is set, and it resets attribute, sub-attribute, tribe,
 * gender and rarity to 0 when no master record is found.
 */
using System;

using UnityEngine;

/*
 * 敵モンスターリスト共通クラス
 */
public class BattleEnemyList
{
	/// <summary>
	/// These are the values expected in the int MonsterType field; since the field is an int, other
	/// values are not rejected.
	/// </summary>
	public enum MONSTER_TYPE
	{
		MONSTER_TYPE_NORMAL		= 0,			//通常
		MONSTER_TYPE_RESERVE	= 1,			//控え
	};
	
	private	int		wolrdEnemyId;		//ワールド敵ID
	private int 	monsterId;			//モンスターベースID
	private int 	monsterType;		//モンスタータイプ
	private int 	floor;				//フロアー
	private int 	hp;					//HP
	private int 	attack;				//攻撃力
	private int 	deffence;			//防御力
	private int 	attackTargetType; 	//攻撃ターゲット対象
	private int 	firstAttackTern;	//初回攻撃ターン数
	private int 	attackTern;			//攻撃ターン数
	private int 	scale;				//スケール
	
	/// <summary>
	/// Never null after construction unless a caller assigns null through AiData.
	/// </summary>
	private DungeonFloorMonsterAI		aiData;		//AIデータ
	
	/// <summary>
	/// The three drop values are totals worked out by BattleData from the floor monster's drop
	/// list.
	/// </summary>
	private int		dropMonsterId;		//ドロップモンスターベースID
	private int		dropMana;			//ドロップマナ
	private int		dropExp;			//ドロップ経験値
	
	private int		escape_trun;		//逃走数カウント用
	private int		escape;				//逃走数
	
	private bool	boss;				//ボスフラグ
	
	/// <summary>
	/// These five values are overwritten by FixData, so setting them directly before it runs has no
	/// lasting effect.
	/// </summary>
	private int		attribute;			//属性
	private int		subAttribute;		//サブ属性
	private int		tribe;				//種族
	private int		gender;				//性別
	private int 	rarity;				//モンスターレア

	public BattleEnemyList()
	{
		wolrdEnemyId = 0;
		monsterId = 0;
		monsterType = 0;
		floor = 0;
		hp = 0;
		attack = 0;
		deffence = 0;
		attackTargetType = 0;
		firstAttackTern = 0;
		attackTern = 0;
		scale = 0;

		// Starts as a fresh AI object rather than null, so reading AiData on a new instance does
		// not return null.
		aiData = new DungeonFloorMonsterAI();
		
		dropMonsterId = 0;
		dropMana = 0;
		dropExp = 0;
	
		escape_trun = 0;
		escape = 0;
		
		boss = false;
		
		attribute = 0;
		subAttribute = 0;
		tribe = 0;
		gender = 0;
		rarity = 0;
	}
	
	public int WolrdEnemyId
	{
		get{ return wolrdEnemyId; }
		set{ wolrdEnemyId = value; }
	}
	
	public int MonsterId
	{
		get{ return monsterId; }
		set{ monsterId = value; }
	}
	
	public int MonsterType
	{
		get{ return monsterType; }
		set{ monsterType = value; }
	}
	
	public int Floor
	{
		get{ return floor; }
		set{ floor = value; }
	}
	
	public int Hp
	{
		get{ return hp; }
		set{ hp = value; }
	}
	
	public int Attack
	{
		get{ return attack; }
		set{ attack = value; }
	}
	
	public int Deffence
	{
		get{ return deffence; }
		set{ deffence = value; }
	}

	public int AttackTargetType
	{
		get{ return attackTargetType; }
		set{ attackTargetType = value; }
	}
	
	public int FirstAttackTern
	{
		get{ return firstAttackTern; }
		set{ firstAttackTern = value; }
	}
	
	public int AttackTern
	{
		get{ return attackTern; }
		set{ attackTern = value; }
	}

	public int Scale
	{
		get{ return scale; }
		set{ scale = value; }
	}
	
	public DungeonFloorMonsterAI AiData
	{
		get{ return aiData; }
		set{ aiData = value; }
	}
	
	public int DropMonsterId
	{
		get{ return dropMonsterId; }
		set{ dropMonsterId = value; }
	}
	
	public int DropMana
	{
		get{ return dropMana; }
		set{ dropMana = value; }
	}
	
	public int DropExp
	{
		get{ return dropExp; }
		set{ dropExp = value; }
	}
	
	public int Escape_trun
	{
		get{ return escape_trun; }
		set{ escape_trun = value; }
	}
	
	public int Escape
	{
		get{ return escape; }
		set{ escape = value; }
	}
	
	public	bool		Boss
	{
		get{ return boss; }
		set{ boss = value; }
	}
	
	public	int			Attribute
	{
		get{ return attribute; }
		set{ attribute = value; }
	}

	public	int			SubAttribute
	{
		get{ return subAttribute; }
		set{ subAttribute = value; }
	}

	public	int			Tribe
	{
		get{ return tribe; }
		set{ tribe = value; }
	}

	public	int			Gender
	{
		get{ return gender; }
		set{ gender = value; }
	}
	
	public	int	Rarity
	{
		get{ return rarity;}
		set{ rarity = value;}
	}
	
	public void FixData()
	{
		// Looks up the master record by the current monsterId; with the constructor's 0, this is a
		// lookup for id 0.
		monsterMasterData baseData = masterDataManager.Instance.getMonsterMasterData(monsterId);
		
		if ( baseData != null )
		{
			attribute = baseData.Attribute;
			subAttribute = baseData.AttributeSub;
			tribe = baseData.Tribe;
			gender = baseData.Gender;
			rarity = baseData.Rare;
		}
		else
		{
			// With no master record, all five derived values fall back to 0 instead of keeping
			// older values.
			attribute = 0;
			subAttribute = 0;
			tribe = 0;
			gender = 0;
			rarity = 0;
		}
	}
	
	public	void	DumpLog()
	{
	}
}
