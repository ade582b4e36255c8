/*
 * Renders one row of the news list (date, title, category tag and new/read badge) for the
 * information item at "index" in the user's information list. Tapping opens a detail popup, which
 * uses the parent list's popup lock to block repeated taps, and marks the item read. OpenNews is
 * passed to the popup as a callback and clears the item's prize ids.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WidgetNews : DRVColumn
{
	[SerializeField]
	private GameObject m_newObject;

	[SerializeField]
	private GameObject m_readObject;

	[SerializeField]
	private GameObject m_default;

	[SerializeField]
	private GameObject m_event;

	[SerializeField]
	private GameObject m_campaign;

	[SerializeField]
	private UILabel time;

	[SerializeField]
	private UILabel title;

	private informationListItem item;

	private PopupNewsList parentWindow;

	/// <summary>
	/// Position of this row's item in informationListItems, set from "index" in SetUp.
	/// </summary>
	public int m_index
	{
		get;
		private set;
	}

	public void OnInfo()
	{
		if (parentWindow != null)
		{
			// Without a parent list there is no lock, so taps aren't blocked.
			if (parentWindow.isPopupLock())
			{
				return;
			}
			parentWindow.setPopupLock(true);
		}
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add("index", m_index);
		dictionary.Add("callback", new Action(OpenNews));
		// m_data must hold "CheckOpen" as an Action, or this cast or the lookup throws.
		dictionary.Add("CheckOpen", (Action)m_data["CheckOpen"]);
		bool flag = false;
		int num = (int)m_data["index"];
		if (masterDataManager.Instance.userEtcData.informationListItems.Length > num)
		{
			informationListItem informationListItem = masterDataManager.Instance.userEtcData.informationListItems[num];
			// CategoryType 6 opens the dedicated popup; every other item, or an index out of
			// range, uses PopupNewsInfo.
			if (informationListItem != null && informationListItem.CategoryType == 6)
			{
				UIManager.ShowModal("PopupNewsTwitter", dictionary, delegate(Dictionary<string, object> cb)
				{
					// On close, both popups release the lock and refresh the parent list.
					if (parentWindow != null)
					{
						parentWindow.setPopupLock(false);
						parentWindow.RefreshList();
					}
				});
				flag = true;
			}
		}
		if (!flag)
		{
			UIManager.ShowModal("PopupNewsInfo", dictionary, delegate(Dictionary<string, object> cb)
			{
				if (parentWindow != null)
				{
					parentWindow.setPopupLock(false);
					parentWindow.RefreshList();
				}
			});
		}
		// Items with pending prize ids stay unread here; OpenNews empties the ids so a later tap
		// takes this branch.
		if (item != null && item.PrizeReceiveIds.Length <= 0)
		{
			// The first read resets the unconfirmed count and reserves a present-fetch call with
			// receive type 3.
			if (item.IsNew)
			{
				masterDataManager.Instance.userEtcData.ResetUnConfirmCnt();
				item.WasOpened = true;
				APIAccessParameter aPIAccessParameter = new APIAccessParameter();
				aPIAccessParameter.m_nPresentRecieveType = 3;
				APIAgent.Instance.ReserveAccess(APIAccessId.ID.INFORMATION_GET_PRESENT, aPIAccessParameter);
			}
			m_newObject.SetActive(false);
			m_readObject.SetActive(true);
			item.IsNew = false;
		}
	}

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		SetUp();
	}

	protected override void OnUpdateData(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.OnUpdateData(data, cb);
		SetUp();
	}

	private void SetUp()
	{
		// The parent list reference is optional and kept only when it has the right type.
		if (m_data.ContainsKey("PopupNewsList") && m_data["PopupNewsList"] is PopupNewsList)
		{
			parentWindow = (m_data["PopupNewsList"] as PopupNewsList);
		}
		m_index = (int)m_data["index"];
		// With an index out of range, item and the labels keep their previous values.
		if (masterDataManager.Instance.userEtcData.informationListItems.Length > m_index)
		{
			item = masterDataManager.Instance.userEtcData.informationListItems[m_index];
			// OpenTime is a Unix timestamp string, converted to local time and shown as
			// yyyy/MM/dd.
			time.text = GlobalTime.GetLocalDateFromUnixTimestamp(long.Parse(item.OpenTime)).ToString("yyyy/MM/dd");
			title.text = item.Title;
			m_default.SetActive(false);
			m_event.SetActive(false);
			m_campaign.SetActive(false);
			// LabelType 2 shows the event tag, 3 the campaign tag, and anything else the default
			// tag.
			switch (item.LabelType)
			{
			case 2:
				m_event.SetActive(true);
				break;
			case 3:
				m_campaign.SetActive(true);
				break;
			default:
				m_default.SetActive(true);
				break;
			}
			m_newObject.SetActive(item.IsNew);
			m_readObject.SetActive(!item.IsNew);
		}
	}

	public void OpenNews()
	{
		// Unity's overloaded == also treats destroyed badge objects as null, so a row destroyed
		// before the callback fires is left alone.
		if (m_newObject == null || m_readObject == null)
		{
			return;
		}
		m_newObject.SetActive(false);
		m_readObject.SetActive(true);
		item.IsNew = false;
		item.PrizeReceiveIds = new int[0];
	}
}
