using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's brothers (friends who follow each other): the lists the brother list reply fills
/// (brothers, requests waiting for the player's approval, the player's own requests), the user a
/// brother request is about, and the count of new requests. The waiting list is fetched again at
/// most once a minute unless the timer is cleared.
/// </summary>
public class BrotherManager : MonoBehaviour
{
	public enum ListViewType
	{
		BROTHER,
		WAITING_APPROVE,
		APPLYING,
	}

	/// <summary>
	/// Seconds between two fetches of the waiting list.
	/// </summary>
	private const int APPLY_LIST_INTERVAL = 60;

	/// <summary>
	/// When the waiting list was fetched last (UIUtil.GetNowTime; 0: never, or cleared).
	/// </summary>
	public static int GetApplyListTimer;

	private Dictionary<ListViewType, Dictionary<int, BrotherData>> m_lists = new Dictionary<ListViewType, Dictionary<int, BrotherData>>();

	/// <summary>
	/// Which list the next brother list request asks for.
	/// </summary>
	public ListViewType requestListViewType { get; set; }

	/// <summary>
	/// The user the next brother request (apply, approve, deny, leave) is about.
	/// </summary>
	public int requestTargetUserId { get; set; }

	/// <summary>
	/// New brother requests not yet seen.
	/// </summary>
	public int NewApplyCnt { get; set; }

	public bool CanGetApplyList
	{
		get { return GetApplyListTimer <= 0 || UIUtil.GetNowTime() - GetApplyListTimer >= APPLY_LIST_INTERVAL; }
	}

	public Dictionary<int, BrotherData> GetList(ListViewType type)
	{
		Dictionary<int, BrotherData> list;
		if (!m_lists.TryGetValue(type, out list))
		{
			list = new Dictionary<int, BrotherData>();
			m_lists[type] = list;
		}
		return list;
	}

	/// <summary>
	/// Puts the list the brother list reply gave (by user id).
	/// </summary>
	public void SetList(ListViewType type, Dictionary<int, BrotherData> list)
	{
		m_lists[type] = list ?? new Dictionary<int, BrotherData>();
	}

	public bool IsIncludeNewAtList(ListViewType type)
	{
		foreach (BrotherData brother in this.GetList(type).Values)
		{
			if (brother.isNew)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True when the user is one of the player's brothers.
	/// </summary>
	public bool IsBrother(int userId)
	{
		return this.GetList(ListViewType.BROTHER).ContainsKey(userId);
	}

	/// <summary>
	/// Lets the next open of the waiting list fetch it again.
	/// </summary>
	public void ClearTimer()
	{
		GetApplyListTimer = 0;
	}
}
