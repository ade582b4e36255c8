using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One line of the championship history's summary (ChampionshipSubScreenHistory): its title and
/// its count, as data["Title"] and data["Count"] give them.
/// </summary>
public class ListPartChampionshipSummary : UICommonWidget
{
	[SerializeField] private UILabel m_titleLabel;
	[SerializeField] private UILabel m_countLabel;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		m_titleLabel.text = UIUtil.GetData<string>(data, "Title", string.Empty);
		m_countLabel.text = UIUtil.GetData<string>(data, "Count", string.Empty);
	}
}
