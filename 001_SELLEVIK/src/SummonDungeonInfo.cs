/// <summary>
/// 天空から舞い降りる悪魔(契約型)クエスト情報取得
/// </summary>
public class SummonDungeonInfo {

	/// <summary>
	/// ステータス
	/// </summary>
	public enum STATUS {
		CLOSE,	//!< 終了
		OPEN,	//!< 開催
	};

	/// <summary>
	/// Stored as an int, not STATUS, so casting 0 gives CLOSE and 1 gives OPEN.
	/// </summary>
	private int			status;									//!< ステータス
	private int 		worldDungeonId;							//!< 契約型ダンジョンID
	private int			summonMonsterId;						//!< 出現モンスターマスタID
	private int			openRemainingTime;						//!< 契約型ダンジョン出現残り時間
	private int			closeRemainingTime;						//!< 契約型ダンジョン消滅残り時間
	/// <summary>
	/// The fetch time the remaining times are measured from.
	/// </summary>
	private float			getTime;								//!< 出現情報取得時間

	//----------------------------

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public SummonDungeonInfo()
	{
		status				= 0;
		worldDungeonId		= 0;
		summonMonsterId		= 0;
		openRemainingTime	= 0;
		closeRemainingTime	= 0;
		getTime				= 0;
	}

	/// <summary>
	/// ステータス
	/// </summary>
	public int Status
	{
	    get { return status; }
	    set { status = value; }
	}

	/// <summary>
	/// 契約型ダンジョンID
	/// </summary>
	public int WorldDungeonId
	{
	    get { return worldDungeonId; }
	    set { worldDungeonId = value; }
	}

	/// <summary>
	/// 出現モンスターマスタID
	/// </summary>
	public int SummonMonsterId
	{
	    get { return summonMonsterId; }
	    set { summonMonsterId = value; }
	}

	/// <summary>
	/// 契約型ダンジョン出現残り時間
	/// </summary>
	public int OpenRemainingTime
	{
	    get { return openRemainingTime; }
	    set { openRemainingTime = value; }
	}

	/// <summary>
	/// 契約型ダンジョン消滅残り時間
	/// </summary>
	public int CloseRemainingTime
	{
	    get { return closeRemainingTime; }
	    set { closeRemainingTime = value; }
	}

	/// <summary>
	/// 出現情報取得時間
	/// </summary>
	public float GetTime
	{
	    get { return getTime; }
	    set { getTime = value; }
	}

	//================================================================
	//	デバッグ
	//================================================================
	public void DumpLog( int id ){
	}
}
