/*
 * Holds a guild member's profile stats shown in chat, such as monster counts, high-difficulty
 * quest results and notable monsters. The JSON constructor reads either descriptive keys or short
 * numeric keys. JsonSerialize always writes the short form, so its output can be read back with
 * _short set to true. Monster names are looked up in master data on every property read. The
 * localized no-data text stands in when no name is found or, in the short form, when a quest name
 * is empty.
 */
using System;
using UnityEngine;

// ==========
//	ギルド内ユーザー情報を格納するクラス
public class GuildUserActiveData
{
    /// <summary>
    /// This class's own copy of the leader monster state bits: AWAKE is 1 and EXABI is 2.
    /// </summary>
    enum MSTATE_BF
    {
        AWAKE = 1 << 0, // モンスター＋アビリティ覚醒
        EXABI = 1 << 1, // モンスター覚醒した後に、モンスター、アビリティ解放
    }

    /// <summary>
    /// Keys of the descriptive form, read when _short is false.
    /// </summary>
    private const string KEY_MONSTER_COUNT = "mCnt";                 //!< モンスターの所持数
    private const string KEY_RARE_MONSTER_ID = "rareMId";            //!< 最後に入手した激レアモンスター
    private const string KEY_CLEAR_DECENT_COUNT = "clearDecentCnt";  //!< クリアした高難易度クエスト累計
    private const string KEY_WIN_DECENT = "winDecentName";           //!< 最も楽しめた高難易度クエスト
    private const string KEY_LOSE_DECENT = "loseDecentName";         //!< 最も苦戦した高難易度クエスト
    private const string KEY_REBIRTH_COUNT = "rebirthMCnt";          //!< 最高のプレイヤーQR数
    private const string KEY_REBIRTH_MONSTER = "rebirthMId";         //!< 最高のプレイヤーQR
    private const string KEY_USE_MONSTER = "commonlyUsedMId";        //!< よく使われるモンスター
    private const string KEY_USER_RANK = "lv";                       //!< ユーザーのランク
    private const string KEY_TROPHY = "tCnt";                         //!< トロフィー数
    private const string KEY_LEADER_MONSTER = "mId";                     //!< リーダーモンスター
    private const string KEY_USER_NAME = "name";                     //!< プレイヤーの名前
    private const string KEY_MONSTER_STATE = "mStatBf";

    /// <summary>
    /// Numeric keys of the short form; JsonSerialize writes these, so any change here has to match
    /// whatever reads the stored text.
    /// </summary>
    private const string KEY_MONSTER_COUNT_S = "1";                 //!< モンスターの所持数
    private const string KEY_RARE_MONSTER_ID_S = "2";            //!< 最後に入手した激レアモンスター
    private const string KEY_CLEAR_DECENT_COUNT_S = "3";  //!< クリアした高難易度クエスト累計
    private const string KEY_WIN_DECENT_S = "4";           //!< 最も楽しめた高難易度クエスト
    private const string KEY_LOSE_DECENT_S = "5";         //!< 最も苦戦した高難易度クエスト
    private const string KEY_REBIRTH_COUNT_S = "6";          //!< 最高のプレイヤーQR数
    private const string KEY_REBIRTH_MONSTER_S = "7";         //!< 最高のプレイヤーQR
    private const string KEY_USE_MONSTER_S = "8";        //!< よく使われるモンスター
    private const string KEY_USER_RANK_S = "9";                       //!< ユーザーのランク
    private const string KEY_TROPHY_S = "10";                         //!< トロフィー数
    private const string KEY_LEADER_MONSTER_S = "11";                     //!< リーダーモンスター
    private const string KEY_USER_NAME_S = "12";                     //!< プレイヤーの名前
    private const string KEY_MONSTER_STATE_S = "13";

    /// <summary>
    /// Raw leader monster state bits, tested by IsMState.
    /// </summary>
    private int m_monsterStateBf = 0;
    /// <summary>
    /// Fallback text for missing names; it stays empty when the parameterless constructor is used.
    /// </summary>
    private string m_defaultMessage = string.Empty;

    public GuildUserActiveData()
    {
    }

