using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The championship's row of the event list: its round and time left; tapping it goes to the
/// battle arena on the map.
/// </summary>
public class ListPartChampionshipEvent : ListPartEventBase
{
	[SerializeField]
	private UILabel m_titleLabel;
	[SerializeField]
	private UILabel m_timeLabel;

	/// <summary>
	/// The event list the row stands in.
	/// </summary>
	public PopupEventList Parent;

	private WorldChampionshipEventInfo m_info;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		EventType = EVENT_TYPE_FOR_EVENTLIST.BATTLE_ARENA;
		m_info = UIUtil.GetData<WorldChampionshipEventInfo>(data, "WorldChampionshipEventInfo", null);
		if (m_info != null)
		{
			UIUtil.SetText(m_titleLabel, m_info.SubName);
			UIUtil.SetText(m_timeLabel, m_info.DisplayTimeString(false));
		}
	}

	public void OnClick_GoToArena()
	{
		if (Parent != null && Parent.IsLock)
		{
			return;
		}
		if (!WorldMapDataManager.Instance.IsWorldMapLoaded())
		{
			return;
		}
		MapObject arena = WorldMapDataManager.Instance.GetPVPMapObject();
		if (arena == null)
		{
			return;
		}
		WorldMap map = WorldMapDataManager.Instance.WorldMapObj.GetComponent<WorldMap>();
		map.MoveCameraToObject(arena, map.PvPZoomToPercent(), () => arena.ForceTouch());
		if (Parent != null)
		{
			Parent.Hide();
		}
	}
}
