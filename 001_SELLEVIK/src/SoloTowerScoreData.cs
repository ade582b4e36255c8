/*
 * Collects per-floor battle results for a tower run and turns each one into category scores.
 * UpdateScore finds or creates the BattleScoreData for the floor, copies in the raw battle figures
 * and any best score added through AddBestScore, then rebuilds its score list from five formulas:
 * overkill ratio, clear turns, damage taken against PartyHPSUM, average combo and piece operation
 * time. _AddScore raises negative results to zero. The query methods scan the stored floors.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoloTowerScoreData
{
	private int deadCount;
	
	public int DeadCount {
		get { return this.deadCount; }
		set { deadCount = value; }
	}
	
	/// <summary>
	/// Divisor for the damage score, so it must be set before UpdateScore runs.
	/// </summary>
	private int partyHPSUM;
	public int PartyHPSUM {
		get { return this.partyHPSUM; }
		set { partyHPSUM = value; }
	}
	
	private Dictionary<int, int> bestScoreDict = new Dictionary<int, int>();
	
	private List<BattleScoreData> battleScoreList = new List<BattleScoreData>();
	
	public SoloTowerScoreData()
	{
		
	}
	
	public static string GetStageName(int floor)
	{
		string localize = UIManager.LocalizeKey("SCORE_EVENT_FLOOR_NAME", "BATTLE {0}");
		return string.Format(localize, floor);
	}
	
	public void AddBestScore(int floor,int score)
	{
		// Scores of zero or less are not stored; Add throws if the floor already has a best score.
		if(score > 0)
		{
			this.bestScoreDict.Add(floor,score);
		}
	}
	
	public int GetBestScore()
	{
		// This ignores bestScoreDict and reads the high score from master data, returning 0 when
		// there is no dungeon result.
		if(masterDataManager.Instance.worldQuestData.dungeonResultData != null)
		{
			return masterDataManager.Instance.worldQuestData.dungeonResultData.highScore;
		}
		
		return 0;
	}
	
	public BattleScoreData getBattleScore (int floorNum)
	{
		for (int i = 0; i < battleScoreList.Count; i++) {
			if (battleScoreList [i].FloorNumber == floorNum)
				return battleScoreList [i];
		}

		return null;
	}

	public bool IsAllNoDamage ()
	{
		// With no floors recorded, this returns true.
		for (int i = 0; i < battleScoreList.Count; i++) {
			if (battleScoreList [i].DamagePoint > 0)
				return false;
		}
				
		return true;
	}

	public bool IsAllOneTurnKill ()
	{
		// With no floors recorded, this returns true as well.
		for (int i = 0; i < battleScoreList.Count; i++) {
			if (battleScoreList [i].TurnNum > 1)
				return false;
		}
		return true;
	}

	public int ClearFloorNum ()
	{
		return battleScoreList.Count;
	}
	
	public void UpdateScore(battleMain.SCORE_EVENT_DATA data,int floorNum)
	{
		
		int turnNum = data.turnNum;
		if (floorNum <= 0) {
			return;
		}

		
		// Turn counts of zero or less become 1, which also keeps the combo average below from
		// dividing by zero.
		if(turnNum <= 0)
		{
			turnNum = 1;	
		}
		
		BattleScoreData current = null;
		for (int i = 0; i < battleScoreList.Count; i++) {
			if(battleScoreList[i].FloorNumber == floorNum)
			{
				current = battleScoreList[i];
			}
		}
		if(current == null)
		{
			current = new BattleScoreData();
			battleScoreList.Add(current);
		}
	
		current.TurnNum = turnNum;
		current.DamagePoint = data.damagePoint;
		current.ComboNum = data.comboNum;	 
		
		current.OverKillPoint = data.overKillPoint;
		current.OverKillEnemyHp = data.overKillEnemyHp;
		current.FloorNumber = floorNum;
		current.PieceMoveCount = data.pieceMoveCount;
		current.PieceOperationTime = data.pieceOperationTime;

		// Without an AddBestScore entry for this floor, BestScore keeps whatever value it already
		// had.
		if(this.bestScoreDict.ContainsKey(floorNum))
		{
			current.BestScore = this.bestScoreDict[floorNum];
		}
				
		// The list is cleared so repeated calls for the same floor replace the scores instead of
		// adding to them.
		current.ScoreDataList.Clear();
		
		int score = 0;
		double per = 0;
		
		//	倒した数割合（オーバーキル点 / HP最大値）×小数点２桁の10000倍＝点数
		//　	倒した数1.00の時：　(1*10000) ＝ 10000点
		//　	倒した数2.00（２で２倍）の時：(1.414*10000) ＝ 14140点
		//　	倒した数5.00（５で２.236倍）の時：(2.236*10000) ＝ 22359点
		
		
		//また10点単位に切り捨て
		
		per = System.Math.Sqrt((double)data.overKillPoint / (double)data.overKillEnemyHp);
		score = (int)(DungeonScoreConst.OVER_KILL_BASE_SCORE + (per*DungeonScoreConst.OVER_KILL_COEF));
		score /= 10;
		score *= 10;
		score = (score>DungeonScoreConst.OVER_KILL_MAX_SCORE)?DungeonScoreConst.OVER_KILL_MAX_SCORE:score;
		_AddScore(current.ScoreDataList, 1, 1, score);
			
		
		// The turn score drops by CLEAR_TURN_COEF for each extra turn, and a one-turn clear adds
		// ONE_TURN_KILL_SCORE; for example, 3 turns give the maximum minus 2 × the coefficient.
		score = DungeonScoreConst.CLEAR_TURN_MAX_SCORE - ((turnNum - 1) * DungeonScoreConst.CLEAR_TURN_COEF);
		if (turnNum == 1) {
			score += DungeonScoreConst.ONE_TURN_KILL_SCORE;
		}
		_AddScore(current.ScoreDataList,2,1,score);
		
		
		per = (double)data.damagePoint / (double)partyHPSUM ;
		// Damage equal to PartyHPSUM scores 0 and half of it scores half the maximum; damage above
		// PartyHPSUM gives a negative result, which _AddScore raises to 0.
		score = (int)(DungeonScoreConst.DAMAGE_TAKEN_MAX_SCORE - (per*DungeonScoreConst.DAMAGE_TAKEN_MAX_SCORE));
		_AddScore(current.ScoreDataList,3,1,score);

		// Average combos per turn, for example 12 combos over 3 turns gives 4.0; the A, B and C
		// coefficients are held ten times larger, hence the divisions by 10.0.
		per = (double)data.comboNum / (double)turnNum;
		score = (int)(((per*DungeonScoreConst.AVERAGE_COMBO_COEF_A/10.0) + System.Math.Floor(System.Math.Pow(per,DungeonScoreConst.AVERAGE_COMBO_COEF_B/10.0))) * DungeonScoreConst.AVERAGE_COMBO_COEF_C/10.0);
		score = (score>DungeonScoreConst.AVERAGE_COMBO_MAX_SCORE)?DungeonScoreConst.AVERAGE_COMBO_MAX_SCORE:score;
		// After the cap, any result below 100 counts as 0.
		score = (score<100)?0:score;
		_AddScore(current.ScoreDataList,4,1,score);
		
		// Time is truncated to tenths of a second and then scaled back, so 12.37 s becomes 123 and
		// then 12.3 s, and the penalty is 12.3 × COEF × 0.1 before the result is floored to a
		// multiple of 10.
		int opTime = (int)(data.pieceOperationTime*10f);
		score = (int)(DungeonScoreConst.PIECE_OPERATION_TIME_MAX_SCORE - ((double)opTime*0.1*DungeonScoreConst.PIECE_OPERATION_TIME_COEF*0.1));
		score /= 10;
		score *= 10;
		_AddScore(current.ScoreDataList,7,1,score);
		
	}
	
	/// <summary>
	/// Adds one entry to the list; a negative score from any formula is stored as 0.
	/// </summary>
	private void _AddScore(List<ScoreData> scoreData,int scoreId,int scoreCategory,int score)
	{
		ScoreData temp01 = new ScoreData();
		temp01.ScoreID = scoreId;
		temp01.ScoreCategory = scoreCategory;
		temp01.Score = (score<0)?0:score;
		scoreData.Add(temp01);
	}
}
