/*
 * One row of a guild member list. It reads a member record, a view mode, an operate flag and a
 * reload callback from the widget data, then shows the button set for that mode and fills the
 * monster icon, title, frame, rank, trophy and login fields. Initialize and OnUpdateData both run
 * InterpretParam before SetUpData, so every refresh reads the mode from the data again. In the
 * call-selection modes, a row tap adds or removes the member's id in GuildManager's request list
 * and switches between CAN_CALL and WILL_CALL without a full redraw. The button handlers open
 * confirmation popups, and a reported reload is passed to the owner as a CB_TYPE cast to int.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ListPartGuildMember : UICommonWidget
{
	/// <summary>
	/// Display mode set by the list owner. It picks the button set SetUpData shows and the action
	/// each tap handler takes. NONE is never kept, because InterpretParam turns it into CONFIRM.
	/// </summary>
	public enum VIEW_TYPE
	{
		NONE,
		MEMBERS,					// ギルドメンバー.．
		OTHER_MEMBERS,				// 他ギルドメンバー
		JOIN_REQ,					// 参加希望.．
		INVITING,					// 招待中…
		WILL_INVITE,				// 招待できる
		EXPEL,						// 追放勧告
		CAN_CALL,					// 召集できる
		WILL_CALL,					// 召集する決定
		CALL_CONFIRM,				// 召集確定
		CHANGE_ROLE_LEADER,			// 変更できる
		CHANGE_ROLE_SUBLEADER,		// 変更できる
		CONFIRM,					// 確認のみ
	}

	/// <summary>
	/// Sent as an int to the reload callback. The two role-change confirmations send HIDE (1), and
	/// every other reload sends NONE (0).
	/// </summary>
	public enum CB_TYPE
	{
		NONE,
		HIDE,
	}

	// Monster
	[Header("MonsterRoot")]
	[SerializeField]
	private GameObject m_rootWidgetMonsterIconLight;

	// SetImage
	[Header("SetImage")]
	[SerializeField] private UISprite m_NewIcon;
	[SerializeField] private UISprite m_NewMemberIcon;
	[SerializeField] private UISprite			m_ArenaIcon;
	[SerializeField] private UISprite			m_userNameFrame;
	[SerializeField] private UISprite			m_titleSprite;
	[SerializeField] private UITexture			m_titleSubTexture;
	[SerializeField] private UITexture			m_trophyTexture;

	// SetValue
	[Header("SetValue")]
	[SerializeField] private UILabel			m_NameValue;
	[SerializeField] private UILabel			m_RankValue;
	[SerializeField] private UILabel			m_LoginValue;
	[SerializeField] private UILabel			m_trophyValue;
	[SerializeField] private UILabel			m_titleLabel;

	// OtherDisp
	[Header("OtherDisp")]
	[SerializeField] private GameObject[] m_login;
	[SerializeField] private GameObject m_roleLeader;
	[SerializeField] private GameObject m_roleSubLeader;

	// Buttons
	[Header("Buttons")]
	[SerializeField] private GameObject m_btnDefault;
	[SerializeField] private GameObject m_btnReply;
	[SerializeField] private GameObject m_btnPositive;
	[SerializeField] private GameObject m_btnNegative;
	[SerializeField] private GameObject m_btnCheckOff;
	[SerializeField] private GameObject m_btnCheckOn;
	/// <summary>
	/// Turned off in CALL_CONFIRM so taps on the row no longer reach it.
	/// </summary>
	[SerializeField] private Collider m_listTapCollider;

	/// <summary>
	/// These labels are rewritten only in EXPEL and the two role-change modes. Other modes keep
	/// whatever text the label already holds.
	/// </summary>
	[SerializeField] private UILabel m_labelBtnPositive;
	[SerializeField] private UILabel m_labelBtnNegative;

	/// <summary>
	/// Loaded on the first SetUpData that has a member, then reused on later refreshes.
	/// </summary>
	private MonsterIconLight m_monsterIconLight;

	private GuildMemberData m_guildMember;
	/// <summary>
	/// Can change after it is read: SetUpData moves CAN_CALL to WILL_CALL for a member who is
	/// already requested, and OnTapList switches between those two modes.
	/// </summary>
	private ListPartGuildMember.VIEW_TYPE m_viewType;
	private bool m_canOperate;
	private Action<int> m_reloadCallBack;
	/// <summary>
	/// Starts true so the offline indicator stays hidden until member data arrives. SetUpData then
	/// sets it from the member's login time string.
	/// </summary>
	private bool m_isEmptyLoginTime = true;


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
		m_guildMember = UIUtil.GetData<GuildMemberData>( m_data, "GuildMember", null );
		m_viewType = UIUtil.GetData( m_data, "viewType", ListPartGuildMember.VIEW_TYPE.NONE );
		m_canOperate = UIUtil.GetData( m_data, "canOperate", false );
		m_reloadCallBack = UIUtil.GetData<Action<int>>( m_data, "reloadCallBack", null );

		// A missing mode is logged as an error and treated as CONFIRM, which shows only the
		// default button.
		if ( m_viewType == ListPartGuildMember.VIEW_TYPE.NONE ) {
			Debug.LogError("need viewType");
			m_viewType = ListPartGuildMember.VIEW_TYPE.CONFIRM;
		}
	}

	//アイテムーーーーーーーーーーー-
	private void SetUpData() {
		// ボタンは全て通常表示に戻す
		m_btnDefault.SetActive(false);
		m_btnReply.SetActive(false);
		m_btnPositive.SetActive(false);
		m_btnNegative.SetActive(false);
		m_btnCheckOff.SetActive(false);
		m_btnCheckOn.SetActive(false);
		// Every button is hidden first so a reused row never keeps buttons from its previous mode.
		// With no member, the row stops here and its labels and icons are left as they were.
		if ( null == m_guildMember ) {
			return;
		}

		switch ( m_viewType ) {
		 case ListPartGuildMember.VIEW_TYPE.MEMBERS:
		 case ListPartGuildMember.VIEW_TYPE.OTHER_MEMBERS:
		 case ListPartGuildMember.VIEW_TYPE.CONFIRM:
			m_btnDefault.SetActive(true);
			break;
		 case ListPartGuildMember.VIEW_TYPE.JOIN_REQ:
			m_btnReply.SetActive(true);
			// Without operate rights the reply button stays visible but is passed as disabled.
			// JOIN_REQ, INVITING and WILL_INVITE all use this pattern.
			UIUtil.SetDisableButtonWithLabel( m_btnReply, (!m_canOperate), false, 0.6f, false);
			break;
		 case ListPartGuildMember.VIEW_TYPE.INVITING:
			m_btnNegative.SetActive(true);
			UIUtil.SetDisableButtonWithLabel( m_btnNegative, (!m_canOperate), false, 0.6f, false);
			break;
		 case ListPartGuildMember.VIEW_TYPE.WILL_INVITE:
			m_btnPositive.SetActive(true);
			UIUtil.SetDisableButtonWithLabel( m_btnPositive, (!m_canOperate), false, 0.6f, false);
			break;
		 case ListPartGuildMember.VIEW_TYPE.EXPEL:
			m_btnNegative.SetActive(true);
			m_labelBtnNegative.text = UIManager.LocalizeKey("GUILD_RECRUIT_REMOVE");
			break;
		 case ListPartGuildMember.VIEW_TYPE.CAN_CALL:
			// A member already in GuildManager's request list is shown as selected. The mode
			// becomes WILL_CALL and SetUpData runs again from the top, and the return keeps the
			// rest of this pass from running a second time.
			if (Singleton<GuildManager>.Instance.IsContainsReqUserIdList(m_guildMember.UserId)) {
				m_viewType = ListPartGuildMember.VIEW_TYPE.WILL_CALL;
				SetUpData();
				return;
			}
			// Only the unchecked box shows. OnTapList adds the checked overlay when the member is
			// selected.
			m_btnCheckOff.SetActive(true);
			m_btnCheckOn.SetActive(false);
			break;
		 case ListPartGuildMember.VIEW_TYPE.WILL_CALL:
			m_btnCheckOff.SetActive(true);
			m_btnCheckOn.SetActive(true);
			break;
		 case ListPartGuildMember.VIEW_TYPE.CALL_CONFIRM:
			m_btnCheckOff.SetActive(true);
			m_btnCheckOn.SetActive(true);
			m_listTapCollider.enabled = false;
			break;
		case ListPartGuildMember.VIEW_TYPE.CHANGE_ROLE_LEADER:
			m_btnPositive.SetActive(true);
			m_labelBtnPositive.text = UIManager.LocalizeKey("GUILD_CHANGE_ROLE");
			// The change button is disabled for a member who is already LEADER. In the sub-leader
			// mode below, it is also disabled for a SUBLEADER.
			UIUtil.SetDisableButtonWithLabel( m_btnPositive, (GuildMemberData.ROLE.LEADER == m_guildMember.Role), false, 0.6f, false);
			break;
		case ListPartGuildMember.VIEW_TYPE.CHANGE_ROLE_SUBLEADER:
			m_btnPositive.SetActive(true);
			m_labelBtnPositive.text = UIManager.LocalizeKey("GUILD_CHANGE_ROLE");
			UIUtil.SetDisableButtonWithLabel( m_btnPositive, (GuildMemberData.ROLE.LEADER == m_guildMember.Role) || (GuildMemberData.ROLE.SUBLEADER == m_guildMember.Role), false, 0.6f, false);
			break;
		}

		// MonsterIcon
		if (null != m_guildMember)
		{
			// The icon widget is created under the serialized root only once and reused by later
			// refreshes.
			if (null == m_monsterIconLight)
			{
				m_monsterIconLight = (MonsterIconLight)UIManager.LoadCommonWidget("WidgetMonsterIconLight", null, m_rootWidgetMonsterIconLight.transform);
			}

			if (null != m_monsterIconLight)
			{
				// The icon changes only when master data has the lead monster. The awakened border
				// is applied only for an awake lead monster.
				var monster = masterDataManager.Instance.getMonsterMasterData(m_guildMember.LeadMonsterId);
				if (monster != null) {
					m_monsterIconLight.SetMonster(monster.MonsterId);

					if (m_guildMember.IsLeadMonsterAwake) {
						MonsterManager.SetMonsterBorderTexture(monster.Attribute, m_monsterIconLight.MonsterBorder, m_monsterIconLight.MonsterKakusei, m_guildMember.IsLeadMonsterExUnlock);
					}
				}
			}

			PvPUserClassInfo.SetupClassIcon(m_ArenaIcon, m_guildMember.ArenaClassId);

			UserTitle.SetupTitle(m_titleLabel, m_titleSprite, m_titleSubTexture, m_guildMember.TitleId, false);

			m_userNameFrame.spriteName = UserFrame.GetNameFrameSprite(m_guildMember.FrameId);

			AssetManager.SetItemTexture(16, m_trophyTexture);

			// MEMBERS uses the new-member icon, JOIN_REQ uses the new icon, and every other mode
			// hides both.
			switch (m_viewType)
			{
			case ListPartGuildMember.VIEW_TYPE.MEMBERS:
				m_NewMemberIcon.gameObject.SetActive(m_guildMember.isNew);
				m_NewIcon.gameObject.SetActive(false);
				break;
			case ListPartGuildMember.VIEW_TYPE.JOIN_REQ:
				m_NewIcon.gameObject.SetActive(m_guildMember.isNew);
				m_NewMemberIcon.gameObject.SetActive(false);
				break;
			default:
				m_NewIcon.gameObject.SetActive(false);
				m_NewMemberIcon.gameObject.SetActive(false);
				break;
			}

			m_roleLeader.SetActive(m_guildMember.Role == GuildMemberData.ROLE.LEADER);
			m_roleSubLeader.SetActive(m_guildMember.Role == GuildMemberData.ROLE.SUBLEADER);
			m_NameValue.text = m_guildMember.Nickname;
			// "n0" gives whole numbers with the current culture's group separator, so a level of
			// 1234 shows as "1,234" under en-US.
			m_RankValue.text = m_guildMember.Level.ToString("n0");
			m_LoginValue.text = m_guildMember.LoginTime;
			// Stored for Update, which hides the offline indicator when there is no login time to
			// show.
			m_isEmptyLoginTime = string.IsNullOrEmpty(m_guildMember.LoginTime);
			m_trophyValue.text = m_guildMember.TrophyCnt.ToString("n0");
		}
	}

	// ユーザー名がタップされた
	public void OnTapList()
	{
		// A row without a member ignores taps.
		if (null == m_guildMember) {
			return;
		}
		// A tap has three outcomes. In CAN_CALL it selects the member for the call, in WILL_CALL
		// it deselects them, and in every other mode it opens the member's profile popup.
		if (m_viewType == ListPartGuildMember.VIEW_TYPE.CAN_CALL) {
			//召集したいとき　WILL_CALLにする
			var resurt = Singleton<GuildManager>.Instance.AddReqUserIdList(m_guildMember.UserId);
			// If GuildManager rejects the add, the row stays in CAN_CALL and no sound plays.
			if(resurt == false)	return;
			// Only the mode and the checked overlay change here, and SetUpData is not rerun. The
			// unchecked box stays visible under the overlay, which matches the WILL_CALL layout.
			m_viewType = ListPartGuildMember.VIEW_TYPE.WILL_CALL;
			m_btnCheckOn.SetActive(true);
			GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK, false, false, 3);

		} else if (m_viewType == ListPartGuildMember.VIEW_TYPE.WILL_CALL) {
			//召集しないとき　CAN_CALLにする
			Singleton<GuildManager>.Instance.RemoveReqUserIdList(m_guildMember.UserId);
			// The removal result is not checked, so the row always goes back to CAN_CALL.
			m_viewType = ListPartGuildMember.VIEW_TYPE.CAN_CALL;
			m_btnCheckOn.SetActive(false);
			GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_CANCEL, false, false, 3);
		} else {
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("userId", m_guildMember.UserId);
			param.Add("ignoreInvite", true);
			param.Add("ignoreJoin", true);
			param.Add("ignoreGProf", true);

			UIManager.ShowModal("PopupUserProfile", param);
		}
	}

	// ボタン返答が押された
	public void OnTapReply()
	{
		// Opens the join-request confirmation for this member. The list reloads with NONE only
		// when the popup's result has isListReload set to true.
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add( "GuildMember", m_guildMember );
		param.Add( "confType", PopupGuildMemberConfirm.CONFIRM_TYPE.JOIN_REQ );

		UIManager.ShowModal( "PopupGuildMemberConfirm", param, (Dictionary<string, object> result) => {
			// The unboxing cast throws if the value stored under isListReload is not a bool.
			if (result.ContainsKey("isListReload") && (bool)result["isListReload"] ) {
				cbListReload();
			}
		});
	}

	// ボタン陽性が押された
	public void OnTapPositive()
	{
		// WILL_INVITE opens the invite popup, and the two role-change modes open the confirmation
		// with the matching type. Any other mode does nothing.
		if ( m_viewType == ListPartGuildMember.VIEW_TYPE.WILL_INVITE ) {
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add( "GuildMember", m_guildMember );
			
			UIManager.ShowModal( "PopupGuildMemberInvite", param, (Dictionary<string, object> result) => {
				if (result.ContainsKey("isListReload") && (bool)result["isListReload"] ) {
					cbListReload();
				}
			});

		} else if ( m_viewType == ListPartGuildMember.VIEW_TYPE.CHANGE_ROLE_LEADER ) {
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add( "GuildMember", m_guildMember );
			param.Add( "confType", PopupGuildMemberConfirm.CONFIRM_TYPE.CHANGE_ROLE_LEADER );
			
			UIManager.ShowModal( "PopupGuildMemberConfirm", param, (Dictionary<string, object> result) => {
				if (result.ContainsKey("isListReload") && (bool)result["isListReload"] ) {
					// Role changes send HIDE instead of NONE to the reload callback.
					cbListReload( ListPartGuildMember.CB_TYPE.HIDE );
				}
			});

		} else if ( m_viewType == ListPartGuildMember.VIEW_TYPE.CHANGE_ROLE_SUBLEADER ) {
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add( "GuildMember", m_guildMember );
			param.Add( "confType", PopupGuildMemberConfirm.CONFIRM_TYPE.CHANGE_ROLE_SUBLEADER );
			
			UIManager.ShowModal( "PopupGuildMemberConfirm", param, (Dictionary<string, object> result) => {
				if (result.ContainsKey("isListReload") && (bool)result["isListReload"] ) {
					cbListReload( ListPartGuildMember.CB_TYPE.HIDE );
				}
			});
		}
	}

	// ボタン陰性が押された
	public void OnTapNegative()
	{
		// INVITING asks to cancel the invite and EXPEL asks to expel. Both reload with NONE when
		// confirmed.
		if ( m_viewType == ListPartGuildMember.VIEW_TYPE.INVITING ) {
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add( "GuildMember", m_guildMember );
			param.Add( "confType", PopupGuildMemberConfirm.CONFIRM_TYPE.INVITE_CANCEL );
			
			UIManager.ShowModal( "PopupGuildMemberConfirm", param, (Dictionary<string, object> result) => {
				if (result.ContainsKey("isListReload") && (bool)result["isListReload"] ) {
					cbListReload();
				}
			});

		} else if ( m_viewType == ListPartGuildMember.VIEW_TYPE.EXPEL ) {
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add( "GuildMember", m_guildMember );
			param.Add( "confType", PopupGuildMemberConfirm.CONFIRM_TYPE.EXPEL );
			
			UIManager.ShowModal( "PopupGuildMemberConfirm", param, (Dictionary<string, object> result) => {
				if (result.ContainsKey("isListReload") && (bool)result["isListReload"] ) {
					cbListReload();
				}
			});

		}

	}

	/// <summary>
	/// The default 0 is CB_TYPE.NONE. With no callback supplied, reload requests are dropped.
	/// </summary>
	private void cbListReload( ListPartGuildMember.CB_TYPE _cbtype = 0 )
	{
		if ( null != m_reloadCallBack ) {
			m_reloadCallBack( (int)_cbtype );
		}
	}

	/// <summary>
	/// Runs every frame. m_login[0] shows for an inactive member with a known login time, and
	/// m_login[1] shows for an active member, so the array needs at least two entries. For example,
	/// with Active false and an empty LoginTime, both stay hidden.
	/// </summary>
	public void Update()
	{
		if ( null == m_guildMember ) {
			return;
		}
		UIUtil.SetActive(m_login[0], !m_guildMember.Active && !m_isEmptyLoginTime);
		UIUtil.SetActive(m_login[1], m_guildMember.Active);
	}
}
