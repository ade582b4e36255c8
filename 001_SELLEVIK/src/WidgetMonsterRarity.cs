using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A monster's rarity as stars: the rarity it has ("min") lit out of the rarity its line reaches
/// ("max").
/// </summary>
public class WidgetMonsterRarity : UIBase
{
	[SerializeField]
	private RarityStars m_stars;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		ShowRarity(data);
	}

	protected override void OnUpdateData(Dictionary<string, object> data = null, Action<Dictionary<string, object>> callback = null)
	{
		base.OnUpdateData(data, callback);
		ShowRarity(data);
	}

	private void ShowRarity(Dictionary<string, object> data)
	{
		if (data == null)
		{
			return;
		}
		int min = UIUtil.GetData<int>(data, "min", 1);
		int max = UIUtil.GetData<int>(data, "max", min);
		m_stars.ShowStarsNumMax(min, max);
	}
}
