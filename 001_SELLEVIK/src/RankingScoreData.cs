using System.Collections.Generic;

/// <summary>
/// The user's standing in a score ranking (a solo tower's "rankingInfo"): the score, the class it
/// falls in and the prizes of that class.
/// </summary>
public class RankingScoreData
{
	/// <summary>
	/// One prize of a ranking class.
	/// </summary>
	public class ClassPrize
	{
		public ClassPrize(JSONObject json)
		{
			assetCategory = json.GetInt("assetCategory", 0);
			assetId = json.GetInt("assetId", 0);
			num = json.GetInt("num", 0);
		}

		public int assetCategory;
		public int assetId;
		public int num;
	}

	public RankingScoreData(JSONObject json)
	{
		score = json.GetInt("score", 0);
		className = json.GetString("className", string.Empty);
		rankingRewardList = new List<ClassPrize>();
		JSONObject prizes = json.GetJSONObject("prizeList");
		if (prizes != null && prizes.IsProperArray("assetCategory"))
		{
			for (int i = 0; i < prizes.Count; i++)
			{
				rankingRewardList.Add(new ClassPrize(prizes[i]));
			}
		}
	}

	public int score;
	public string className;
	public List<ClassPrize> rankingRewardList;
}
