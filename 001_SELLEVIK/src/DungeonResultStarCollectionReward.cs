/*
 * Describes one star collection reward: its id, the star count it needs and the asset it grants.
 * The constructor creates an empty AssetData, so Asset is not null by default.
 */
using UnityEngine;

public class DungeonResultStarCollectionReward
{
	//
	//コンストラクタ
	//
	public DungeonResultStarCollectionReward()
	{
		world_star_collection_reward_id = 0;
		need_star_num = 0;
		asset = new AssetData();
	}

	//プロパティ
	int world_star_collection_reward_id;
	public int WorldStarCollectionRewardId { get { return world_star_collection_reward_id; } set { world_star_collection_reward_id = value; } }

	int need_star_num;
	public int NeedStarNum { get { return need_star_num; } set { need_star_num = value; } }

	AssetData asset;
	public AssetData Asset { get { return asset; } set { asset = value; } }

	//
	//ログ出力
	//
	public void DumpLog(int id)
	{
	}
}
