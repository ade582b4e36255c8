/// <summary>
/// Stores one dungeon floor and saves it as a delimited string through LocalBaseData. GetDataString
/// writes floor number, type as an int, experience, board form, start and end message id arrays,
/// then one string per monster, and LoadDataString reads them back in that exact order, rebuilding
/// each DungeonFloorMonster from its own string. FloorId, the start and end names and the start and
/// end messages are not written, so a loaded floor keeps its constructor defaults for them.
/// </summary>
public class DungeonFloor : LocalBaseData
{
	private int floor_id;
	private int floor_no;
    private TYPE floor_type;
    private int exp;
	private string puzzle_board_form;
	private int[] start_message_ids;
	private int[] end_message_ids;
	private string start_name;
	private string start_message;
	private string end_name;
	private string end_message;

    private DungeonFloorMonster[] monsters;

	public enum TYPE
	{
		NONE = 0,

		NORMAL,
		BOSS,
		AREA_BOSS,
		WORLD_BOSS,
		AROUSAL_BOSS,
		BONUS,
	}

	public DungeonFloor()
	{
		floor_no = 0;
		floor_type = TYPE.NONE;
		exp = 0;
		// Board form starts as the string "0" and the arrays as empty, so GetDataString can run on
		// a fresh floor without null checks.
		puzzle_board_form = "0";
		start_message_ids = new int[0];
		end_message_ids = new int[0];
		monsters = new DungeonFloorMonster[0];

		// StartName
		start_name = string.Empty;

		// EndName
		end_name = string.Empty;

        // StartMessage
        start_message = "";

		// EndMessage
		end_message = "";

		SetSepVal(SaveDataMgr.s_cSepVal);
	}

	public int FloorId
	{
		get { return floor_id; }
		set { floor_id = value; }
	}

	public int FloorNo
	{
		get { return floor_no; }
		set { floor_no = value; }
	}

	public TYPE FloorType
	{
		get { return floor_type; }
		set { floor_type = value; }
	}

	public int Exp
	{
		get { return exp; }
		set { exp = value; }
	}

	public string Puzzle_board_form
	{
		get { return puzzle_board_form; }
		set { puzzle_board_form = value; }
	}

	public int[] StartMessageIds
	{
		get { return start_message_ids; }
		set { start_message_ids = value; }
	}

	public int[] EndMessageIds
	{
		get { return end_message_ids; }
		set { end_message_ids = value; }
	}

	public string StartName
	{
		get { return start_name; }
		set { start_name = value; }
	}

	public string StartMessage
	{
		get { return start_message; }
		set { start_message = value; }
	}

	public string EndName
	{
		get { return end_name; }
		set { end_name = value; }
	}

	public string EndMessage
	{
		get { return end_message; }
		set { end_message = value; }
	}

	public DungeonFloorMonster[] Monsters
    {
        get { return monsters; }
        set { monsters = value; }
    }

	public void DumpLog(int id)
	{
	}

	public override bool LoadDataString(string strData)
	{
		SetStringData(strData);

		floor_no = PopInt();
		// The type is stored as its int value; an unknown number still casts to TYPE without
		// error.
		floor_type = (TYPE)PopInt();
		exp = PopInt();
		puzzle_board_form = PopString();
		start_message_ids = PopIntArray();
		end_message_ids = PopIntArray();

        string[] groupArray = PopStringArray();
        // The monster array is sized from the popped string array, so an empty group yields an
        // empty array rather than null.
        monsters = new DungeonFloorMonster[ groupArray.Length ];

        for (int i = 0; i < groupArray.Length; i++)
        {
            monsters[i] = new DungeonFloorMonster();
            monsters[i].LoadDataString(groupArray[i]);
        }

		return (true);
	}

	public override string GetDataString()
	{
        // Each monster is serialized first; the resulting strings are pushed as a single array
        // element at the end.
        int num = monsters.Length;
        string[] groupArray = new string[num];

        for (int i = 0; i < num; i++)
        {
            groupArray[i] = monsters[i].GetDataString();
        }

		// 値を順番にセットしていく
		ResetWork();
		PushData( floor_no );
		PushData( (int)floor_type );
		PushData( exp );
		PushData( puzzle_board_form );
		PushData( start_message_ids );
		PushData( end_message_ids );
        PushData( groupArray );

		return (m_oStrData);
	}
}