    public GuildUserActiveData(JSONObject json, bool _short = false)
    {
        // No Dataを「」で囲んで表示するメッセージ
        m_defaultMessage = UIManager.LocalizeKey("CHAT_NEW_MEMBER_NODATE", string.Empty);

        if (_short)
        {
            MonsterCount = json.GetInt(KEY_MONSTER_COUNT_S, 0);                    //!< モンスターの所持数
            LastRareMonsterId = json.GetInt(KEY_RARE_MONSTER_ID_S, 0);                 //!< 最後に入手した激レアモンスター
            ClearDecentCnt = json.GetInt(KEY_CLEAR_DECENT_COUNT_S, 0);       //!< クリアした高難易度クエスト累計
            WinDecentName = json.GetString(KEY_WIN_DECENT_S, string.Empty);             //!< 最も楽しめた高難易度クエスト
            // Only the short form puts the no-data text in place of an empty quest name; the long
            // form keeps the empty string.
            if (string.IsNullOrEmpty(WinDecentName))
            {
                WinDecentName = m_defaultMessage;
            }
            LoseDecentName = json.GetString(KEY_LOSE_DECENT_S, string.Empty);           //!< 最も苦戦した高難易度クエスト
            if (string.IsNullOrEmpty(LoseDecentName))
            {
                LoseDecentName = m_defaultMessage;
            }
            RebirthMonsterCnt = json.GetInt(KEY_REBIRTH_COUNT_S, 0);              //!< 最高のプレイヤーQR数
            RebirthMonsterId = json.GetInt(KEY_REBIRTH_MONSTER_S, 0);             //!< 最高のプレイヤーQR
            // A missing key gives 1 here and for Rank and LeaderMonsterId, and 0 for the other
            // numbers.
            CommonlyUsedMonsterId = json.GetInt(KEY_USE_MONSTER_S, 1);             //!< よく使われるモンスター
            Rank = json.GetInt(KEY_USER_RANK_S, 1);                           //!< ユーザーのランク
            Trophy = json.GetInt(KEY_TROPHY_S, 0);                             //!< トロフィー数
            LeaderMonsterId = json.GetInt(KEY_LEADER_MONSTER_S, 1);                      //!< リーダーモンスター
            UserName = json.GetString(KEY_USER_NAME_S, string.Empty);                   //!< プレイヤーの名前
            m_monsterStateBf = json.GetInt(KEY_MONSTER_STATE_S);        // リーダーモンスター状態
        }
        else
        {
            MonsterCount = json.GetInt(KEY_MONSTER_COUNT, 0);                    //!< モンスターの所持数
            LastRareMonsterId = json.GetInt(KEY_RARE_MONSTER_ID, 0);                 //!< 最後に入手した激レアモンスター
            ClearDecentCnt = json.GetInt(KEY_CLEAR_DECENT_COUNT, 0);       //!< クリアした高難易度クエスト累計
            WinDecentName = json.GetString(KEY_WIN_DECENT, string.Empty);             //!< 最も楽しめた高難易度クエスト
            LoseDecentName = json.GetString(KEY_LOSE_DECENT, string.Empty);           //!< 最も苦戦した高難易度クエスト
            RebirthMonsterCnt = json.GetInt(KEY_REBIRTH_COUNT, 0);              //!< 最高のプレイヤーQR数
            RebirthMonsterId = json.GetInt(KEY_REBIRTH_MONSTER, 0);             //!< 最高のプレイヤーQR
            CommonlyUsedMonsterId = json.GetInt(KEY_USE_MONSTER, 1);             //!< よく使われるモンスター
            Rank = json.GetInt(KEY_USER_RANK, 1);                           //!< ユーザーのランク
            Trophy = json.GetInt(KEY_TROPHY, 0);                             //!< トロフィー数
            LeaderMonsterId = json.GetInt(KEY_LEADER_MONSTER, 1);                      //!< リーダーモンスター
            UserName = json.GetString(KEY_USER_NAME, string.Empty);                   //!< プレイヤーの名前
            m_monsterStateBf = json.GetInt(KEY_MONSTER_STATE, 0);        // リーダーモンスター状態
        }
    }

