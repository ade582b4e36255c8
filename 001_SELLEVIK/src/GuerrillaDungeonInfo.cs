/// <summary>
/// ゲリラダンジョン情報
/// </summary>
public class GuerrillaDungeonInfo {
	int						worldGuerrillaDungeonId = 0;	//!< ゲリラダンジョンID
	int						worldDungeonId = 0;				//!< ワールドダンジョンID
	int						prerequisiteWorldDungeonId = 0;	//!< ゲリラダンジョンプレイ開始条件となるワールドダンジョンID
	int						worldId = 0;					//!< ワールドID
	int						worldAreaId = 0;				//!< エリアID
	int						worldStageId = 0;				//!< ステージID

	/// <summary>
	/// Per the existing note, a remaining time is never 0 seconds, so 0 means the value has not
	/// been set.
	/// </summary>
	int						openRemainingTime = 0;			//!< ゲリラダンジョン出現残り時間 ※0秒はない
	int						closeRemainingTime = 0;			//!< ゲリラダンジョン消滅残り時間 ※0秒はない
	/// <summary>
	/// A float, unlike the int remaining times.
	/// </summary>
	float					getTime	= 0;						//!< 出現情報取得時間

	int						limitCount = 0;					//!< 残り遭遇回数
	int						clearCount = 0;					//!< 残りクリア回数
	/// <summary>
	/// An int flag with 0 as the default, not a bool.
	/// </summary>
	int						hasArrive = 0;					//!< 看板アクセスフラグ

	public GuerrillaDungeonInfo()
	{
		worldGuerrillaDungeonId = 0;	// ゲリラダンジョンID
		worldDungeonId = 0;				// ワールドダンジョンID
		prerequisiteWorldDungeonId = 0;	// ゲリラダンジョンプレイ開始条件となるワールドダンジョンID
		worldId = 0;					// ワールドID
		worldAreaId = 0;				// エリアID
		worldStageId = 0;				// ステージID

		openRemainingTime = 0;			// ゲリラダンジョン出現残り時間 ※0秒はない
		closeRemainingTime = 0;			// ゲリラダンジョン消滅残り時間 ※0秒はない
		getTime = 0.0f;					// 出現情報取得時間

		limitCount = 0;					// 残り遭遇回数
		clearCount = 0;					// 残りクリア回数
		hasArrive = 0;					// 看板アクセスフラグ
	}

	//----------------------------

	/// <summary>
	/// ゲリラダンジョンID取得
	/// </summary>
	public int WorldGuerrillaDungeonId
	{
		get { return worldGuerrillaDungeonId; }
		set { worldGuerrillaDungeonId = value; }
	}

	/// <summary>
	/// ワールドダンジョンID取得
	/// </summary>
	public int WorldDungeonId
	{
		get { return worldDungeonId; }
		set { worldDungeonId = value; }
	}

	/// <summary>
	/// ゲリラダンジョンプレイ開始条件となるワールドダンジョンID取得
	/// </summary>
	public int PrerequisiteWorldDungeonId
	{
		get { return prerequisiteWorldDungeonId; }
		set { prerequisiteWorldDungeonId = value; }
	}

	/// <summary>
	/// ワールドID取得
	/// </summary>
	public int WorldId
	{
		get { return worldId; }
		set { worldId = value; }
	}

	/// <summary>
	/// エリアID
	/// </summary>
	public int WorldAreaId
	{
		get { return worldAreaId; }
		set {	worldAreaId = value; }
	}

	/// <summary>
	/// ステージID
	/// </summary>
	public int WorldStageId
	{
		get { return worldStageId; }
		set { worldStageId = value; }
	}

	/// <summary>
	/// ゲリラダンジョン出現残り時間
	/// </summary>
	public int OpenRemainingTime
	{
		get { return openRemainingTime; }
		set { openRemainingTime = value; }
	}

	/// <summary>
	/// ゲリラダンジョン消滅残り時間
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

	/// <summary>
	/// 残り遭遇回数
	/// </summary>
	public int LimitCount
	{
		get { return limitCount; }
		set { limitCount = value; }
	}

	/// <summary>
	/// 残りクリア回数
	/// </summary>
	public int ClearCount
	{
		get { return clearCount; }
		set { clearCount = value; }
	}

	/// <summary>
	/// 看板アクセスフラグ
	/// </summary>
	public int HasArrive
	{
		get { return hasArrive; }
		set { hasArrive = value; }
	}
	
	//================================================================
	//	デバッグ
	//================================================================

	/// <summary>
	/// ログ出力
	/// </summary>
	public void DumpLog( int id ) {
	}
}
