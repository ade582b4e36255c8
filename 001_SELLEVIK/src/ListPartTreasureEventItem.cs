using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// A scheduled treasure event's row of the event list: its title and period, and the button that
/// reserves a reminder of its start.
/// </summary>
public class ListPartTreasureEventItem : ListPartEventBase
{
	[SerializeField]
	private UILabel m_titleLabel;
	[SerializeField]
	private UILabel m_timeLabel;
	[SerializeField]
	private GameObject m_reserveButton;
	[SerializeField]
	private GameObject m_reservedButton;

	/// <summary>
	/// The event list the row stands in.
	/// </summary>
	public PopupEventList Parent;

	private TreasureEventInfo m_info;
	private Action m_setTabScheduleAction;

	/// <summary>
	/// Rebuilds the schedule tab after a reservation.
	/// </summary>
	public Action SetTabSucheduleAction
	{
		set { m_setTabScheduleAction = value; }
	}

	/// <summary>
	/// A Unix time (as text) as local year, month, day and time.
	/// </summary>
	public static string ConvertTimeStampToYMDHMS(string unixTime)
	{
		double seconds;
		if (!double.TryParse(unixTime, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
		{
			return unixTime;
		}
		return UIUtil.ConvertUnixTimeToDateTime(seconds).ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
	}

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		EventType = EVENT_TYPE_FOR_EVENTLIST.TREASURE_EVENT;
		m_info = UIUtil.GetData<TreasureEventInfo>(data, "TreasureScheduleEventInfo", null);
		if (m_info == null)
		{
			return;
		}
		UIUtil.SetText(m_titleLabel, m_info.eventTitle);
		UIUtil.SetText(m_timeLabel, m_info.eventStartTime + " ~ " + m_info.eventEndTime);
		SetReserved(m_info.PushRecivedFlg || APIAgent.Instance.IsSetByPushId(m_info.PushId));
	}

	private void SetReserved(bool reserved)
	{
		bool usePush = masterDataManager.Instance.eventSchedulePushFlg;
		UIUtil.SetActive(m_reserveButton, usePush && !reserved);
		UIUtil.SetActive(m_reservedButton, usePush && reserved);
	}

	public void TapPushReserveButton()
	{
		if (m_info == null || (Parent != null && Parent.IsLock))
		{
			return;
		}
		int pushSecond = masterDataManager.Instance.worldQuestData.GetSchedulePushSecond(m_info.PushBaseSecond);
		if (pushSecond <= 0)
		{
			return;
		}
		APIAgent.Instance.LocalPushForEventSchedule(m_info.PushId, pushSecond, m_info.PushMessage);
		SetReserved(true);
		if (m_setTabScheduleAction != null)
		{
			m_setTabScheduleAction();
		}
	}

	public void TapPushCancelButton()
	{
		if (m_info == null || (Parent != null && Parent.IsLock))
		{
			return;
		}
		APIAgent.Instance.CancelLocalPushForEventSchedule(m_info.PushId);
		SetReserved(false);
	}
}
