/// <summary>
/// The part of an owned monster that monster lists sort and show: which monster it is, its level
/// and souls, and the stats that follow from its master record (attribute, rarity, tribe) and
/// from its level and souls (HP, attack).
/// </summary>
public class MonsterBaseForSort
{
	protected int user_monster_id;		// 所持モンスターID
	protected int monster_id;			// モンスターID
	protected int level;				// レベル
	protected int souls;				// ソウル
	protected int levelLimitPlus;		// レベル上限の上げ幅

	public int UserMonsterId
	{
		get { return user_monster_id; }
		set { user_monster_id = value; }
	}

	public int MonsterId
	{
		get { return monster_id; }
		set { monster_id = value; }
	}

	public int Level
	{
		get { return level; }
		set { level = value; }
	}

	public int Souls
	{
		get { return souls; }
		set { souls = value; }
	}

	public int LevelLimitPlus
	{
		get { return levelLimitPlus; }
		set { levelLimitPlus = value; }
	}

	public int Hp
	{
		get { return CalcMonster.CalcHp(monster_id, level, souls); }
	}

	public int Attack
	{
		get { return CalcMonster.CalcAttack(monster_id, level, souls); }
	}

	/// <summary>
	/// Attribute, rarity, tribe and soul ability group of the monster's master record; 0 when the
	/// monster has none.
	/// </summary>
	public int Attribute
	{
		get
		{
			monsterMasterData md = masterDataManager.Instance.getMonsterMasterData(monster_id);
			return md != null ? md.Attribute : 0;
		}
	}

	public int Rarity
	{
		get
		{
			monsterMasterData md = masterDataManager.Instance.getMonsterMasterData(monster_id);
			return md != null ? md.Rare : 0;
		}
	}

	public int Tribe
	{
		get
		{
			monsterMasterData md = masterDataManager.Instance.getMonsterMasterData(monster_id);
			return md != null ? md.Tribe : 0;
		}
	}

	public int SoulAbilityGroupId
	{
		get
		{
			monsterMasterData md = masterDataManager.Instance.getMonsterMasterData(monster_id);
			return md != null ? md.SoulAbilityGroupId : 0;
		}
	}

	public void Copy(MonsterBaseForSort data)
	{
		user_monster_id = data.UserMonsterId;
		monster_id = data.MonsterId;
		level = data.Level;
		souls = data.Souls;
		levelLimitPlus = data.LevelLimitPlus;
	}
}
