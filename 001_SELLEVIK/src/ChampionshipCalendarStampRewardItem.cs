/// <summary>
/// Adds a login-stamp reward's login count and event type ID, read from the same JSON, to the
/// shared reward fields; a null JSON leaves both at zero.
/// </summary>
public class ChampionshipCalendarStampRewardItem : ChampionshipRewardItem
{
	public ChampionshipCalendarStampRewardItem( int _id, JSONObject json )
		: base( _id, json )
	{
		if (json == null)
		{
			return;
		}
		LoginCnt = json.GetInt("loginCnt");
		EventID = json.GetInt("eventId");
	}

	/// <summary>
	/// ログインボーナスのログイン回数
	/// </summary>
	public int LoginCnt { get; private set; }

	/// <summary>
	/// 開催しているイベントの種類ID
	/// </summary>
	public int EventID { get; private set; }
}
