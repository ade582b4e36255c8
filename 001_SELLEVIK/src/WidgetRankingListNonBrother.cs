/*
 * Puts the guild manager's recommend header banner on the serialized texture; WidgetRankingList
 * loads this widget in place of a short guild ranking.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WidgetRankingListNonBrother : UICommonWidget
{
	[SerializeField]
	private UITexture m_texture;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		m_texture.mainTexture = GuildManager.LoadHeaderBanner(GuildManager.HeaderBannerId.RECOMMEND);
	}
}
