/// <summary>
/// The monster power-up (MONSTER_POWER_UP) reply: its result status, which the monster camp reads
/// back once (UserTemporary.m_nPowerUpResult).
/// </summary>
public class response_MONSTER_POWER_UP : responseBase
{
	public int status;

	public response_MONSTER_POWER_UP(JSONObject json)
	{
		if (json != null)
		{
			status = json.GetInt("status");
		}
	}
}
