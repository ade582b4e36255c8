using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A world event's row of the event list: the boss, the stage, the stamina and the time left, what
/// it drops, and either the button that goes to the event on the map or (for a scheduled event)
/// the button that reserves a reminder of its start. A mirage is shown the same way.
/// </summary>
public class ListPartEvent : ListPartEventBase
{
	[SerializeField]
	private UILabel m_titleLabel;
	[SerializeField]
	private UILabel m_timeLabel;
	[SerializeField]
	private UILabel m_staminaLabel;
	[SerializeField]
	private UITexture m_monsterTexture;
	[SerializeField]
	private GameObject m_challengeButton;
	[SerializeField]
	private GameObject m_reserveButton;
	[SerializeField]
	private GameObject m_reservedButton;
	/// <summary>
	/// The marks of what the event drops: a new monster, materials, treasures.
	/// </summary>
	[SerializeField]
	private GameObject[] m_dropStatusIcons;

	/// <summary>
	/// The event list the row stands in.
	/// </summary>
	public PopupEventList Parent;

	private WorldEventInfo m_eventInfo;
	private WorldSingleEventInfo m_singleEventInfo;
	private bool m_isSchedule;
	private int m_pushStageId;
	private Action m_setTabScheduleAction;

	/// <summary>
	/// Rebuilds the schedule tab after a reservation.
	/// </summary>
	public Action SetTabSucheduleAction
	{
		set { m_setTabScheduleAction = value; }
	}

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb = null)
	{
		base.Initialize(data, cb);
		EventType = EVENT_TYPE_FOR_EVENTLIST.NORMAL_EVENT;
		m_eventInfo = UIUtil.GetData<WorldEventInfo>(data, "WorldEventInfo", null);
		m_singleEventInfo = UIUtil.GetData<WorldSingleEventInfo>(data, "WorldSingleEventInfo", null);
		m_pushStageId = UIUtil.GetData<int>(data, "PushSchedule", 0);
		m_isSchedule = data.ContainsKey("WorldEventScheduleInfo") || data.ContainsKey("PushSchedule")
			|| (m_singleEventInfo != null && !m_singleEventInfo.IsValid);
		if (data.ContainsKey("WorldEventScheduleInfo"))
		{
			m_eventInfo = UIUtil.GetData<WorldEventInfo>(data, "WorldEventScheduleInfo", null);
		}

		if (m_eventInfo != null)
		{
			m_priorityPoint = m_eventInfo.SpecialPriority;
			MonsterManager.SetMonsterIconTexture(m_eventInfo.MonsterId1, m_monsterTexture);
			UIUtil.SetText(m_titleLabel, m_eventInfo.MonsterName);
			UIUtil.SetText(m_staminaLabel, m_eventInfo.NeedStamina.ToString());
			int rest = QuestManager.GetOrdealRestSec(m_eventInfo);
			UIUtil.SetText(m_timeLabel, WorldEventInfo.IsInfinityPeriod(rest) ? UIManager.LocalizeKey("INFINITY_SYMBOL", "∞") : UIUtil.GetTimeString(rest, true));
		}
		else if (m_singleEventInfo != null)
		{
			UIUtil.SetText(m_titleLabel, UIManager.LocalizeKey("MIRAGE_TITLE_" + m_singleEventInfo.Attribute));
			UIUtil.SetText(m_timeLabel, string.Empty);
		}
		else if (m_pushStageId > 0)
		{
			UIUtil.SetText(m_titleLabel, QuestManager.Instance.GetNormalQuestTitle(m_pushStageId));
		}

		int dropStatus = data.ContainsKey("PreloadedDropStatus") ? UIUtil.GetData<int>(data, "PreloadedDropStatus", 0)
			: m_eventInfo != null && !m_isSchedule ? m_eventInfo.getEventDropStatus(true, true, true) : 0;
		for (int i = 0; m_dropStatusIcons != null && i < m_dropStatusIcons.Length; i++)
		{
			UIUtil.SetActive(m_dropStatusIcons[i], (dropStatus & (1 << i)) > 0);
		}

		UIUtil.SetActive(m_challengeButton, !m_isSchedule);
		SetReserved(IsReserved());
	}

	private int PushId
	{
		get { return m_eventInfo != null ? m_eventInfo.PushId : 0; }
	}

	private int PushBaseSecond
	{
		get { return m_eventInfo != null ? m_eventInfo.PushBaseSecond : m_singleEventInfo != null ? m_singleEventInfo.PushBaseSecond : 0; }
	}

	private bool IsReserved()
	{
		return PushId > 0 && ((m_eventInfo != null && m_eventInfo.PushRecivedFlg) || APIAgent.Instance.IsSetByPushId(PushId));
	}

	private void SetReserved(bool reserved)
	{
		bool usePush = m_isSchedule && PushId > 0 && masterDataManager.Instance.eventSchedulePushFlg;
		UIUtil.SetActive(m_reserveButton, usePush && !reserved);
		UIUtil.SetActive(m_reservedButton, usePush && reserved);
	}

	/// <summary>
	/// Goes to the event's spot on the map and opens it.
	/// </summary>
	public void OnClick_Challenge()
	{
		if (Parent != null && Parent.IsLock)
		{
			return;
		}
		if (!WorldMapDataManager.Instance.IsWorldMapLoaded())
		{
			return;
		}
		WorldMap map = WorldMapDataManager.Instance.WorldMapObj.GetComponent<WorldMap>();
		int position = m_eventInfo != null ? m_eventInfo.WorldPositionId : m_singleEventInfo != null ? m_singleEventInfo.WorldPositionId : 0;
		MapObject spot = map.GetAdventMapObject(position);
		if (spot == null && m_eventInfo != null)
		{
			// An event with no spot of its own opens its quest window directly.
			QuestManager.Instance.OpenWorldEvent(m_eventInfo.WorldStageId, true, false);
		}
		else if (spot != null)
		{
			map.MoveCameraToObject(spot, map.DefaultZoomToPercent(), () => spot.ForceTouch());
		}
		if (Parent != null)
		{
			Parent.Hide();
		}
	}

	public void TapPushReserveButton()
	{
		if (Parent != null && Parent.IsLock)
		{
			return;
		}
		int pushSecond = masterDataManager.Instance.worldQuestData.GetSchedulePushSecond(PushBaseSecond);
		if (PushId <= 0 || pushSecond <= 0)
		{
			return;
		}
		APIAgent.Instance.LocalPushForEventSchedule(PushId, pushSecond, m_eventInfo != null ? m_eventInfo.PushMessage : string.Empty);
		SetReserved(true);
		if (m_setTabScheduleAction != null)
		{
			m_setTabScheduleAction();
		}
	}

	public void TapPushCancelButton()
	{
		if (PushId <= 0 || (Parent != null && Parent.IsLock))
		{
			return;
		}
		APIAgent.Instance.CancelLocalPushForEventSchedule(PushId);
		SetReserved(false);
	}
}
