using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One day of the championship calendar (ModalChampionshipCalendar): the day's league (its name,
/// date and attribute), whether the player logged in (a stamp), and, on today's day, an entry
/// button (data["Entry"]). A part of VIEW_TYPE.NONE is the calendar's heading cell. The stamp of the
/// day the player won is pressed with an animation (ShowStampAnim).
/// </summary>
public class ListPartChampionshipCalendar : UICommonWidget
{
	public enum VIEW_TYPE
	{
		NONE,
		SCHEDULE,
	}

	[SerializeField] private GameObject m_dayObj;
	[SerializeField] private UILabel m_dateLabel;
	[SerializeField] private UILabel m_leagueLabel;
	[SerializeField] private UISprite m_attributeSprite;
	[SerializeField] private GameObject m_stampObj;
	[SerializeField] private GameObject m_entryButton;
	[SerializeField] private Animation m_stampAnimation;

	private VIEW_TYPE m_viewType;
	private Action m_entry;
	private ChampionshipScheduleRecord m_record;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		m_viewType = UIUtil.GetData<VIEW_TYPE>(data, "viewType", VIEW_TYPE.NONE);
		m_entry = UIUtil.GetData<Action>(data, "Entry", null);
		if (m_viewType == VIEW_TYPE.NONE)
		{
			UIUtil.SetActive(m_dayObj, false);
			return;
		}
		this.SetUpSchedule(UIUtil.GetData<ChampionshipScheduleRecord>(data, "record", null));
		// The day to be stamped shows its stamp only once the animation presses it.
		if (UIUtil.GetData<bool>(data, "isStamp", false))
		{
			UIUtil.SetActive(m_stampObj, false);
		}
	}

	/// <summary>
	/// Shows the day's league (null: hides the day).
	/// </summary>
	public void SetUpSchedule(ChampionshipScheduleRecord record)
	{
		m_record = record;
		base.gameObject.SetActive(record != null);
		if (record == null)
		{
			return;
		}
		UIUtil.SetActive(m_dayObj, true);
		if (m_dateLabel != null)
		{
			m_dateLabel.text = (record.Date % 100).ToString();
		}
		if (m_leagueLabel != null)
		{
			m_leagueLabel.text = record.LeagueName;
		}
		if (m_attributeSprite != null)
		{
			MonsterManager.SetAttributeSprite(record.Attribute, m_attributeSprite);
		}
		UIUtil.SetActive(m_stampObj, record.IsLogin);
		UIUtil.SetActive(m_entryButton, m_entry != null && record.Date == int.Parse(DateTime.Now.ToString("yyyyMMdd")));
	}

	/// <summary>
	/// Presses the day's stamp, then calls callback.
	/// </summary>
	public void ShowStampAnim(Action callback)
	{
		base.StartCoroutine(this.StampAnim(callback));
	}

	private System.Collections.IEnumerator StampAnim(Action callback)
	{
		UIUtil.SetActive(m_stampObj, true);
		if (m_stampAnimation != null && m_stampAnimation.Play())
		{
			while (m_stampAnimation.isPlaying)
			{
				yield return null;
			}
		}
		if (callback != null)
		{
			callback();
		}
	}

	public void OnTapEntry()
	{
		if (m_entry != null)
		{
			m_entry();
		}
	}
}
