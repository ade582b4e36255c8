/// <summary>
/// Describes a monster in a dungeon deck and saves itself as a delimited string through
/// LocalBaseData. GetDataString pushes owner user id, monster id, level, brother, hp and attack in
/// that order, and LoadDataString pops them in the same order, so the two must change together.
/// Soul, nickname, user monster id, skill and ability ids, parameter up and weapon data are not
/// part of that string and are lost in a round trip.
/// </summary>
public class DungeonDeckMonster : LocalBaseData
{
	private int owner_user_id;
	private int user_monster_id;
	private string owner_User_NickName;
	private int monster_id;
	private int soul;
	private int level;
	private int brother;
	private int hp;
	private int attack;
	private int parameter_up;
	private BattleWeaponData weaponData;

	public DungeonDeckMonster()
	{
		owner_user_id = 0;
		monster_id = 0;
		level = 0;
		brother = 0;
		hp = 0;
		attack = 0;
		parameter_up = 0;
		weaponData = null;

		// The separator comes from SaveDataMgr.s_cSepVal, the same value DungeonFloor uses.
		SetSepVal(SaveDataMgr.s_cSepVal);
	}


	public int OwnerUserId
	{
		get { return owner_user_id; }
		set { owner_user_id = value; }
	}


	public int UserMonsterId
	{
		get { return user_monster_id; }
		set { user_monster_id = value; }
	}

	public string OwnerUserNickName
	{
		get { return owner_User_NickName; }
		set { owner_User_NickName = value; }
	}

	public int MonsterId
	{
		get { return monster_id; }
		set { monster_id = value; }
	}

	public int Soul
	{
		get { return soul; }
		set { soul = value; }
	}

	public int Level
	{
		get { return level; }
		set { level = value; }
	}

	public int Brother
	{
		get { return brother; }
		set { brother = value; }
	}

	public int Hp
	{
		get { return hp; }
		set { hp = value; }
	}

	public int Attack
	{
		get { return attack; }
		set { attack = value; }
	}

	public int[] ActionSkillIdList
	{
		get; set;
	}

	public int[] AbilityId
	{
		get; set;
	}

	public int ParameterUp
	{
		get { return parameter_up; }
		set { parameter_up = value; }
	}

	public BattleWeaponData WeaponData
	{
		get { return weaponData; }
		set { weaponData = value; }
	}

	public void DumpLog(int id)
	{
	}
	public override bool LoadDataString(string strData)
	{
		SetStringData(strData);

		owner_user_id = PopInt();
		monster_id = PopInt();
		level = PopInt();
		brother = PopInt();
		hp = PopInt();
		attack = PopInt();

		return (true);
	}

	public override string GetDataString()
	{
		ResetWork();

		PushData(owner_user_id);
		PushData(monster_id);
		PushData(level);
		PushData(brother);
		PushData(hp);
		PushData(attack);

		return (m_oStrData);
	}
}