    public int MonsterCount { get; private set; }                        //!< モンスターの所持数
    public int LastRareMonsterId { get; private set; }                      //!< 最後に入手した激レアモンスター
    public int ClearDecentCnt { get; private set; }                      //!< クリアした高難易度クエスト累計
    public string WinDecentName { get; private set; }                      //!< 最も楽しめた高難易度クエスト
    public string LoseDecentName { get; private set; }                      //!< 最も苦戦した高難易度クエスト
    public int RebirthMonsterCnt { get; private set; }                      //!< 最高のプレイヤーＱＲ数
    public int RebirthMonsterId { get; private set; }                      //!< 最高のプレイヤーＱＲ
    public int CommonlyUsedMonsterId { get; private set; }                      //!< よく使われるモンスター
    public int Rank { get; private set; }                           //!< ユーザーのランク
    public int Trophy { get; private set; }                           //!< トロフィー数
    public int LeaderMonsterId { get; private set; }                     //!< リーダーモンスター
    public string UserName { get; private set; }                        //!< プレイヤーの名前
    public bool MoAwake { get { return IsMState(MSTATE_BF.AWAKE); } }// リーダーモンスターのAwake状態
    public bool MoExUnlock { get { return IsMState(MSTATE_BF.EXABI); } }// リーダーモンスターのEX解放状態

    /// <summary>
    /// True when the flag's bit is set, e.g. 3 makes both MoAwake and MoExUnlock true, while 2
    /// makes only MoExUnlock true.
    /// </summary>
    bool IsMState(MSTATE_BF _mbf) { return (m_monsterStateBf & (int)_mbf) != 0; }

    /// <summary>
    /// Writes every property under its short key, including names that already hold the no-data
    /// text, so reading the result back with _short set to true gives the same values.
    /// </summary>
    public string JsonSerialize()
    {
        JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
        json.AddField(KEY_MONSTER_COUNT_S, MonsterCount);
        json.AddField(KEY_RARE_MONSTER_ID_S, LastRareMonsterId);
        json.AddField(KEY_CLEAR_DECENT_COUNT_S, ClearDecentCnt);
        json.AddField(KEY_WIN_DECENT_S, WinDecentName);
        json.AddField(KEY_LOSE_DECENT_S, LoseDecentName);
        json.AddField(KEY_REBIRTH_COUNT_S, RebirthMonsterCnt);
        json.AddField(KEY_REBIRTH_MONSTER_S, RebirthMonsterId);
        json.AddField(KEY_USE_MONSTER_S, CommonlyUsedMonsterId);
        json.AddField(KEY_USER_RANK_S, Rank);
        json.AddField(KEY_TROPHY_S, Trophy);
        json.AddField(KEY_LEADER_MONSTER_S, LeaderMonsterId);
        json.AddField(KEY_USER_NAME_S, UserName);
        json.AddField(KEY_MONSTER_STATE_S, m_monsterStateBf);
        return json.ToString();
    }

    /// <summary>
    /// Looks up master data on each read; an id with no master entry gives the no-data text.
    /// </summary>
    public string RareMonsterName
    {
        get
        {
            string retName = m_defaultMessage;
            monsterMasterData masterData = masterDataManager.Instance.getMonsterMasterData(LastRareMonsterId);
            if (masterData != null)
            {
                retName = masterData.MonsterName;
            }
            return retName;
        }
    }

    /// <summary>
    /// Same lookup as RareMonsterName, using RebirthMonsterId.
    /// </summary>
    public string RebirthMonsterName
    {
        get
        {
            string retName = m_defaultMessage;
            monsterMasterData masterData = masterDataManager.Instance.getMonsterMasterData(RebirthMonsterId);
            if (masterData != null)
            {
                retName = masterData.MonsterName;
            }
            return retName;
        }
    }

    /// <summary>
    /// Same lookup as RareMonsterName, using CommonlyUsedMonsterId, whose missing-key default is 1.
    /// </summary>
    public string CommonMonsterName
    {
        get
        {
            string retName = m_defaultMessage;
            monsterMasterData masterData = masterDataManager.Instance.getMonsterMasterData(CommonlyUsedMonsterId);
            if (masterData != null)
            {
                retName = masterData.MonsterName;
            }
            return retName;
        }
    }

}
