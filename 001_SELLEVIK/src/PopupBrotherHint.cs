using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The hint about brothers (guild mates): what they are and how to find them, opened from several
/// places; it tells where it was opened from as it closes.
/// </summary>
public class PopupBrotherHint : UIWindow
{
	/// <summary>
	/// Where the hint was opened from ("route").
	/// </summary>
	public enum BeforeRoute
	{
		Other,
		Guild,
		Brother,
		MissionChallenge,
		GameOver,
	}

	[SerializeField]
	private UILabel m_messageLabel;

	private BeforeRoute m_route;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		m_route = UIUtil.GetData<BeforeRoute>(data, "route", BeforeRoute.Other);
		UIUtil.SetText(m_messageLabel, UIUtil.ReplaceLine(UIManager.LocalizeKey("BROTHER_HINT_" + m_route.ToString().ToUpper())));
	}

	public override void Hide()
	{
		AddToReturnData("route", m_route);
		base.Hide();
	}
}
