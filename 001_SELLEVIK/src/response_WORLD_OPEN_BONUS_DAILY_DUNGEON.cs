/// <summary>
/// 入室(ボーナスデイリーダンジョン) レスポンス受け取るクラス
/// </summary>
public class response_WORLD_OPEN_BONUS_DAILY_DUNGEON : responseBase
{
	
	/// <summary>
	/// The constructor reads nothing from json, so an instance carries no response data.
	/// </summary>
	public response_WORLD_OPEN_BONUS_DAILY_DUNGEON (JSONObject json)
	    {
	       
		}
}
