using System.Collections.Generic;

/// <summary>
/// The record of one floor of a score dungeon (solo tower) run and the points it earned.
/// </summary>
public class BattleScoreData
{
	public BattleScoreData()
	{
		ScoreDataList = new List<ScoreData>();
	}

	public int FloorNumber { get; set; }
	public int TurnNum { get; set; }
	public int DamagePoint { get; set; }
	public int ComboNum { get; set; }
	public int OverKillPoint { get; set; }
	public int OverKillEnemyHp { get; set; }
	public int PieceMoveCount { get; set; }
	/// <summary>
	/// Seconds spent moving pieces.
	/// </summary>
	public float PieceOperationTime { get; set; }
	public int BestScore { get; set; }
	/// <summary>
	/// The points of each part (overkill, turns, damage, combos, operation time).
	/// </summary>
	public List<ScoreData> ScoreDataList { get; private set; }
}
