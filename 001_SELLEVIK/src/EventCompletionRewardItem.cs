/// <summary>
/// One reward: {"rewardId", "title", "message", "assetCategoryId", "assetValue", "assetNum",
/// "requiredNum", "status"}; ParentDescription names the series it completes.
/// </summary>
public class EventCompletionRewardItem : IRewardItem
{
	public int RewardId { get; private set; }

	public EventCompletionRewardData.RewardStatus Status { get; private set; }

	public string Title { get; private set; }

	public string Message { get; private set; }

	public int AssetCategoryId { get; private set; }

	public int AssetValue { get; private set; }

	public int AssetNum { get; private set; }

	/// <summary>
	/// This is the sort key of EventCompletionRewardData, which puts the highest count first.
	/// </summary>
	public int RequiredAssetNum { get; private set; }

	public string ParentDescription { get; private set; }

	/// <summary>
	/// "n0" adds group separators and no decimals, so 12000 shows as "12,000" in a culture that
	/// uses commas.
	/// </summary>
	public string DisplayRequiredNum
	{
		get { return RequiredAssetNum.ToString("n0"); }
	}

	public EventCompletionRewardItem(JSONObject json, string parentDescription)
	{
		RewardId = json.GetInt("rewardId", 0);
		// The raw number is cast with no range check. A missing "status" reads as 0, which is
		// NOT_RECEIVED, and 2 is RECEIVABLE.
		Status = (EventCompletionRewardData.RewardStatus)json.GetInt("status", 0);
		Title = json.GetString("title", string.Empty);
		Message = json.GetString("message", string.Empty);
		AssetCategoryId = json.GetInt("assetCategoryId", 0);
		AssetValue = json.GetInt("assetValue", 0);
		AssetNum = json.GetInt("assetNum", 0);
		RequiredAssetNum = json.GetInt("requiredNum", 0);
		// The completion reply's own reward list passes an empty string here, while series rewards
		// pass their series' description.
		ParentDescription = parentDescription;
	}

	/// <summary>
	/// This changes only this local copy. EventCompletion calls it once the unclaimed rewards have
	/// been taken.
	/// </summary>
	public void SetAsReceived()
	{
		Status = EventCompletionRewardData.RewardStatus.RECEIVED;
	}
}
