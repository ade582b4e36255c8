/*
 * Builds one guild's details from a server JSON object, from separate values, from another
 * instance, or from just an id and a chat room id, and records in InitType how much of it was
 * filled. The leader monster's awake and unlock flags are kept in one private bit field and read
 * through UserMonster.IsMState. When the server or the caller gives no member limit,
 * GuildManager's initial limit is used. GetDiff compares this instance with an edited copy and
 * puts neutral values in the fields that did not change, and SetPartialInfo can turn an empty
 * object into a PARTIAL one.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

// ==========
//	ギルド情報を格納するデータクラス
// ==========
public class GuildData
{
    /// <summary>
    /// JSON keys read by the JSON constructor; they are public, so other code can use the same
    /// names to build or read guild JSON.
    /// </summary>
    public const string KEY_GDID = "gdId";
    public const string KEY_GDNAME = "gdName";
    public const string KEY_GDCOMMENT = "gdComm";
    public const string KEY_MOODTYPE = "moodT";
    public const string KEY_TIMETYPE = "timeT";
    public const string KEY_MEMBERCNT = "mCnt";
    public const string KEY_SETTING_BF = "setBf";
    public const string KEY_LEADER_USRID = "leId";
    public const string KEY_LEADER_NAME = "leName";
    public const string KEY_LEADER_LEVEL = "leLv";
    public const string KEY_LEADER_MONSID = "iconId";
    public const string KEY_MONSTER_STAT_BF = "mStatBf";
    public const string KEY_CHAT_ROOM_ID = "roomId";
    public const string KEY_USER_INVITE_COMMENT = "usComm";
    public const string KEY_IS_NEW = "isN";
    public const string KEY_MEMBERMAX = "mMax";
    public const string KEY_BROKEN = "isBrk";

    /// <summary>
    /// UserMonster.MSTATE_BF bits for the leader monster, read by IsLeadMonsterAwake and
    /// IsLeadMonsterExUnlock.
    /// </summary>
    private int m_monsterStateBf = 0;

    // ==========
    //	初期情報としてギルドを再作成できる様に変更
    public GuildData()
    {
        // INVALID marks an object with no data, which stays so until SetPartialInfo or another
        // constructor fills it.
        InitType = INIT_TYPE.INVALID;
    }

    public GuildData(JSONObject json)
    {
        // The gdId field decides validity: without it nothing is read, and InitType becomes
        // INVALID.
        if (json != null && json.HasField(KEY_GDID))
        {
            GuildId = json.GetInt(KEY_GDID, 0);
            GuildName = json.GetString(KEY_GDNAME, string.Empty);		//ギルド名
            GuildComment = json.GetString(KEY_GDCOMMENT, string.Empty);		//コメント
            // The numbers are cast to the enums without a range check, and a missing key gives
            // NONE.
            MoodType = (MOOD_TYPE)json.GetInt(KEY_MOODTYPE, 0);									//雰囲気
            TimeType = (TIME_TYPE)json.GetInt(KEY_TIMETYPE, 0);									//活動時間帯
            MemberCnt = json.GetInt(KEY_MEMBERCNT, 0);										//所属人数
            MemberMax = json.GetInt(KEY_MEMBERMAX, 0);
            SettingBf = json.GetInt(KEY_SETTING_BF, 0);										//オプション
            LeaderUserId = json.GetInt(KEY_LEADER_USRID, 0);										//リーダーユーザー情報
            LeaderLevel = json.GetInt(KEY_LEADER_LEVEL, 0);
            LeaderName = json.GetString(KEY_LEADER_NAME, string.Empty);
            LeaderMonsId = json.GetInt(KEY_LEADER_MONSID, 0);
            m_monsterStateBf = json.GetInt(KEY_MONSTER_STAT_BF, 0); 	// リーダーモンスター状態

            RoomId = json.GetString(KEY_CHAT_ROOM_ID, string.Empty);			//ルーム ＩＤ
            InviteComment = json.GetString(KEY_USER_INVITE_COMMENT, string.Empty);	//推薦コメント
            IsNew = json.GetInt(KEY_IS_NEW, 0) > 0;

            // A missing or non-positive mMax falls back to GuildManager's initial limit, so
            // MemberMax ends up positive whenever that limit is positive.
            if (MemberMax <= 0)
            {
                MemberMax = Singleton<GuildManager>.Instance.GetInitialMemberMaxCnt();
            }

            InitType = INIT_TYPE.FULL;
        }
        else
        {
            Debug.LogError("GuildData constra invalid json");
            InitType = INIT_TYPE.INVALID;
        }
    }

    // ==========

    public GuildData(int guildId, int leaderMonsterId, bool leaderMAwake, bool leaderMExAbi, int leaderUserId, string leaderName, int leaderLevel,
      string guildName, string guildComment, MOOD_TYPE moodType, TIME_TYPE timeType, bool isAutoAccept, int memberCnt, int memberMax)
    {

        GuildId = guildId;
        LeaderMonsId = leaderMonsterId;
        // The flags are ORed onto a field that starts at zero, so awake true and unlock true set
        // both the AWAKE and EXABI bits.
        m_monsterStateBf |= leaderMAwake ? (int)UserMonster.MSTATE_BF.AWAKE : 0;    // Awake状態
        m_monsterStateBf |= leaderMExAbi ? (int)UserMonster.MSTATE_BF.EXABI : 0;    // EX解放状態

        LeaderUserId = leaderUserId;
        LeaderName = leaderName;
        LeaderLevel = leaderLevel;

        GuildName = guildName;
        GuildComment = guildComment;
        MoodType = moodType;
        TimeType = timeType;

        SettingBf = 0;
        // Sets the same bit that MakeSettingBf produces for the same input.
        SettingBf |= isAutoAccept ? (int)SETTING_BF.AUTO_ACCEPT : 0;

        MemberCnt = memberCnt;
        MemberMax = memberMax;

        // A guild built from values counts at least one member, e.g. memberCnt 0 becomes 1.
        if (MemberCnt <= 0)
        {
            MemberCnt = 1;
        }

        if (MemberMax <= 0)
        {
            MemberMax = Singleton<GuildManager>.Instance.GetInitialMemberMaxCnt();
        }

        InitType = INIT_TYPE.FULL;
    }

    // ==========

    public GuildData(GuildData _guild)
    {
        // Copies every stored field, including InitType and the monster bit field; GetDiff relies
        // on this to start from the edited values.
        GuildId = _guild.GuildId;
        GuildName = _guild.GuildName;
        GuildComment = _guild.GuildComment;
        MoodType = _guild.MoodType;
        TimeType = _guild.TimeType;
        MemberCnt = _guild.MemberCnt;
        MemberMax = _guild.MemberMax;
        SettingBf = _guild.SettingBf;
        LeaderUserId = _guild.LeaderUserId;
        LeaderLevel = _guild.LeaderLevel;
        LeaderName = _guild.LeaderName;
        LeaderMonsId = _guild.LeaderMonsId;
        m_monsterStateBf = _guild.m_monsterStateBf;
        RoomId = _guild.RoomId;
        InviteComment = _guild.InviteComment;
        IsNew = _guild.IsNew;
        InitType = _guild.InitType;
    }

    public GuildData(int guildId, string roomId)
    {
        GuildId = guildId;
        RoomId = roomId;
        // Only GuildId and RoomId are set, and the string properties stay null.
        InitType = INIT_TYPE.ROOMID_ONLY;
    }

    public bool IsLeadMonsterAwake { get { return UserMonster.IsMState(m_monsterStateBf, UserMonster.MSTATE_BF.AWAKE); } } // リーダーモンスターのAwake状態
    public bool IsLeadMonsterExUnlock { get { return UserMonster.IsMState(m_monsterStateBf, UserMonster.MSTATE_BF.EXABI); } } // リーダーモンスターのEX解放状態

    public int GuildId { get; private set; }		//ギルドＩＤ

    public string GuildName { get; private set; }		//ギルド名
    public string GuildComment { get; private set; }		//コメント

    public MOOD_TYPE MoodType { get; private set; }		//雰囲気
    public TIME_TYPE TimeType { get; private set; }		//活動時間帯

    public int MemberCnt { get; private set; }			// 所属人数
    public int MemberMax { get; private set; }			// マックス人数

    public int SettingBf { get; private set; }			//オプション

    public int LeaderUserId { get; private set; }		//リーダーユーザー情報
    public int LeaderLevel { get; private set; }
    public string LeaderName { get; private set; }
    public int LeaderMonsId { get; private set; }

    public string RoomId { get; private set; }		//ルームID
    /// <summary>
    /// True when the AUTO_ACCEPT bit is set in SettingBf.
    /// </summary>
    public bool IsAutoAccept { get { return isEnableSettingBf(SETTING_BF.AUTO_ACCEPT); } }

    public string InviteComment { get; private set; }		//推薦コメント
    public bool IsNew { get; private set; }             //NEW存在判定（true:新規ギルドが含まれれる）

    public INIT_TYPE InitType { get; private set; }	// 初期化ステータス

    // ==========

    public enum MOOD_TYPE
    {
        NONE,
        BEGINNER,
        MIDDLE,
        GATI
    };

    public enum TIME_TYPE
    {
        NONE,
        MORNING,
        NOON,
        NIGHT,
        LATENIGHT,
        ALLDAY
    };

    /// <summary>
    /// Private bit flags inside SettingBf, of which only bit 0 is defined.
    /// </summary>
    enum SETTING_BF
    {
        AUTO_ACCEPT = 1 << 0,
    }

    // ==========

    public enum INIT_TYPE
    {
        INVALID,
        PARTIAL,
        FULL,
        ROOMID_ONLY,
    }

    /// <summary>
    /// Sets the id, and the name only when a non-empty one is given; a FULL object stays FULL and
    /// any other becomes PARTIAL, e.g. a ROOMID_ONLY object called with id 5 and "" keeps its old
    /// name and turns PARTIAL.
    /// </summary>
    public void SetPartialInfo(int _id, string _name = "")
    {
        GuildId = _id;
        if (!string.IsNullOrEmpty(_name))
        {
            GuildName = _name;
        }

        if (InitType != INIT_TYPE.FULL)
        {
            InitType = INIT_TYPE.PARTIAL;
        }
    }

    /// <summary>
    /// Builds a SettingBf value without an instance: true gives 1 and false gives 0.
    /// </summary>
    public static int MakeSettingBf(bool isAutoAccept)
    {
        int bf = 0;
        bf |= isAutoAccept ? (int)SETTING_BF.AUTO_ACCEPT : 0;
        return bf;
    }

    private bool isEnableSettingBf(SETTING_BF _settingBf)
    {
        // Needs every bit of the flag to be set; for the single AUTO_ACCEPT bit this is the same
        // as testing bit 0.
        return (SettingBf & (int)_settingBf) == (int)_settingBf ? true : false;
    }

    /// <summary>
    /// Starts from a copy of the edited guild, and for each field that equals this instance's value
    /// it writes a marker meaning unchanged, so only the edited values remain. GuildId, InitType
    /// before the reset and the leader monster bit field are not compared, and the result is always
    /// PARTIAL.
    /// </summary>
    public GuildData GetDiff(GuildData _guildEditData)
    {
        GuildData retGuildData = new GuildData(_guildEditData);
        if (GuildName == _guildEditData.GuildName)
        {
            retGuildData.GuildName = string.Empty;
        }
        if (GuildComment == _guildEditData.GuildComment)
        {
            retGuildData.GuildComment = string.Empty;
        }
        if (MoodType == _guildEditData.MoodType)
        {
            retGuildData.MoodType = MOOD_TYPE.NONE;
        }
        if (TimeType == _guildEditData.TimeType)
        {
            retGuildData.TimeType = TIME_TYPE.NONE;
        }
        if (MemberCnt == _guildEditData.MemberCnt)
        {
            retGuildData.MemberCnt = 0;
        }
        if (MemberMax == _guildEditData.MemberMax)
        {
            retGuildData.MemberMax = 0;
        }
        // SettingBf uses -1 instead of 0 as its marker, because 0 is a valid bit field that means
        // no options.
        if (SettingBf == _guildEditData.SettingBf)
        {
            retGuildData.SettingBf = -1;
        }
        if (LeaderUserId == _guildEditData.LeaderUserId)
        {
            retGuildData.LeaderUserId = 0;
        }
        if (LeaderLevel == _guildEditData.LeaderLevel)
        {
            retGuildData.LeaderLevel = 0;
        }
        if (LeaderName == _guildEditData.LeaderName)
        {
            retGuildData.LeaderName = string.Empty;
        }
        if (LeaderMonsId == _guildEditData.LeaderMonsId)
        {
            retGuildData.LeaderMonsId = 0;
        }
        if (RoomId == _guildEditData.RoomId)
        {
            retGuildData.RoomId = string.Empty;
        }
        if (InviteComment == _guildEditData.InviteComment)
        {
            retGuildData.InviteComment = string.Empty;
        }
        if (IsNew == _guildEditData.IsNew)
        {
            retGuildData.IsNew = false;
        }
        retGuildData.InitType = INIT_TYPE.PARTIAL;
        return retGuildData;
    }

    /// <summary>
    /// Conditional removes calls to this method, and to _DebugLog, unless DEBUG_GUILD_DATA is
    /// defined where it is called.
    /// </summary>
    [Conditional("DEBUG_GUILD_DATA")]
    public void Dump()
    {
        Debug.Log("<color=orange>" +
            "GuildId:" + GuildId +
            " GuildName:" + GuildName +
            " GuildComment:" + GuildComment +
            " MoodType:" + MoodType +
            " TimeType:" + TimeType +
            " MemberCnt:" + MemberCnt + "/" + MemberMax +
            " SettingBf:" + SettingBf +
            " LeaderUserId:" + LeaderUserId +
            " LeaderName:" + LeaderName +
            " LeaderLv:" + LeaderLevel +
            " LeaderMonsId:" + LeaderMonsId +
            " isNew:" + IsNew +
            " RoomId:" + RoomId +
            " InviteComment:" + InviteComment + "</color>");
    }

    [Conditional("DEBUG_GUILD_DATA")]
    void _DebugLog(object message)
    {
        Debug.Log("<color=#ad22e6ff>[" + GetType().FullName + "]" + message + "</color>");
    }
}
