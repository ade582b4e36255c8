/// <summary>
/// Extends a PvP history entry with level, guild ID, mStatBf and trophy read from the same JSON;
/// IsValid treats an inherited user ID above zero as valid.
/// </summary>
public class ChampionshipResultBattleUser : PvPHistory
{
    public ChampionshipResultBattleUser(JSONObject json) : base(json)
    {
        m_level = json.GetInt("level");
        m_guildId = json.GetInt("guildId");
        m_mStatBf = json.GetInt("mStatBf");
        m_trophy = json.GetInt("trophy");
    }

    // プロパティ
    public int m_guildId { get; private set; }
    public int m_level { get; private set; }
    public int m_mStatBf { get; private set; }
    public int m_trophy { get; private set; }

    public bool IsValid { get { return m_userId > 0; } }
}
