/*
 * Describes one guild member, read from server JSON or built from a user record or from separate
 * values, and answers which actions each guild role may take. The static constructor turns each
 * role's PERMISSION list into one bit mask, and IsPermission tests a single bit of that mask. The
 * leader monster's awake and unlock flags are kept in one private bit field and read through
 * UserMonster.IsMState. Role is read from the JSON role field or set later through SetPartialInfo.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

// ==========
//	ギルドメンバー情報を格納するデータクラス
public class GuildMemberData
{
    /// <summary>
    /// UserMonster.MSTATE_BF bits for the leader monster.
    /// </summary>
    private int m_monsterStateBf;

    // ==========

    public GuildMemberData()
    {
    }

    public GuildMemberData(JSONObject json)
    {
        // Without userId nothing is read, so every value keeps its default and Role stays MEMBER.
        if (json != null && json.HasField("userId"))
        {
            UserId = json.GetInt("userId", 0);									//ユーザーＩＤ
            Nickname = json.GetString("name", string.Empty);		//ニックネーム
            Level = json.GetInt("lv", 0);									//レベル
            LeadMonsterId = json.GetInt("mId", 0);								//リーダーモンスター

            m_monsterStateBf = json.GetInt("mStatBf", 0);    // リーダーモンスター状態

            ArenaClassId = json.GetInt("aId", 0);								//アリーナクラスＩＤ
            TrophyCnt = json.GetInt("tCnt");								//トロフィー数
            FrameId = json.GetInt("fId");
            TitleId = json.GetInt("tId");
            isNew = json.GetInt("isN") > 0 ? true : false;		//NEW！存在判定
            LoginTime = json.GetString("lt", string.Empty);		//最終ログイン
            LoginMinutes = json.GetInt("ltNum");
            JoinUnixTime = json.GetInt("joinUt");
            JoinReqUnixTime = json.GetInt("reqUt");
            DisCallReasonType = json.GetInt("dcrt");       // 呼び出し不可理由
            // A missing role reads as 0, which is MEMBER; other numbers are cast without a range
            // check.
            int role = json.GetInt("role", 0);
            Role = (ROLE)role;
        }
        else
        {
            Debug.LogError("GuildMemberData constra invalid json");
        }
    }

    // ギルド権限管理
    public enum ROLE
    {
        MEMBER = 0,
        LEADER = 1,
        SUBLEADER = 2,
        /// <summary>
        /// MAX gives the size of the permission table, so any new role must come before it.
        /// </summary>
        MAX = 3,
    }

    // ギルドのメンバーの行動権限を管理する列挙.
    public enum PERMISSION
    {
        /// <summary>
        /// Each value is a bit position in the per-role masks, from RESERVE at bit 0 to RECRUIT_ACT
        /// at bit 8; the % 32 in the static constructor wraps any position past 31.
        /// </summary>
        RESERVE,                //!< 予約
        RECRUIT_VIEW,           //!< 推薦状確認
        GUILD_EDIT,             //!< ギルド編集権限
        CHANGE_ROLE_LEADER,     //!< リーダー昇格
        CHANGE_ROLE_SUBLEADER,  //!< 兼任降格
        GUILD_BREAKUP,          //!< ギルド解散
        LEAVE,                  //!< ギルド脱退
        EXPEL,                  //!< ギルド追放
        RECRUIT_ACT,            //!< 推薦状挙行権限
    }

    public int UserId { get; private set; }		//ユーザーＩＤ
    public string Nickname { get; private set; }		//ニックネーム
    public int Level { get; private set; }			//レベル
    public int LeadMonsterId { get; private set; }		//リーダーモンスター
    public int ArenaClassId { get; private set; }		//アリーナクラスＩＤ
    public bool isNew { get; private set; }		//NEW！存在判定
    public string LoginTime { get; private set; }		//最終ログイン
    public int LoginMinutes { get; private set; }
    public int TrophyCnt { get; private set; }		// トロフィー数
    public int DisCallReasonType { get; private set; }   // 呼び出し不可理由
    public int FrameId { get; private set; }        // 枠ID
    public int TitleId { get; private set; }        // 称号ID
    public bool IsLeadMonsterAwake { get { return UserMonster.IsMState(m_monsterStateBf, UserMonster.MSTATE_BF.AWAKE); } } // リーダーモンスターのAwake状態
    public bool IsLeadMonsterExUnlock { get { return UserMonster.IsMState(m_monsterStateBf, UserMonster.MSTATE_BF.EXABI); } } // リーダーモンスターのEX解放状態
    public ROLE Role { get; private set; }
    public int JoinUnixTime { get; private set; }
    public int JoinReqUnixTime { get; private set; }

    /// <summary>
    /// Not set by the JSON constructor; the other two constructors set it to false, and callers may
    /// change it.
    /// </summary>
    public bool Active { get; set; }

    public struct SetInfo
    {
        public int UserId;
        public int LeadMonsterId;
        public bool IsLeadMonsterAwake;
    }

    // ==========

    public GuildMemberData(userData _ud)
    {

        UserId = _ud.UserId;
        Nickname = _ud.Name;
        Level = _ud.Lv;
        LeadMonsterId = _ud.LeaderMonsterId;
        // The field starts at zero, so only the two flags taken from the user record are set.
        m_monsterStateBf |= _ud.LeaderMonsterAwakend ? (int)UserMonster.MSTATE_BF.AWAKE : 0;    // Awake状態
        m_monsterStateBf |= _ud.LeaderMonsterExUnlock ? (int)UserMonster.MSTATE_BF.EXABI : 0;    // EX解放状態
        ArenaClassId = _ud.ClassId;
        TrophyCnt = _ud.TrophyCount;
        FrameId = _ud.FrameId;
        TitleId = _ud.TitleId;

        isNew = false;
        Active = false;
    }

    public GuildMemberData(int _uid, string _name, int _lv, int _leaderMonsId, int _leaderMonsStateBf, int _arenaClassId, int _frameId, int _titleId, int _trophy)
    {

        UserId = _uid;
        Nickname = _name;
        Level = _lv;
        LeadMonsterId = _leaderMonsId;
        m_monsterStateBf = _leaderMonsStateBf;
        ArenaClassId = _arenaClassId;
        TrophyCnt = _trophy;
        FrameId = _frameId;
        TitleId = _titleId;
        isNew = false;
        Active = false;
    }

    // ==========

    public void SetPartialInfo(int _role)
    {
        // Negative values are ignored and the current role is kept.
        if (_role >= 0)
        {
            Role = (ROLE)_role;
        }
    }

    public void SetNew(bool _isNew)
    {
        isNew = _isNew;
    }

    /// <summary>
    /// One mask per role, indexed by ROLE value, so only MEMBER, LEADER and SUBLEADER are valid
    /// indexes.
    /// </summary>
    static int[] s_permissions = new int[(int)ROLE.MAX];

    static GuildMemberData()
    {
        PERMISSION[] leader = new PERMISSION[]
        {
            PERMISSION.RECRUIT_VIEW,
            PERMISSION.GUILD_EDIT,
            PERMISSION.CHANGE_ROLE_LEADER,
            PERMISSION.CHANGE_ROLE_SUBLEADER,
            PERMISSION.GUILD_BREAKUP,
            PERMISSION.EXPEL,
            PERMISSION.RECRUIT_ACT,
        };
        PERMISSION[] subleader = new PERMISSION[]
        {
            PERMISSION.RECRUIT_VIEW,
            PERMISSION.GUILD_EDIT,
            PERMISSION.LEAVE,
            PERMISSION.RECRUIT_ACT,
        };
        PERMISSION[] member = new PERMISSION[]
        {
            PERMISSION.RECRUIT_VIEW,
            PERMISSION.LEAVE,
        };

        // Bit n is set for each PERMISSION whose value is n: LEADER gets bits 1, 2, 3, 4, 5, 7 and
        // 8, which is 446; SUBLEADER gets bits 1, 2, 6 and 8, which is 326; MEMBER gets bits 1 and
        // 6, which is 66. The leader list has no LEAVE, so IsPermission(LEADER, LEAVE) returns
        // false.
        for (int idx = 0; idx < leader.Length; ++idx)
        {
            s_permissions[(int)ROLE.LEADER] |= 1 << ((int)leader[idx] % 32);
        }
        for (int idx = 0; idx < subleader.Length; ++idx)
        {
            s_permissions[(int)ROLE.SUBLEADER] |= 1 << ((int)subleader[idx] % 32);
        }
        for (int idx = 0; idx < member.Length; ++idx)
        {
            s_permissions[(int)ROLE.MEMBER] |= 1 << ((int)member[idx] % 32);
        }
    }

    //指定した権限を持っているかを判定.
    public static bool IsPermission(ROLE _role, PERMISSION _permi)
    {
        // For example, SUBLEADER with GUILD_EDIT gives 326 & 4 = 4, so true, and MEMBER with EXPEL
        // gives 66 & 128 = 0, so false; _role must be below ROLE.MAX.
        if ((s_permissions[(int)_role] & (1 << (int)_permi)) != 0)
        {
            return true;
        }
        return false;
    }

    // ==========

    public enum DISCALL_REASON_TYPE
    {
        NONE = 0,
        PUSH_OFF,                                   // プッシュ通知未許可
        PLAY_STAGE_LIMIT_OVER                       // 現在クエスト・ゲスト挑戦可能数超過
    };

    /// <summary>
    /// Conditional removes calls to this method, and to _DebugLog, unless DEBUG_GUILD_MEMBER_DATA
    /// is defined where it is called.
    /// </summary>
    [Conditional("DEBUG_GUILD_MEMBER_DATA")]
    public void Dump()
    {
        Debug.Log("<color=orange>" +
            "UserId:" + UserId +
            " Nickname:" + Nickname +
            " Level:" + Level +
            " LeadMonsterId:" + LeadMonsterId +
            " ArenaClassId:" + ArenaClassId +
            " isNew:" + isNew +
            " LoginMinutes:" + LoginMinutes +
            " Role:" + Role +
            " DisCallReasonType:" + DisCallReasonType +
            " JoinUnixTIme:" + JoinUnixTime +
            " JoinReqUnixTime:" + JoinReqUnixTime + "</color>");

    }

    [Conditional("DEBUG_GUILD_MEMBER_DATA")]
    void _DebugLog(object message)
    {
        Debug.Log("<color=#ad22e6ff>[" + GetType().FullName + "]" + message + "</color>");
    }
}
