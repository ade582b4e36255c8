/*
 * Shows a quest campaign's title and bonus text from the string values in the widget data. Both
 * the first setup and later data updates refill the labels.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Listpart_QuestCampaignDetail
/// </summary>
public class ListpartQuestCampaignDetail : UICommonWidget
{
	[SerializeField]
	private UILabel m_title;
	[SerializeField]
	private UILabel m_bonus;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		// The base call is expected to store the data in m_data, and the labels are filled only
		// when it is set.
		if (m_data != null)
		{
			SetupUI();
		}
	}
	protected override void OnUpdateData(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.OnUpdateData(data, cb);

		if (m_data != null)
		{
			SetupUI();
		}
	}

	private void SetupUI()
	{
		// If a key is missing, its label keeps its previous text. Present values are cast to
		// string, so they must be strings.
		if (m_data != null && m_data.ContainsKey("Title"))
		{
			m_title.text = (string)m_data["Title"];
		}
		if (m_data != null && m_data.ContainsKey("Bonus"))
		{
			m_bonus.text = (string)m_data["Bonus"];
		}
	}

}
