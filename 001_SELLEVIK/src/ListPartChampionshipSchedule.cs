using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One day of the championship schedule (ModalChampionshipSchedule): it registers how it is
/// filled (data["RegisterUpdate"]) and shows the day's league (name, date, attribute or monster)
/// when it is handed one; today's day has an entry button (data["Entry"]).
/// </summary>
public class ListPartChampionshipSchedule : UICommonWidget
{
	public enum VIEW_TYPE
	{
		NONE,
		SCHEDULE,
	}

	[SerializeField] private GameObject m_scheduleObj;
	[SerializeField] private UILabel m_dateLabel;
	[SerializeField] private UILabel m_nameLabel;
	[SerializeField] private UILabel m_leagueLabel;
	[SerializeField] private UISprite m_attributeSprite;
	[SerializeField] private UITexture m_monsterIcon;
	[SerializeField] private GameObject m_entryButton;

	private Action m_entry;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		m_entry = UIUtil.GetData<Action>(data, "Entry", null);
		Action<Action<ChampionshipScheduleRecord>> register = UIUtil.GetData<Action<Action<ChampionshipScheduleRecord>>>(data, "RegisterUpdate", null);
		if (register != null)
		{
			register(this.SetSchedule);
		}
		this.SetSchedule(null);
	}

	/// <summary>
	/// Shows the day's league (null: an empty day).
	/// </summary>
	public void SetSchedule(ChampionshipScheduleRecord record)
	{
		UIUtil.SetActive(m_scheduleObj, record != null);
		UIUtil.SetActive(m_entryButton, false);
		if (record == null)
		{
			return;
		}
		if (m_dateLabel != null)
		{
			m_dateLabel.text = string.Format("{0}/{1}", (record.Date / 100) % 100, record.Date % 100);
		}
		if (m_nameLabel != null)
		{
			m_nameLabel.text = record.Name;
		}
		if (m_leagueLabel != null)
		{
			m_leagueLabel.text = record.LeagueName;
		}
		bool byMonster = record.RoundType == PvPInfomation.RoundType.QUALIFYING && record.MonsterId > 0;
		UIUtil.SetActive(m_monsterIcon, byMonster);
		UIUtil.SetActive(m_attributeSprite, !byMonster && record.RoundType == PvPInfomation.RoundType.SEMIFINALS);
		if (byMonster)
		{
			MonsterManager.SetMonsterIconTexture(record.MonsterId, m_monsterIcon);
		}
		else if (m_attributeSprite != null && record.RoundType == PvPInfomation.RoundType.SEMIFINALS)
		{
			MonsterManager.SetAttributeSprite(record.Attribute, m_attributeSprite);
		}
		UIUtil.SetActive(m_entryButton, m_entry != null && record.Date == int.Parse(DateTime.Now.ToString("yyyyMMdd")));
	}

	public void OnTapEntry()
	{
		if (m_entry != null)
		{
			m_entry();
		}
	}
}
