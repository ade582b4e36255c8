
/// <summary>
/// A player's play record: {"level", "exp", "monsterIds":[], "monsterLevels":[],
/// "puzzleTechnique", "questLatestWorldId", "questClearNum", "questMaxChainNum",
/// "questMaxDamage", "questStarNum", "questTotalStarNum", "shakeNum", "shakeUserNum",
/// "totalPlayTime", "endlessMaxFloor"}.
/// </summary>
public class response_PROFILE_GET_PLAY_DATA : responseBase
{
	/// <summary>
	/// Kept raw; every CreateProfilePlayData call reads it again and returns a new ProfilePlayData.
	/// </summary>
	private JSONObject m_json;

	public response_PROFILE_GET_PLAY_DATA(JSONObject json)
	{
		m_json = json;
	}

	public ProfilePlayData CreateProfilePlayData()
	{
		ProfilePlayData data = new ProfilePlayData();
		data.Level = m_json.GetInt("level", 0);
		data.Exp = m_json.GetInt("exp", 0);
		// When the reply lacks these arrays, the HasField checks leave MonsterMasterIds and
		// MonsterLevels as ProfilePlayData starts them. The two arrays are read separately, so
		// nothing matches their lengths.
		if (m_json.HasField("monsterIds"))
		{
			data.MonsterMasterIds = m_json.GetIntArray("monsterIds");
		}
		if (m_json.HasField("monsterLevels"))
		{
			data.MonsterLevels = m_json.GetIntArray("monsterLevels");
		}
		data.PuzzleTechnique = m_json.GetInt("puzzleTechnique", 0);
		data.QuestLatestWorldId = m_json.GetInt("questLatestWorldId", 0);
		data.QuestClearNum = m_json.GetInt("questClearNum", 0);
		data.QuestMaxChainNum = m_json.GetInt("questMaxChainNum", 0);
		data.QuestMaxDamage = m_json.GetInt("questMaxDamage", 0);
		data.QuestStarNum = m_json.GetInt("questStarNum", 0);
		data.QuestTotalStarNum = m_json.GetInt("questTotalStarNum", 0);
		// The reply's shake and play-time keys fill the Other-prefixed members, which have
		// different names.
		data.OtherShakeNum = m_json.GetInt("shakeNum", 0);
		data.OtherShakeUserNum = m_json.GetInt("shakeUserNum", 0);
		data.OtherTotalPlayTime = m_json.GetInt("totalPlayTime", 0);
		data.EndlessMaxFloor = m_json.GetInt("endlessMaxFloor", 0);
		return data;
	}
}
