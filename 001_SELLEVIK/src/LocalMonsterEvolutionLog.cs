/// <summary>
/// Records a monster's master id before and after an evolution. SetStart and SetEnd each copy
/// MonsterId from a userMonsterData into one of two LocalMonsterEvolutionLogItem slots and look up
/// its master data. Reset clears both slots to id 0 and no master, the same state a new log starts
/// in.
/// </summary>
public class LocalMonsterEvolutionLog
{
    public LocalMonsterEvolutionLogItem m_oLogBefore;
    public LocalMonsterEvolutionLogItem m_oLogAfter;

    public LocalMonsterEvolutionLog()
    {
        m_oLogBefore = new LocalMonsterEvolutionLogItem();
        m_oLogAfter = new LocalMonsterEvolutionLogItem();
    }

    public void Reset()
    {
        m_oLogBefore.Reset();
        m_oLogAfter.Reset();
    }

    public void SetStart(userMonsterData data)
    {
        m_oLogBefore.Set(data);
    }

    public void SetEnd(userMonsterData data)
    {
        m_oLogAfter.Set(data);
    }

    public void DumpLog()
    {
    }
}

public class LocalMonsterEvolutionLogItem
{
    public int m_nMonsterId;
    public monsterMasterData m_oMonsterMaster;

    public LocalMonsterEvolutionLogItem()
    {
        this.Reset();
    }

    public void Reset()
    {
        m_nMonsterId = 0;
        m_oMonsterMaster = null;
    }

    public void Set(userMonsterData data)
    {
        m_nMonsterId = data.MonsterId;
        m_oMonsterMaster = masterDataManager.Instance.getMonsterMasterData(m_nMonsterId);
    }

    public void DumpLog(string label)
    {
    }

}
