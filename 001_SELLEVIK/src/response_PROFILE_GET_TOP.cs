
/// <summary>
/// A player's profile top: {"userId", "userCode", "nickname", "level", "exp", "description",
/// "leaderMonsterId", "leaderMonsterLevel", "loginTime", "loginTimeSort", "friendFlg",
/// "favoriteFlg", "commentNum", "viewCollectionFlg", "notificationComment"}; a missing reply is an
/// empty profile.
/// </summary>
public class response_PROFILE_GET_TOP : responseBase
{
	private JSONObject m_json;

	public response_PROFILE_GET_TOP(JSONObject json)
	{
		m_json = json ?? new JSONObject("{}");
	}

	public ProfileDetailData CreateProfileDetailData()
	{
		ProfileDetailData data = new ProfileDetailData();
		data.UserId = m_json.GetInt("userId", 0);
		data.UserIdForDisp = m_json.GetString("userCode", string.Empty);
		data.Name = m_json.GetString("nickname", string.Empty);
		data.Level = m_json.GetInt("level", 0);
		data.Exp = m_json.GetInt("exp", 0);
		data.Message = m_json.GetString("description", string.Empty);
		data.LeaderMonsterMasterId = m_json.GetInt("leaderMonsterId", 0);
		data.LeaderMonsterLevel = m_json.GetInt("leaderMonsterLevel", 0);
		data.LoginTime = m_json.GetString("loginTime", string.Empty);
		data.LoginTimeSort = m_json.GetInt("loginTimeSort", 0);
		data.IsFriend = m_json.GetInt("friendFlg", 0) != 0;
		data.IsFavorite = m_json.GetInt("favoriteFlg", 0) != 0;
		data.CommentNum = m_json.GetInt("commentNum", 0);
		data.IsViewCollection = m_json.GetInt("viewCollectionFlg", 0) != 0;
		return data;
	}

	/// <summary>
	/// The comments on the own profile not yet read.
	/// </summary>
	public int GetNotificationComment()
	{
		return m_json.GetInt("notificationComment", 0);
	}
}
