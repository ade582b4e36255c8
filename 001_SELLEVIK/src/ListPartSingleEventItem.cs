using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A bannered row of the event list (a solo tower, a descent, the mirages, a tower schedule): its
/// banner, title and time left; tapping it goes to the event's spot on the map, its information
/// button opens the event's news, and a scheduled event can be reserved.
/// </summary>
public class ListPartSingleEventItem : ListPartEventBase
{
	[SerializeField]
	private UILabel m_titleLabel;
	[SerializeField]
	private UILabel m_timeLabel;
	[SerializeField]
	private UITexture m_banner;
	[SerializeField]
	private GameObject m_reserveButton;
	[SerializeField]
	private GameObject m_reservedButton;

	/// <summary>
	/// The event list the row stands in.
	/// </summary>
	public PopupEventList Parent;

	private WorldEventInfo m_info;
	private int m_positionId;
	private int m_informationId;
	private Action m_setTabScheduleAction;

	/// <summary>
	/// Rebuilds the schedule tab after a reservation.
	/// </summary>
	public Action SetTabSucheduleAction
	{
		set { m_setTabScheduleAction = value; }
	}

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		EventType = EVENT_TYPE_FOR_EVENTLIST.SOLO_EVENT;
		m_info = UIUtil.GetData<WorldEventInfo>(data, "EventInfo", null);
		m_positionId = UIUtil.GetData<int>(data, "PositionId", 0);
		m_informationId = UIUtil.GetData<int>(data, "InformationId", 0);
		UIUtil.SetText(m_titleLabel, UIUtil.GetData<string>(data, "Title", string.Empty));
		UIUtil.SetText(m_timeLabel, UIUtil.GetData<string>(data, "TimeLeft", string.Empty));

		string path = UIUtil.GetData<string>(data, "ImageFilePath", null);
		string url = UIUtil.GetData<string>(data, "ImageDownloadUrl", null);
		string saveId = UIUtil.GetData<string>(data, "ImageSaveId", null);
		if (!string.IsNullOrEmpty(path) && m_banner != null)
		{
			if (AssetManager.IsImageExists(path) || string.IsNullOrEmpty(url))
			{
				m_banner.mainTexture = AssetManager.LoadTexture(path, 1, 1, TextureFormat.RGBA4444, false, false);
			}
			else
			{
				DownloadManager.Instance.StartDownloadRawImage(path, url, saveId, () =>
				{
					if (m_banner != null)
					{
						m_banner.mainTexture = AssetManager.LoadTexture(path, 1, 1, TextureFormat.RGBA4444, false, false);
					}
				});
			}
		}
		// Only a scheduled event (one whose reminder is still ahead) offers the reservation.
		bool scheduled = m_info != null && m_info.PushId > 0 && masterDataManager.Instance.worldQuestData.GetSchedulePushSecond(m_info.PushBaseSecond) > 0;
		SetReserved(scheduled, scheduled && (m_info.PushRecivedFlg || APIAgent.Instance.IsSetByPushId(m_info.PushId)));
	}

	private void SetReserved(bool scheduled, bool reserved)
	{
		bool usePush = scheduled && masterDataManager.Instance.eventSchedulePushFlg;
		UIUtil.SetActive(m_reserveButton, usePush && !reserved);
		UIUtil.SetActive(m_reservedButton, usePush && reserved);
	}

	public void OnClick_GoToEvent()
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
		MapObject spot = map.GetAdventMapObject(m_positionId);
		if (spot == null)
		{
			return;
		}
		map.MoveCameraToObject(spot, map.DefaultZoomToPercent(), () => spot.ForceTouch());
		if (Parent != null)
		{
			Parent.Hide();
		}
	}

	public void OnClick_Information()
	{
		if (m_informationId > 0)
		{
			UIUtil.OpenInformationWindow(m_informationId, new Dictionary<string, object>());
		}
	}

	public void TapPushReserveButton()
	{
		if (m_info == null || (Parent != null && Parent.IsLock))
		{
			return;
		}
		APIAgent.Instance.LocalPushForEventSchedule(m_info.PushId, masterDataManager.Instance.worldQuestData.GetSchedulePushSecond(m_info.PushBaseSecond), m_info.PushMessage);
		SetReserved(true, true);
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
		SetReserved(true, false);
	}
}
