/// <summary>
/// Stores one enemy of a dungeon floor, with stats, attack timing, drops, AI and escape settings,
/// and saves it as a string through LocalBaseData using "$" as the separator. GetDataString pushes
/// eleven ints, the drop strings as an array, the AI string, then the two escape values;
/// LoadDataString pops them in that same order, so any new field must be added at the same position
/// in both. isBoss is not written, so a monster rebuilt from a string has it false.
/// </summary>
public class DungeonFloorMonster : LocalBaseData
{
	private int wolrd_enemy_id;
	private int monster_id;
	private int monster_type;
	private int hp;
	private int attack;
	private int defense;
	private int attackTargetType;
	private int init_attack_interval;
	private int attack_interval;
	private int size;
	private int floor_no;
	private AssetData[] drops;
	private DungeonFloorMonsterAI ai;
	private int escape_trun;
	private int escape;

	public DungeonFloorMonster()
	{
		wolrd_enemy_id = 0;
		monster_id = 0;

		monster_type = 0;
		hp = 0;
		attack = 0;
		defense = 0;
		attackTargetType = 0;
		init_attack_interval = 0;
		attack_interval = 0;
		size = 0;
		floor_no = 0;
		drops = new AssetData[0];
		// AI and drops start non-null so GetDataString can call ai.GetDataString and read
		// drops.Length on a fresh instance.
		ai = new DungeonFloorMonsterAI();

		escape_trun = 0;
		escape = 0;

		// This record uses "$" instead of SaveDataMgr.s_cSepVal, the separator of DungeonFloor,
		// which holds these strings inside its monster array.
		SetSepVal("$");
	}

    public int WorldEnemyId
    {
        get { return wolrd_enemy_id; }
        set { wolrd_enemy_id = value; }
    }

    public int MonsterId
	{
		get { return monster_id; }
		set { monster_id = value; }
	}

	public int MonsterType
	{
		get { return monster_type; }
		set { monster_type = value; }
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

	public int Defense
	{
		get { return defense; }
		set { defense = value; }
	}

	public int AttackTargetType
	{
		get { return attackTargetType; }
		set { attackTargetType = value; }
	}

	public int InitAttackInterval
	{
		get { return init_attack_interval; }
		set { init_attack_interval = value; }
	}

	public int AttackInterval
	{
		get { return attack_interval; }
		set { attack_interval = value; }
	}

	public int Size
	{
		get { return size; }
		set { size = value; }
	}

	public int FloorNo
	{
		get { return floor_no; }
		set { floor_no = value; }
	}

	public AssetData[] Drops
	{
		get { return drops; }
		set { drops = value; }
	}

	public DungeonFloorMonsterAI AI
	{
		get { return ai; }
		set { ai = value; }
	}


	public int Escape_trun
	{
		get { return escape_trun; }
		set { escape_trun = value; }
	}

	public int Escape
	{
		get { return escape; }
		set { escape = value; }
	}

	public bool isBoss
	{
		get;
		set;
	}

	public void DumpLog(int id)
	{
	}

	public override bool LoadDataString(string strData)
	{
        SetStringData(strData);

        wolrd_enemy_id = PopInt();
        monster_id = PopInt();
        monster_type = PopInt();
        hp = PopInt();
        attack = PopInt();
        defense = PopInt();
        attackTargetType = PopInt();
        init_attack_interval = PopInt();
        attack_interval = PopInt();
        size = PopInt();
        floor_no = PopInt();

        // Each drop is its own AssetData string, loaded one by one; an empty array yields no
        // drops.
        string[] assetArray = PopStringArray();
        drops = new AssetData[assetArray.Length];
        for (int i = 0; i < assetArray.Length; i++)
        {
            drops[i] = new AssetData();
            drops[i].LoadDataString(assetArray[i]);
        }

		// A fresh AI object is created before loading, so the one made by the constructor is
		// replaced, not reused.
		ai = new DungeonFloorMonsterAI();
		ai.LoadDataString(PopString());
		escape_trun = PopInt();
		escape = PopInt();

        return (true);
	}


	public override string GetDataString()
	{
        int num = drops.Length;
        string[] assetArray = new string[num];
        for (int i = 0; i < num; i++)
        {
            assetArray[i] = drops[i].GetDataString();
        }

        // 値を順番にセットしていく
		ResetWork();
        PushData( wolrd_enemy_id );
        PushData( monster_id );
        PushData( monster_type );
        PushData( hp );
        PushData( attack );
        PushData( defense );
        PushData( attackTargetType );
        PushData( init_attack_interval );
        PushData( attack_interval );
        PushData( size );
        PushData( floor_no );
        PushData( assetArray );
        // The AI is written as one nested string, which LoadDataString passes whole to
        // DungeonFloorMonsterAI.LoadDataString.
        PushData( ai.GetDataString() );
        PushData( escape_trun );
        PushData( escape );

        return (m_oStrData);
	}
}
