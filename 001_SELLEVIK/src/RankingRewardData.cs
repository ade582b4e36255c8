/// <summary>
/// One reward of a score ranking (a solo tower's "prizeList"): the score border or clear it asks
/// for and the asset it gives.
/// </summary>
public class RankingRewardData
{
	public RankingRewardData(JSONObject json)
	{
		prizeCategory = json.GetInt("prizeCategory", 0);
		prizeId = json.GetInt("prizeId", 0);
		assetCategory = json.GetInt("assetCategory", 0);
		assetId = json.GetInt("assetId", 0);
		num = json.GetInt("num", 0);
		border = json.GetInt("border", 0);
		remainingNum = json.GetInt("remainingNum", 0);
		IsGet = json.GetInt("getFlg", 0) > 0;
		RewardName = json.GetString("rewardName", string.Empty);
	}

	public int prizeCategory;
	public int prizeId;
	public int assetCategory;
	public int assetId;
	public int num;
	/// <summary>
	/// The score needed for the reward.
	/// </summary>
	public int border;
	/// <summary>
	/// How many of the reward are still left to get.
	/// </summary>
	public int remainingNum;
	/// <summary>
	/// The first reward the user can still get (set by the screen).
	/// </summary>
	public bool isGettable;

	public bool IsGet { get; private set; }
	public string RewardName { get; private set; }
}
