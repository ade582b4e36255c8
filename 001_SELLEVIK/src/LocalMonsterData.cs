/*
 * Represents one owned monster in local play: its master id, level, experience and ability ids,
 * with the master record looked up from masterDataManager. It serialises to and from a string
 * through the LocalBaseData push and pop helpers. It gains experience one level per
 * AddExpForLevelUp call and copies itself into userMonsterData.
 */
using UnityEngine;

public class LocalMonsterData : LocalBaseData
{
    public monsterMasterData m_oMaster;

    public int    m_nMasterId;
    public int    m_nLevel;
    public int    m_nExp;
    public int[]  m_nAbilityList;

    /// <summary>
    /// The requested level is clamped by CalcMonster.LimitLevel, and the experience is set to
    /// CalcMonster.CalcExp for that clamped level.
    /// </summary>
    public LocalMonsterData(int id, int lv, int skillLv)
    {
        m_oMaster = masterDataManager.Instance.getMonsterMasterData(id);

        m_nMasterId = id;
        m_nLevel = CalcMonster.LimitLevel(m_oMaster, lv);
        m_nExp   = CalcMonster.CalcExp(m_oMaster, m_nLevel);

        m_nAbilityList = new int[0];
    }

    public LocalMonsterData( string strData )
    {
        if ( !LoadDataString( strData ) )
        {
            m_nMasterId = 1;
            m_nLevel = 1;
            m_nExp = 0;

            m_nAbilityList = new int[0];

            m_oMaster = masterDataManager.Instance.getMonsterMasterData(m_nMasterId);
        }
    }

    /// <summary>
    /// Raises at most one level per call and returns the unused experience, so reaching several
    /// levels means calling again with the return value. For example, at level 3 with 100 exp where
    /// the next level needs 150, adding 80 spends 50, reaches level 4 and returns 30.
    /// </summary>
    public int AddExpForLevelUp(int exp)
    {
        // ねんのため
        if (this.m_nLevel >= m_oMaster.MaxLevel)
        {
            // レベルアップしない
            AddExpDirect(exp);
            return 0;
        }

        int nextLvExp = CalcMonster.CalcExp(m_oMaster, m_nLevel + 1);

        int diffExp = nextLvExp - m_nExp;
        // Experience already past the next threshold costs nothing, so the level rises without
        // spending any.
        if (diffExp < 0)
        {
            diffExp = 0;
        }

        if (exp >= diffExp)
        {
            AddExpDirect(diffExp);
            exp -= diffExp;
            m_nLevel++;
        }
        else
        {
            AddExpDirect(exp);
            exp = 0;
        }

        return exp;
    }

    /// <summary>
    /// ClassChange resets the level to 1 and experience to 0.
    /// </summary>
    public void Evolute()
    {
        ClassChange(m_oMaster.EvolutionAfterID);
    }

    private int AddExpDirect(int exp)
    {
        m_nExp += exp;
        m_nExp = CalcMonster.LimitExp(m_oMaster, m_nExp);
        return m_nExp;
    }

    /// <summary>
    /// m_nMasterId is updated here as well, so saved data and the user data report the same master id.
    /// </summary>
    private void ClassChange(int monsterId)
    {
        monsterMasterData nextMaster = masterDataManager.Instance.getMonsterMasterData(monsterId);

        m_oMaster = nextMaster;
        m_nMasterId = monsterId;

        // レベル、エクスペリエンスはリセット
        m_nLevel = 1;
        m_nExp = 0;
    }

    public void DumpLog()
    {
    }

    public userMonsterData CreateUserMonsterData()
    {
        userMonsterData data = new userMonsterData();
        UpdateUserMonsterData(data);

        return data;
    }

    public void UpdateUserMonsterData(userMonsterData data)
    {
        data.UserMonsterId = m_nId;
        data.MonsterId = m_oMaster.MonsterId;
        data.Level = m_nLevel;
        data.Exp = m_nExp;
        // The array is assigned by reference, so this object and the userMonsterData share it.
        data.AbilityIdList = m_nAbilityList;
    }

    public override bool LoadDataString(string strData)
    {
        SetStringData(strData);

        // The pop order must match the push order in GetDataString, or the fields are read into
        // the wrong members.
        m_nId           = PopInt();
        m_nMasterId     = PopInt();
        m_nLevel        = PopInt();
        m_nExp          = PopInt();
        m_nAbilityList  = PopIntArray();

        m_oMaster = masterDataManager.Instance.getMonsterMasterData(m_nMasterId);

        ResetWork();

        return true;
    }

    public override string GetDataString()
    {
        ResetWork();

        PushData(m_nId);
        PushData(m_nMasterId);
        PushData(m_nLevel);
        PushData(m_nExp);
        PushData(m_nAbilityList);

        return m_oStrData;
    }
}
