using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The hint about brothers (guild mates): what they are and how to find them, opened from several
/// places (as PopupGuildHint too: the guild top of a player with no guild); it tells where it was
/// opened from as it closes. A player with no guild may make one from it.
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

	[SerializeField]
	private GameObject m_guildCreateButton;

	private BeforeRoute m_route;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		m_route = UIUtil.GetData<BeforeRoute>(data, "route", BeforeRoute.Other);
		UIUtil.SetText(m_messageLabel, UIUtil.ReplaceLine(UIManager.LocalizeKey("BROTHER_HINT_" + m_route.ToString().ToUpper())));
		UIUtil.SetActive(m_guildCreateButton, !Singleton<GuildManager>.Instance.IsInGuild());
	}

	/// <summary>
	/// Makes a guild with the guild edit wizard (as the multiplayer result does); once made, the
	/// hint gives way to the guild top.
	/// </summary>
	public void OnTapGuildCreate()
	{
		Dictionary<string, object> args = new Dictionary<string, object>();
		args.Add("ParamList", WidgetGuildEditStep.GetSlideHelpParam(WidgetGuildEditStep.SLIDE_TYPE.GUILD_MAKE));
		UIManager.ShowModal("PopupSlideGuildEdit", args, x =>
		{
			if (Singleton<GuildManager>.Instance.IsInGuild())
			{
				Hide();
				Singleton<GuildManager>.Instance.ShowCurrentGuildTop();
			}
		});
	}

	public override void Hide()
	{
		AddToReturnData("route", m_route);
		base.Hide();
	}
}
