/// <summary>
/// Holds one user's championship result row: user ID, rank, nickname, title, frame, and score read
/// from the key "value". Each missing field defaults to 0 or empty, and a null JSON leaves
/// everything unset.
/// </summary>
public class ChampionshipResultUserInfo
{
	public int UserId { get; private set; }
	public int Rank { get; private set; }
	public string NickName { get; private set; }
	public int TitleId { get; private set; }
	public int FrameId { get; private set; }
	// ポイント
	public int Score { get; private set; }

	public ChampionshipResultUserInfo(JSONObject json)
	{
		if(json == null) return;
		string key = "userId";
		UserId = json.GetInt(key, 0);
		key = "rank";
		Rank = json.GetInt(key, 0);
		key = "nickName";
		NickName = json.GetString(key, string.Empty);
		key = "titleId";
		TitleId = json.GetInt(key, 0);
		key = "frameId";
		FrameId = json.GetInt(key, 0);
		key = "value";
		Score = json.GetInt(key, 0);
	}
}
