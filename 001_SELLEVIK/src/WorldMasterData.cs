/// <summary>
/// Holds one world's read-only master record: IDs, priority, display text, a type code, a
/// prerequisite world and open and close times. Instances come from makeInstance, which fills every
/// field from a JSON object, reading camelCase keys when isFromServer is true and snake_case keys
/// otherwise. The properties return the stored values unchanged. The two nested enums name world
/// IDs and world type codes.
/// </summary>
public class WorldMasterData
{
    private int world_id;
    private int world_star_id;
    private int priority;
    private string name;
    private string description;
    private int type;
    private int prerequisite_world_id;
    /// <summary>
    /// Kept as the raw JSON string and not parsed into a date or time.
    /// </summary>
    private string open_time;
    private string close_time;

    /// <summary>
    /// Private, so code outside the class gets instances only through makeInstance.
    /// </summary>
    private WorldMasterData()
    {
    }
    public int WorldID
    {
        get { return world_id; }
    }
    public int WorldStarID
    {
        get { return world_star_id; }
    }
    public int Priority
    {
        get { return priority; }
    }
    public string Name
    {
        get { return name; }
    }
    public string Description
    {
        get { return description; }
    }
    public int Type
    {
        get { return type; }
    }
    public int PrerequisiteWorldID
    {
        get { return prerequisite_world_id; }
    }
    public string OpenTime
    {
        get { return open_time; }
    }
    public string CloseTime
    {
        get { return close_time; }
    }
    public static WorldMasterData makeInstance(JSONObject json, bool isFromServer, int i)
    {
        WorldMasterData instance = new WorldMasterData();
        // Both branches read the same nine values and differ only in key spelling, for example
        // worldId against world_id; priority, name, description and type use the same key in both.
        if (isFromServer)
        {
            instance.world_id = json.GetInt("worldId");
            instance.world_star_id = json.GetInt("worldStarId");
            instance.priority = json.GetInt("priority");
            instance.name = json.GetString("name");
            instance.description = json.GetString("description");
            instance.type = json.GetInt("type");
            instance.prerequisite_world_id = json.GetInt("prerequisiteWorldId");
            instance.open_time = json.GetString("openTime");
            instance.close_time = json.GetString("closeTime");
        }
        else
        {
            instance.world_id = json.GetInt("world_id");
            instance.world_star_id = json.GetInt("world_star_id");
            instance.priority = json.GetInt("priority");
            instance.name = json.GetString("name");
            instance.description = json.GetString("description");
            instance.type = json.GetInt("type");
            instance.prerequisite_world_id = json.GetInt("prerequisite_world_id");
            instance.open_time = json.GetString("open_time");
            instance.close_time = json.GetString("close_time");
        }
        return instance;
    }

    public void DumpLog(int i)
    {
    }

    /**
     * ワールドIDの種別です.
     */
    public enum WORLD_ID
    {
        NONE = 0,
        DAILY = 1, //!< デイリー.
        WORLD_01 = 2, //!< ワールド01.
        WORLD_02 = 3, //!< ワールド02.
        EVENT = 4, //!< イベントワールド.
        ENDLESS = 5, //!< エンドレスワールド.
        WORLD_03 = 6, //!< ワールド03.
        COLOSSEUM = 7, //!< コロシアム.
    }

    /**
     * ワールドタイプの種別です.
     */
    public enum WORLD_TYPE
    {
        /// <summary>
        /// DAILY is 2 here but 1 in WORLD_ID, so a value from one enum cannot be cast to the other.
        /// </summary>
        NONE = 0,
        NORMAL = 1, //!< ノーマル.
        DAILY = 2, //!< デイリー.
        EVENT = 3, //!< イベント.
        ENDLESS = 4, //!< エンドレス.
    }
}
