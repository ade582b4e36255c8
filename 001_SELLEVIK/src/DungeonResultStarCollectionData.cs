/*
 * Holds a dungeon result's star collection progress: whether the data is valid, the score and
 * needed star counts before and after the run, and the rewards involved. A new instance is marked
 * invalid, with zero counts and an empty rewards array. Rewards can therefore be looped over
 * without a null check until it is reassigned.
 */
using UnityEngine;

public class DungeonResultStarCollectionData
{
	//
	//コンストラクタ
	//
	public DungeonResultStarCollectionData() {
		is_valid = false;
		before_score_star_num = 0;
		after_score_star_num = 0;
		before_need_star_num = 0;
		after_need_star_num = 0;
		rewards = new DungeonResultStarCollectionReward[0];
	}

	//プロパティ
	bool is_valid;
	public bool IsValid { get { return is_valid; } set { is_valid = value; } }

	int before_score_star_num;
	public int BeforeScoreStarNum { get { return before_score_star_num; } set { before_score_star_num = value; } }

	int after_score_star_num;
	public int AfterScoreStarNum { get { return after_score_star_num; } set { after_score_star_num = value; } }

	int before_need_star_num;
	public int BeforeNeedStarNum { get { return before_need_star_num; } set { before_need_star_num = value; } }

	int after_need_star_num;
	public int AfterNeedStarNum { get { return after_need_star_num; } set { after_need_star_num = value; } }

	DungeonResultStarCollectionReward[] rewards;
	public DungeonResultStarCollectionReward[] Rewards { get { return rewards; } set { rewards = value; } }

	//
	//ログ出力
	//
	public void DumpLog()
	{
	}
}
