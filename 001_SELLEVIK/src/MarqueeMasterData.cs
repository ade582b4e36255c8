/// <summary>
/// マーキーマスターデータ
/// </summary>
public class MarqueeMasterData
{
    /// <summary>
    /// Holds one marquee row: an id, the message text, a display-condition flag and a position
    /// category, all read-only after construction. makeInstance fills the fields from a JSONObject,
    /// using camelCase keys when isFromServer is true and snake_case keys otherwise; only "message"
    /// is spelled the same in both. PositionCategory returns a plain int, so comparing it with
    /// POSITION_TYPE needs a cast.
    /// </summary>
    private int marquee_id;					/// <summary>マーキーID</summary>
	private string message;					/// <summary>メッセージ</summary>
    private int conditions_flg;             /// <summary>表示条件フラグ</summary>
    private int position_category;             /// <summary>表示位置カテゴリ</summary>

    private MarqueeMasterData() { }

    public MarqueeMasterData(int _id, string _mess, int _flg,int _position)
    {
        marquee_id = _id;
        message = _mess;
        conditions_flg = _flg;
        position_category = _position;
    }
	
	/// <summary>
    /// マーキーID
    /// </summary>
    public int MarqueeId
    {
        get { return marquee_id; }
    }

    /// <summary>
    /// メッセージ
    /// </summary>
    public string Message
    {
        get { return message; }
    }

    /// <summary>
    /// 表示条件フラグ
    /// </summary>
    public int ConditionsFlg
    {
        get { return conditions_flg; }
    }

    /// <summary>
    /// 表示位置カテゴリ
    /// </summary>
    public int PositionCategory
    {
        get { return position_category; }
    }

	/// <summary>
	/// インスタンス作成
	/// </summary>
	public static MarqueeMasterData makeInstance(JSONObject json, bool isFromServer, int i)
	{
		MarqueeMasterData instance = new MarqueeMasterData();
		// Server rows use names such as "marqueeId" and "conditionsFlg", and local rows use
		// "marquee_id" and "conditions_flg". A row passed with the wrong flag is therefore read
		// with keys it does not contain.
		if(isFromServer ){
			instance.marquee_id = json.GetInt("marqueeId");
			instance.message = json.GetString("message");
            instance.conditions_flg = json.GetInt("conditionsFlg");
            instance.position_category = json.GetInt("positionCategory");
		}else{
			instance.marquee_id = json.GetInt("marquee_id");
			instance.message = json.GetString("message");
			instance.conditions_flg = json.GetInt("conditions_flg");
			instance.position_category = json.GetInt("position_category");
		}
		
		return instance;
	}

    public enum POSITION_TYPE : int
    {
        NONE = 0,                   // マスター値設定ミス対策
        HEADER = 1, // ヘッダーマーキー
        FOOTER = 2, // フッターマーキー

    }


    public void DumpLog(int i)
	{
		
	}
}
