using System.Collections.Generic;

/// <summary>
/// The rewards handed out at trophy counts (or for completed series), highest count first as the
/// reward list shows them.
/// </summary>
public class EventCompletionRewardData
{
	/// <summary>
	/// A reward's state; RECEIVABLE is reached and not yet taken.
	/// </summary>
	public enum RewardStatus
	{
		NOT_RECEIVED = 0,
		RECEIVED = 1,
		RECEIVABLE = 2,
	}

	public List<IRewardItem> RewardList { get; private set; }

	public EventCompletionRewardData(List<EventCompletionRewardItem> items)
	{
		RewardList = new List<IRewardItem>();
		foreach (EventCompletionRewardItem item in items)
		{
			RewardList.Add(item);
		}
		SortList();
	}

	/// <summary>
	/// Highest required count first; rewards at one count by id.
	/// </summary>
	public void SortList()
	{
		RewardList.Sort((a, b) =>
		{
			EventCompletionRewardItem x = (EventCompletionRewardItem)a;
			EventCompletionRewardItem y = (EventCompletionRewardItem)b;
			if (x.RequiredAssetNum != y.RequiredAssetNum)
			{
				return y.RequiredAssetNum.CompareTo(x.RequiredAssetNum);
			}
			return x.RewardId.CompareTo(y.RewardId);
		});
	}

	/// <summary>
	/// The nearest reward not reached yet, or null when all are.
	/// </summary>
	public EventCompletionRewardItem GetNextIncompleteRewardItem()
	{
		EventCompletionRewardItem next = null;
		foreach (EventCompletionRewardItem item in RewardList)
		{
			if (item.Status == RewardStatus.NOT_RECEIVED && (next == null || item.RequiredAssetNum < next.RequiredAssetNum))
			{
				next = item;
			}
		}
		return next;
	}

	public List<EventCompletionRewardItem> GetUnclaimedRewardItemList()
	{
		List<EventCompletionRewardItem> list = new List<EventCompletionRewardItem>();
		foreach (EventCompletionRewardItem item in RewardList)
		{
			if (item.Status == RewardStatus.RECEIVABLE)
			{
				list.Add(item);
			}
		}
		list.Reverse();
		return list;
	}
}
