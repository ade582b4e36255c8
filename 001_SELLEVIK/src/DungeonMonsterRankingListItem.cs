/*
 * Plain holder for one entry of a dungeon monster ranking list, pairing a monster id with its
 * rank, score and usage rate; all four start at zero.
 */
using UnityEngine;

public class DungeonMonsterRankingListItem
{
//フィールドデータ部
	int monsterId;
	int rank;
	int score;
	int useRate;

//メソッドデータ部
	//コンストラクタ
	public DungeonMonsterRankingListItem()
	{
		monsterId = 0;
		rank = 0;
		score = 0;
		useRate = 0;
	}

//プロパティ
	public int MonsterId { set { monsterId = value; } get { return monsterId; } }
	public int Rank { set { rank = value; } get { return rank; } }
	public int Score { set { score = value; } get { return score; } }
	public int UseRate { set { useRate = value; } get { return useRate; } }

	//ログ出力
	public void DumpLog(int id)
	{
	}
}
