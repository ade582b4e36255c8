/*
 * One button in the guild menu. The menu id from the widget data chooses the localized label, the
 * button sprite and, for id 1, a badge with the pending join-request count. A tap hands the id
 * back through the supplied int callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ListPartGuildMenu : UICommonWidget
{
	private const string Warning_SpriteName = "Button_Square_Alt2";
	private const string Normal_SpriteName = "Button_Square_Normal";

	[SerializeField] private UILabel			m_nameLabel;

	[SerializeField] private GameObject			m_badgeTop;
	[SerializeField] private UILabel			m_badgeCntLabel;

	[SerializeField] private UISprite			m_sprMenuBtn;
	[SerializeField] private UIButton			m_btnMenuBtn;

	private int m_guildMenuId;
	private Action<int> m_callbackInt;
	


	// Initialize
	public override void Initialize( Dictionary<string, System.Object> data, Action<Dictionary<string, System.Object>> cb )
	{
		base.Initialize(data, cb);
		InterpretParam();

		SetUpData();
	}
	
	// Update
	protected override void OnUpdateData( Dictionary<string, System.Object> data = null, Action<Dictionary<string, System.Object>> cb = null )
	{
		base.OnUpdateData(data, cb);

		InterpretParam();

		SetUpData();
	}
	
	private void InterpretParam()
	{
		m_guildMenuId = UIUtil.GetData( m_data, "guildMenuId", 0 );
		m_callbackInt = UIUtil.GetData<Action<int>>( m_data, "callbackInt", null );
	}
	
	private void SetUpData()
	{
		// "{0:00}" pads the id to two digits, so id 5 reads the key GUILD_MENU_05.
		m_nameLabel.text = UIManager.LocalizeKey( string.Format("GUILD_MENU_{0:00}", m_guildMenuId) );

		UpdateBadge();

		if ( 6 == m_guildMenuId
		  || 5 == m_guildMenuId ) {
			// Ids 5 and 6 use the alternate sprite. It is set on both the sprite and the button's
			// normal sprite, so the button does not switch back to the old sprite when its state
			// changes.
			m_sprMenuBtn.spriteName = Warning_SpriteName;
			m_btnMenuBtn.normalSprite = Warning_SpriteName;
		} else {
			m_sprMenuBtn.spriteName = Normal_SpriteName;
			m_btnMenuBtn.normalSprite = Normal_SpriteName;
		}
	}

	/// <summary>
	/// Can be called alone to refresh the badge. It hides the badge first, then shows it only for
	/// menu id 1 when the join-request count is above zero.
	/// </summary>
	public void UpdateBadge()
	{
		m_badgeTop.SetActive( false );
		
		if ( 1 == m_guildMenuId ) {
			var joinReqCnt = Singleton<GuildManager>.Instance.OtherJoinReqCntForMyGuild;
			if ( 0 < joinReqCnt ) {
                m_badgeTop.SetActive(true);
				m_badgeCntLabel.text = joinReqCnt.ToString();
			}
		}
	}

	/// <summary>
	/// With no callback supplied, the tap does nothing.
	/// </summary>
	public void OnTapList() {
		if ( null != m_callbackInt ) {
			m_callbackInt( m_guildMenuId );
		}
	}
}
