/*
 * Builds one icon in a scrolling list, either for an event stage (EVENT, EVENT_REBIRTH,
 * NOT_EVENT_REBIRTH) or for a monster category in the force-open view settings (MONSTER).
 * Initialize reads the type and ids from the data dictionary and resolves master and user data. It
 * then hands off to one Set…Icon method, which switches the status badges and tints. Press, click
 * and long press share a press time, a scroll position snapshot and a one-shot _canPressEvent
 * flag, and work with the parent popup's IsLock and icon-pressed flags so that one press leads to
 * at most one action.
 */
using UnityEngine;
using System.Collections.Generic;

public class WidgetMonsterIconForceOpen : UIWindow
{
	/// <summary>
	/// Only MONSTER icons use this status. DONE marks a rebirth monster whose rebirth is complete;
	/// it greys the icon, and a click then only releases the parent lock.
	/// </summary>
	private enum MonsterIconStatus
	{
		NORMAL,
		DONE,
	}

	/// <summary>
	/// FORCE_OPEN is chosen when the event id equals ForceStageInfo.FORCE_OPENED_EVENT_ID,
	/// NORMAL_OPEN for any other usable event, and CLOSE when there is no usable event.
	/// </summary>
	private enum EventIconStatus
	{
		CLOSE,
		NORMAL_OPEN,
		FORCE_OPEN,
	}

	/// <summary>
	/// Read from the "iconType" data key. NONE makes Initialize return right after the base setup
	/// and the depth offset, so every display object stays as the prefab has it.
	/// </summary>
	public enum IconType
	{
		NONE,
		EVENT,
		EVENT_REBIRTH,
		MONSTER,
		NOT_EVENT_REBIRTH,
	}

	/// <summary>
	/// Largest movement of the parent scroll panel, in the panel's position units, between press
	/// and long press for which the hold still counts as a long tap and not as a scroll.
	/// </summary>
	private const float LONG_TAP_DISTANCE = 10.0f;

	[SerializeField] private UITexture m_MonsterTexture;
	[SerializeField] private UISprite m_MonsterBorder;
	[SerializeField] private UISprite SP_Attribute;
	[SerializeField] private UISprite SP_SubAttribute;
	[SerializeField] private UITexture TX_Tribe;
	[SerializeField] private GameObject m_CloseObj;
	[SerializeField] private GameObject m_ForceOpenObj;
	[SerializeField] private GameObject m_NormalOpenObj;
	[SerializeField] private GameObject m_OpenNowObj;
	[SerializeField] private UILabel m_ForceOpenLabel;
	[SerializeField] private UILabel m_NormalOpenLabel;
	[SerializeField] private GameObject m_soulObject;
	[SerializeField] private UILabel m_soulLabel;
	[SerializeField] private GameObject m_levelObject;
	[SerializeField] private UILabel m_levelLabel;
	[SerializeField] private GameObject m_rebirthAfterObject;

	[SerializeField] private UILabel m_haveLabel;
	[SerializeField] private UILabel m_notHaveLabel;
	[SerializeField] private UILabel m_rebirthAfterLabel;

	[SerializeField] private GameObject m_selectIcon;
	[SerializeField] private GameObject m_doneIcon;

	/// <summary>
	/// Required souls or level, shown as the second value of the "have / need" label; -1 when the
	/// data does not supply it.
	/// </summary>
	private int					 m_needValue		= -1;
	/// <summary>
	/// Cast to UserMonster.REBIRTH_REQ_TYPE to choose between the soul display and the level
	/// display; a value that matches neither case leaves both objects as they are.
	/// </summary>
	private int					 m_needType			= 1;

	private int m_monsterId = -1;
	private int m_categoryId = -1;
	private int m_listIndex = -1;
	/// <summary>
	/// Event for EVENT and EVENT_REBIRTH icons, possibly swapped in Initialize for the linked
	/// force-opened event; it stays null for MONSTER and NOT_EVENT_REBIRTH.
	/// </summary>
	private WorldEventInfo m_worldEventInfo;
	/// <summary>
	/// The user's monster for m_categoryId. When it is null, the rebirth labels show 0 as the
	/// current value and a MONSTER icon cannot become DONE.
	/// </summary>
	private userMonsterData m_userMonsterData;
	private IconType m_type;
	private MonsterIconStatus monsterStatus;
	private EventIconStatus eventStatus;

	/// <summary>
	/// Initialize fills at most one of these two parents: the event list for event types, and the
	/// view settings for MONSTER.
	/// </summary>
	private PopupEventList m_popupEventList;
	private PopupForceOpenViewSettings m_popupForceOpenViewSettings;

	/// <summary>
	/// Scroll panel position taken at press time and compared in OnLongPress to tell a hold from a
	/// drag.
	/// </summary>
	Vector3 PressScrollPos = Vector3.zero;

	public UITexture MonsterTexture{ get{ return m_MonsterTexture; } }
	public UISprite MonsterBorder{ get{ return m_MonsterBorder; } }
	public UISprite attributeSprite{ get{ return SP_Attribute; } }
	public UISprite subAttributeSprite{ get{ return SP_SubAttribute; } }
	public UITexture TribeTexture{ get{ return TX_Tribe; } }

	/// <summary>
	/// Lock flag of whichever parent exists, with the event list checked first. With no parent, the
	/// getter logs and returns false so actions are not blocked, and the setter only logs.
	/// </summary>
	private bool ParentIsLock { 
		get{
			if(m_popupEventList != null)
			{
				return m_popupEventList.IsLock;
			}
			if(m_popupForceOpenViewSettings != null)
			{
				return m_popupForceOpenViewSettings.IsLock;
			}
			Debug.LogWarning("parent is nothing!");
			return false;
		}
		set {
			if(m_popupEventList != null)
			{
				m_popupEventList.IsLock = value;
			}else if(m_popupForceOpenViewSettings != null)
			{
				m_popupForceOpenViewSettings.IsLock = value;
			}else
			{
				Debug.LogWarning("parent is nothing!");
			}
		}
	}

	/// <summary>
	/// Time.time at press. OnRelease sets it to -1, and Update treats any value of 0 or less as not
	/// pressed.
	/// </summary>
	private float		 PressStartTicker = 0;

	private	   bool			m_isDropable	  = false;
	private UIEventTrigger   m_EventTrigger;
	private BoxCollider m_BoxCollider;
	private UIWidget	 m_UIWidget;

	bool m_isChecked = false;
	/// <summary>
	/// Set before the seasonal API request so that later clicks skip it; ApiFail clears it again.
	/// </summary>
	bool m_isCalledSeasonalApi = false;
	/// <summary>
	/// Set by OnPress and consumed by whichever of _OnClick or OnLongPress passes its checks first.
	/// </summary>
	bool _canPressEvent = false;
	/// <summary>
	/// True when the top evolution of a MONSTER icon's category has a RebirthStageId above 0.
	/// </summary>
	bool m_isRebirthMonster = false;
	public int CategoryID
	{
		get{ return m_categoryId; }
	}
	public int ListIndex
	{
		get{ return m_listIndex; }
		set{ m_listIndex = value; }
	}
	WorldStageMasterData m_worldStageData = null;
	public WorldStageMasterData StageData{
		get{ return m_worldStageData; }
		private set{ m_worldStageData = value; }
	}

	/// <summary>
	/// OffsetDepth runs before the type check, so even a NONE icon is layered above its parent
	/// widget. For MONSTER, the monster shown is the evolution at the category's highest grow step.
	/// If either id is still -1 after the switch, the icon destroys its own GameObject and nothing
	/// else is set up.
	/// </summary>
	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		OffsetDepth();
		this.m_type = UIUtil.GetData<IconType>(data, "iconType", IconType.NONE);

		this.m_isChecked = false;
		this.m_isDropable = false;

		int maxStepMonsterGrowStepId = -1;
		monsterMasterData monsterMaster = null;
		switch(m_type)
		{
		case IconType.NONE:
			return;
		case IconType.EVENT:
		{
			this.StageData = UIUtil.GetData<WorldStageMasterData>(data, "eventInfo", null);
			m_popupEventList = UIUtil.GetData<PopupEventList>(data, "PopupEventList", null);
			// The "eventInfo" entry must be supplied, because StageData.WorldStageID is read
			// without a null check.
			this.m_worldEventInfo = masterDataManager.Instance.getWorldEventInfo(StageData.WorldStageID);
			m_monsterId = UIUtil.GetData<int>(data, "monsterId", -1);
			monsterMasterData master = masterDataManager.Instance.getMonsterMasterData(m_monsterId);
			// The category comes from the monster master, so an unknown monster id gives -1 and
			// the icon is destroyed below.
			m_categoryId = master == null ? -1 : master.MonsterCategoryId;
		}
			break;
		case IconType.EVENT_REBIRTH:
		{
			this.StageData = UIUtil.GetData<WorldStageMasterData>(data, "eventInfo", null);
			m_popupEventList = UIUtil.GetData<PopupEventList>(data, "PopupEventList", null);
			this.m_worldEventInfo = masterDataManager.Instance.getWorldEventInfo(StageData.WorldStageID);
			this.m_needValue 		  = UIUtil.GetData<int>(data, "needValue", -1);
			this.m_needType			  = UIUtil.GetData<int>(data, "needType", 1);
			m_monsterId = UIUtil.GetData<int>(data, "monsterId", -1);
			// The rebirth types take the category from the data rather than from the monster
			// master.
			m_categoryId = UIUtil.GetData<int>(data, "categoryId", -1);
		}
			break;
		case IconType.NOT_EVENT_REBIRTH:
		{
			m_popupEventList = UIUtil.GetData<PopupEventList>(data, "PopupEventList", null);
			this.m_needValue 		  = UIUtil.GetData<int>(data, "needValue", -1);
			this.m_needType			  = UIUtil.GetData<int>(data, "needType", 1);
			m_monsterId = UIUtil.GetData<int>(data, "monsterId", -1);
			m_categoryId = UIUtil.GetData<int>(data, "categoryId", -1);
		}
			break;
		case IconType.MONSTER:
		{
			m_popupForceOpenViewSettings = UIUtil.GetData<PopupForceOpenViewSettings>(data, "PopupForceOpenViewSettings", null);
			
			m_categoryId = UIUtil.GetData<int>(data, "categoryId", -1);
			
			maxStepMonsterGrowStepId = masterDataManager.Instance.getMaxStepMonsterMasterData(m_categoryId);
			monsterMaster = masterDataManager.Instance.getEvolutionMonsterMasterData(m_categoryId, maxStepMonsterGrowStepId);
			// getEvolutionMonsterMasterData must return a record here, because MonsterId is read
			// from it directly.
			m_monsterId = monsterMaster.MonsterId;

			m_haveLabel.text    = UIUtil.GetData<string>(data, "haveText", string.Empty);
			m_notHaveLabel.text = UIUtil.GetData<string>(data, "notHaveText", string.Empty);
			m_isDropable		= UIUtil.GetData<bool>  (data, "isDropable", false);
			if(monsterMaster.RebirthStageId > 0)
			{
				m_isRebirthMonster = true;
			}
		}
			break;
		}

		// -1 is the default for both keys and for a missing monster master, so any unresolved id
		// removes the icon.
		if(m_monsterId == -1 
			|| m_categoryId == -1)
		{
			Destroy(this.gameObject);
			return;
		}

		// If this event is not the force-opened one but its linked event from GetAnotherEvent is,
		// the linked event replaces it. The icon and the click then follow the force-open state.
		if(m_worldEventInfo != null)
		{
			if(m_worldEventInfo.WorldEventId != ForceStageInfo.FORCE_OPENED_EVENT_ID)
			{
				WorldEventInfo anticipationInfo  = m_worldEventInfo.GetAnotherEvent();
				if(anticipationInfo != null
					&& anticipationInfo.WorldEventId == ForceStageInfo.FORCE_OPENED_EVENT_ID)
				{
					m_worldEventInfo = anticipationInfo;
				}
			}
		}

		// Fetched only after the ids are final. The rebirth and done checks read it, and the
		// labels show 0 when it is null.
		m_userMonsterData = masterDataManager.Instance.userMonster.getMonsterByCategory(m_categoryId);

		// Textures are set before the Set…Icon call, so the tints applied afterwards reach the new
		// attribute and tribe visuals.
		SetIconTex();

		switch(m_type)
		{
		case IconType.EVENT:
			SetEventIcon();
			break;
		case IconType.EVENT_REBIRTH:
			SetEventRebirthIcon();
			break;
		case IconType.MONSTER:
			SetMonsterIcon();
			break;
		case IconType.NOT_EVENT_REBIRTH:
			SetNotEventRebirthIcon();
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Unlike the rebirth variant, an open status needs IsOpenTime, so an event outside its open
	/// time shows as closed. The open-now badge stays hidden, and the tint is left unchanged.
	/// </summary>
	private void SetEventIcon()
	{
		this.eventStatus = EventIconStatus.CLOSE;
		if(m_worldEventInfo != null
			&& m_worldEventInfo.IsOpenTime())
		{
			if(m_worldEventInfo.WorldEventId == ForceStageInfo.FORCE_OPENED_EVENT_ID)
			{
				this.eventStatus = EventIconStatus.FORCE_OPEN;
			}else
			{
				this.eventStatus = EventIconStatus.NORMAL_OPEN;
			}
		}

		m_soulObject.SetActive(false);
		m_levelObject.SetActive(false);
		m_rebirthAfterObject.SetActive(false);
		m_selectIcon.SetActive(false);
		m_doneIcon.SetActive(false);

		switch(this.eventStatus)
		{
		case EventIconStatus.CLOSE:
			m_CloseObj.SetActive(true);
			m_ForceOpenObj.SetActive(false);
			m_NormalOpenObj.SetActive(false);
			m_OpenNowObj.SetActive(false);
			break;

		case EventIconStatus.FORCE_OPEN:
			m_CloseObj.SetActive(false);
			m_ForceOpenObj.SetActive(true);
			m_NormalOpenObj.SetActive(false);
			m_OpenNowObj.SetActive(false);
			break;

		case EventIconStatus.NORMAL_OPEN:
			m_CloseObj.SetActive(false);
			m_ForceOpenObj.SetActive(false);
			m_NormalOpenObj.SetActive(true);
			m_OpenNowObj.SetActive(false);
			break;

		default:
			break;
		}
	}
	/// <summary>
	/// The status here depends only on the event id, not on the open time. After the badges, the
	/// requirement is shown as current/need through the DEVIDE_2_VALUES format: for example, owning
	/// 30 souls against 100 needed passes 30 and then 100. The icon is then reset to full colour.
	/// </summary>
	private void SetEventRebirthIcon()
	{
		if(m_worldEventInfo != null)
		{
			if(m_worldEventInfo.WorldEventId == ForceStageInfo.FORCE_OPENED_EVENT_ID)
			{
				this.eventStatus = EventIconStatus.FORCE_OPEN;
			}
			else
			{
				this.eventStatus = EventIconStatus.NORMAL_OPEN;
			}
		}
		else
		{
			this.eventStatus = EventIconStatus.CLOSE;
		}

		m_rebirthAfterObject.SetActive(false);
		m_selectIcon.SetActive(false);

		switch(this.eventStatus)
		{
		case EventIconStatus.CLOSE:
			m_CloseObj.SetActive(true);
			m_ForceOpenObj.SetActive(false);
			m_NormalOpenObj.SetActive(false);
			m_OpenNowObj.SetActive(false);
			break;

		case EventIconStatus.FORCE_OPEN:
			m_CloseObj.SetActive(false);
			m_ForceOpenObj.SetActive(true);
			m_NormalOpenObj.SetActive(false);
			m_OpenNowObj.SetActive(false);
			break;

		case EventIconStatus.NORMAL_OPEN:
			m_CloseObj.SetActive(false);
			m_ForceOpenObj.SetActive(false);
			m_NormalOpenObj.SetActive(true);
			m_OpenNowObj.SetActive(false);
			break;

		default:
			break;
		}

		// 必要ソウルの有無を描画
		switch((UserMonster.REBIRTH_REQ_TYPE)this.m_needType)
		{
		// Owned souls come first and the required amount second; with no user monster, 0 stands as
		// the owned count.
		case UserMonster.REBIRTH_REQ_TYPE.SOUL:
			m_soulObject.SetActive(true);
			m_levelObject.SetActive(false);
			if(m_userMonsterData != null)
			{
				m_soulLabel.text = UIUtil.Format(UIManager.LocalizeKey("DEVIDE_2_VALUES"), new object[]{m_userMonsterData.Souls, m_needValue});
			}else
			{
				m_soulLabel.text = UIUtil.Format(UIManager.LocalizeKey("DEVIDE_2_VALUES"), new object[]{0, m_needValue});
			}
			break;
		// The level variant uses the same format with the user monster's Level as the current
		// value.
		case UserMonster.REBIRTH_REQ_TYPE.LEVEL:
			m_levelObject.SetActive(true);
			m_soulObject.SetActive(false);
			if(m_userMonsterData != null)
			{
				m_levelLabel.text = UIUtil.Format(UIManager.LocalizeKey("DEVIDE_2_VALUES"), new object[]{m_userMonsterData.Level, m_needValue});
			}else
			{
				m_levelLabel.text = UIUtil.Format(UIManager.LocalizeKey("DEVIDE_2_VALUES"), new object[]{0, m_needValue});
			}
			break;
		default:
			break;
		}

		SetDisableIcon(false);
	}

	/// <summary>
	/// Every status badge is hidden and the requirement is shown as in SetEventRebirthIcon, but the
	/// icon is greyed. Clicking this type only releases the parent lock.
	/// </summary>
	private void SetNotEventRebirthIcon()
	{
		m_rebirthAfterObject.SetActive(false);
		m_selectIcon.SetActive(false);
		m_CloseObj.SetActive(false);
		m_ForceOpenObj.SetActive(false);
		m_NormalOpenObj.SetActive(false);
		m_OpenNowObj.SetActive(false);

		// 必要ソウルの有無を描画
		switch((UserMonster.REBIRTH_REQ_TYPE)this.m_needType)
		{
		case UserMonster.REBIRTH_REQ_TYPE.SOUL:
			m_soulObject.SetActive(true);
			m_levelObject.SetActive(false);
			if(m_userMonsterData != null)
			{
				m_soulLabel.text = UIUtil.Format(UIManager.LocalizeKey("DEVIDE_2_VALUES"), new object[]{m_userMonsterData.Souls, m_needValue});
			}else
			{
				m_soulLabel.text = UIUtil.Format(UIManager.LocalizeKey("DEVIDE_2_VALUES"), new object[]{0, m_needValue});
			}
			break;
		case UserMonster.REBIRTH_REQ_TYPE.LEVEL:
			m_levelObject.SetActive(true);
			m_soulObject.SetActive(false);
			if(m_userMonsterData != null)
			{
				m_levelLabel.text = UIUtil.Format(UIManager.LocalizeKey("DEVIDE_2_VALUES"), new object[]{m_userMonsterData.Level, m_needValue});
			}else
			{
				m_levelLabel.text = UIUtil.Format(UIManager.LocalizeKey("DEVIDE_2_VALUES"), new object[]{0, m_needValue});
			}
			break;
		default:
			break;
		}

		SetDisableIcon(true);
	}

	/// <summary>
	/// For MONSTER icons, the open-now badge marks the icon as droppable, driven by the
	/// "isDropable" data. DONE requires a rebirth monster, an owned user monster and a RebirthState
	/// of COMPLETE.
	/// </summary>
	private void SetMonsterIcon()
	{
		this.monsterStatus = MonsterIconStatus.NORMAL;
		m_rebirthAfterObject.SetActive(false);
		m_CloseObj.SetActive(false);
		m_ForceOpenObj.SetActive(false);
		m_NormalOpenObj.SetActive(false);
		m_OpenNowObj.SetActive(m_isDropable);
		m_soulObject.SetActive(false);
		m_levelObject.SetActive(false);
		m_selectIcon.SetActive(false);
		m_doneIcon.SetActive(false);

		if(m_isRebirthMonster
			&& m_userMonsterData != null
			&& m_userMonsterData.RebirthState == UserMonster.REBIRTH_STATE.COMPLETE)
		{
			this.monsterStatus = MonsterIconStatus.DONE;
		}

		if(this.monsterStatus == MonsterIconStatus.DONE)
		{
			SetDoneIcon(true);
		}
		else
		{
			SetDoneIcon(false);
		}
	}

	/// <summary>
	/// Greys the content to 0.5 grey and tints the border cyan, and disables the "wrap" child's
	/// UIPlayTween so that taps stop animating; passing false restores white and re-enables the
	/// tween. It needs a child named "wrap" with a UIPlayTween, and a UISprite on
	/// m_rebirthAfterObject.
	/// </summary>
	public void SetDisableIcon(bool isDisable)
	{
		Color originColor = Color.white;
		Color originBorderColor = Color.white;
		GameObject wrap = this.transform.FindChild("wrap").gameObject;

		if(isDisable)
		{
			originColor = new Color(0.5f, 0.5f, 0.5f);
			originBorderColor = new Color(0.5f, 1f, 1f);
			wrap.GetComponent<UIPlayTween>().enabled=false;
		}
		else
		{
			wrap.GetComponent<UIPlayTween>().enabled=true;
		}

		m_MonsterTexture.color = originColor;
		m_MonsterBorder.color = originBorderColor;
		SP_Attribute.color = originColor;
		SP_SubAttribute.color = originColor;
		TX_Tribe.color = originColor;
		m_rebirthAfterObject.GetComponent<UISprite>().color = originColor;
		m_haveLabel.color = originColor;
		m_notHaveLabel.color = originColor;
		m_rebirthAfterLabel.color = originColor;
	}
	/// <summary>
	/// Same tint and tween switch as SetDisableIcon, plus showing or hiding the done mark. Both
	/// methods write the same colours, so whichever runs last decides the look.
	/// </summary>
	public void SetDoneIcon(bool isDone)
	{
		Color originColor = Color.white;
		Color originBorderColor = Color.white;
		GameObject wrap = this.transform.FindChild("wrap").gameObject;

		if(isDone)
		{
			originColor = new Color(0.5f, 0.5f, 0.5f);
			originBorderColor = new Color(0.5f, 1f, 1f);
			m_doneIcon.SetActive(true);
			wrap.GetComponent<UIPlayTween>().enabled=false;
		}
		else
		{
			m_doneIcon.SetActive(false);
			wrap.GetComponent<UIPlayTween>().enabled=true;
		}

		m_MonsterTexture.color = originColor;
		m_MonsterBorder.color = originBorderColor;
		SP_Attribute.color = originColor;
		SP_SubAttribute.color = originColor;
		TX_Tribe.color = originColor;
		m_rebirthAfterObject.GetComponent<UISprite>().color = originColor;
		m_haveLabel.color = originColor;
		m_notHaveLabel.color = originColor;
		m_rebirthAfterLabel.color = originColor;
	}
	/// <summary>
	/// Only MONSTER icons have this parent. The call hands this widget to the settings popup and
	/// then runs its refine step.
	/// </summary>
	public void SetCheckIcon(bool isChecked)
	{
		if(m_popupForceOpenViewSettings != null)
		{
			m_popupForceOpenViewSettings.SetWidgetCheck(this);
			m_popupForceOpenViewSettings.OnTapRefine();
		}
	}

	/// <summary>
	/// Adds the parent widget's depth to every UIWidget under this object, inactive ones included,
	/// so the icon draws above its parent. For example, a parent depth of 10 turns child depths 0
	/// and 2 into 10 and 12. Each call adds the offset again.
	/// </summary>
	private void OffsetDepth()
	{
		if(transform.parent != null)
		{
			UIWidget[] widgets = gameObject.GetComponentsInChildren<UIWidget>(true);

			UIWidget widget = transform.parent.GetComponent<UIWidget>();

			if(widget != null 
				&& widgets != null
				&& widgets.Length > 0)
			{
				foreach(UIWidget w in widgets)
				{
					w.depth += widget.depth;
				}
			}
		}
	}

	/// <summary>
	/// Does nothing while m_monsterId is -1. The attribute and tribe visuals also need the monster
	/// master, and each is switched on only when its sprite or texture reference exists.
	/// </summary>
	public void SetIconTex()
	{
		if(m_monsterId != -1
			&& this.MonsterTexture!=null)
		{
			MonsterManager.SetMonsterIconTexture(m_monsterId, this.MonsterTexture);
			monsterMasterData master = masterDataManager.Instance.getMonsterMasterData(m_monsterId);
			if(master!=null)
			{
				if(this.attributeSprite!=null && this.subAttributeSprite!=null)
				{
					MonsterManager.SetAttributeSprite(master.Attribute, this.attributeSprite, master.AttributeSub, this.subAttributeSprite);
					this.attributeSprite.gameObject.SetActive(true);
					this.subAttributeSprite.gameObject.SetActive(true);
				}

				if(this.TribeTexture!=null)
				{
					MonsterManager.SetTribeTexture(master.Tribe, this.TribeTexture);
					this.TribeTexture.gameObject.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Calls OnLongPress on every frame once the press has lasted over 0.5 seconds, until release.
	/// Only the first call can act, because it consumes _canPressEvent and the parent's pressed
	/// mark.
	/// </summary>
	void Update()
	{
		if(PressStartTicker > 0 && Time.time - PressStartTicker > 0.5f)
		{
			OnLongPress();
		}
	}

	/// <summary>
	/// Records the start time, arms _canPressEvent, takes a snapshot of the parent's scroll
	/// position and sets the parent's icon-pressed mark. Both click and long press require that
	/// mark and clear it.
	/// </summary>
	public void OnPress()
	{
		this.PressStartTicker = Time.time;
		_canPressEvent = true;
		if(m_popupEventList != null)
		{
			PressScrollPos = m_popupEventList.GetScrollViewPanelPos();
		}
		if(m_popupForceOpenViewSettings != null)
		{
			PressScrollPos = m_popupForceOpenViewSettings.GetScrollViewPanelPos();
		}

		if(m_popupEventList != null)
		{
			m_popupEventList.SetIconPressed(true);
		}
		if(m_popupForceOpenViewSettings != null)
		{
			m_popupForceOpenViewSettings.SetIconPressed(true);
		}
	}
	
	public void OnRelease()
	{
		// A negative time stops Update from firing a long press. A click after release still
		// depends on _canPressEvent.
		this.PressStartTicker = -1;
	}
	
	/// <summary>
	/// Ignored while the parent is locked. An event icon whose stage has no event first requests
	/// the seasonal monster list for the stage's boss group, once per icon. APIAgent is given the
	/// method names "_OnClick" and "ApiFail" to call on success and failure; every other case goes
	/// straight to _OnClick.
	/// </summary>
	public void OnClick()
	{
		if(ParentIsLock)
		{
			return;
		}

		if(m_worldStageData != null &&
		   m_worldEventInfo == null &&
		   m_isCalledSeasonalApi == false) {
			m_isCalledSeasonalApi = true;

			var stId = m_worldStageData.WorldStageID;
			var gpId = m_worldStageData.bossMonsterID;
			APIAccessParameter param = new APIAccessParameter();
			var paramDic = new Dictionary<string, object>();
			paramDic.Add("groupId", gpId);
			paramDic.Add("stageId", stId);
			param.m_parameterDictionary = paramDic;
			APIAgent.Instance.Access( APIAccessId.ID.SEASONAL_MONSTER_LIST_EX, this, "_OnClick", "ApiFail", param, false);
		}
		else {
			_OnClick();
		}
	}

	/// <summary>
	/// Clears the once-only flag and runs OnClick again, which sends the same request again while
	/// its conditions still hold.
	/// </summary>
	void ApiFail() {
		m_isCalledSeasonalApi = false;
		OnClick();
	}

	/// <summary>
	/// Needs the parent's pressed mark and _canPressEvent, and consumes both, so a long press from
	/// the same press can no longer act. DONE monster icons and NOT_EVENT_REBIRTH icons only unlock
	/// the parent. Other MONSTER icons go to the settings check, and event icons open a quest flow.
	/// </summary>
	void _OnClick()
	{

		if(m_popupForceOpenViewSettings != null)
		{
			if(!m_popupForceOpenViewSettings.IsIconPressed())
			{
				return;
			}
			m_popupForceOpenViewSettings.SetIconPressed(false);
		}
		if(m_popupEventList != null)
		{
			if(!m_popupEventList.IsIconPressed())
			{
				return;
			}
			m_popupEventList.SetIconPressed(false);
		}

		if(!_canPressEvent)
		{
			return;
		}
		_canPressEvent = false;

		switch(m_type)
		{
		case IconType.MONSTER:
			if(this.monsterStatus == MonsterIconStatus.DONE)
			{
				ParentIsLock = false;
				return;
			}
			break;
		case IconType.NOT_EVENT_REBIRTH:
			ParentIsLock = false;
			return;
		default:
			break;
		}

		if(m_type == IconType.MONSTER)
		{
			SetCheckIcon(true);
			ParentIsLock = false;
		}
		else
		{
			// Without stage data nothing opens and the parent lock is not changed here.
			if(this.StageData==null)
			{
				return;
			}

			// The event list is hidden by setting its alpha to zero; only the StartLevel callback
			// below sets it back to 1.
			if(m_popupEventList != null)
			{
				var obj = m_popupEventList.GetComponent<UIWidget>();
				obj.alpha = 0;
			}

			// This param is used only by the StartLevel branch; the event branches build their own
			// data.
			Dictionary<string, object> param = new Dictionary<string, object>();
			if(m_worldEventInfo != null)
			{
				param.Add("EventInfo", m_worldEventInfo);
			}
			param.Add("StageMasterData", masterDataManager.Instance.getWorldStageMasterData(this.StageData.WorldStageID));
			param.Add("monsterId", m_monsterId);
			
			// An open normal event jumps to its stage on the map. A force-opened event, or one
			// outside its open time, shows the publicity popup for the event's stage.
			if(m_worldEventInfo != null)
			{
				// 通常イベントならば導線ポップアップ
				if(m_worldEventInfo.WorldEventId != ForceStageInfo.FORCE_OPENED_EVENT_ID
					&& m_worldEventInfo.IsOpenTime())
				{
					OpenNormalEventQuest(m_worldEventInfo);
				}
				else
				{// パーピー限定ならば入室待ち
					ParentIsLock = false;
					UIManager.HideAllModals();
					Dictionary<string, object> param2 = new Dictionary<string, object>();
					WorldStageMasterData stage = masterDataManager.Instance.getWorldStageMasterData(m_worldEventInfo.WorldStageId);
					param2.Add("StageMasterData", stage);
					param2.Add("monsterId", m_monsterId);
					UIManager.ShowModal("PopupQuestPublicity", param2);
				}
			}else
			{
				// With no event, the stage is started directly and flagged as force-opened; the
				// callback unlocks the parent and shows the list again.
				param.Add("IsForceOpened", true);

				WorldMapStaticInterface.StartLevel(this.StageData.WorldStageID
					, true
					, param
					, (Dictionary<string, object> x) => {
						ParentIsLock = false;
						if(m_popupEventList != null)
						{
							var obj = m_popupEventList.GetComponent<UIWidget>();
							obj.alpha = 1;
						}
					}
				);
			}
		}
	}

	/// <summary>
	/// Applies the same lock and pressed-mark checks as _OnClick. It then rejects the hold if the
	/// scroll panel has moved more than LONG_TAP_DISTANCE since the press; for example, a drift of
	/// 15 units counts as a scroll. A rejected hold has already consumed the press, so no click
	/// follows it either.
	/// </summary>
	public void OnLongPress()
	{
		if(ParentIsLock)
		{
			return;
		}

		if(m_popupForceOpenViewSettings != null)
		{
			if(!m_popupForceOpenViewSettings.IsIconPressed())
			{
				return;
			}
			m_popupForceOpenViewSettings.SetIconPressed(false);
		}
		if(m_popupEventList != null)
		{
			if(!m_popupEventList.IsIconPressed())
			{
				return;
			}
			m_popupEventList.SetIconPressed(false);
		}

		if(!_canPressEvent)
		{
			return;
		}
		_canPressEvent = false;

		if(m_popupEventList != null)
		{
			var distance = Vector3.Distance(PressScrollPos, m_popupEventList.GetScrollViewPanelPos());
			if(distance > LONG_TAP_DISTANCE)
			{
				return;
			}
		}
		if(m_popupForceOpenViewSettings != null)
		{
			var distance = Vector3.Distance(PressScrollPos, m_popupForceOpenViewSettings.GetScrollViewPanelPos());
			if(distance > LONG_TAP_DISTANCE)
			{
				return;
			}
		}

		// The parent stays locked until the information modal returns, which blocks clicks and
		// further long presses on every icon meanwhile.
		ParentIsLock = true;

		Dictionary<string, object> param = new Dictionary<string, object>();

		param.Add("MonsterId", this.m_monsterId);
		param.Add("auraOff", false);
		param.Add("IsRebirthTab", true);

		UIManager.ShowModal("ModalMonsterInformation", param, (Dictionary<string, object> x) => {
			ParentIsLock = false;
		});
	}

	/// <summary>
	/// 通常開催・導線アイコンタップ時の本家アイコンを開く処理。
	/// </summary>
	public void OpenNormalEventQuest(WorldEventInfo eventInfo)
	{
		// ロック解除
		ParentIsLock = false;

		// モーダルを全て閉じる
		UIManager.HideAllModals();

		// The lock and the modals are cleared before the null check, so a null event still unlocks
		// the parent and closes every modal.
		if(eventInfo == null)
		{
			return;
		}

		MapObject eventStageObject = null;
		// WorldMapObj must carry a WorldMap component, because the result is used without a null
		// check.
		WorldMap worldMap = WorldMapDataManager.Instance.WorldMapObj.GetComponent<WorldMap>();
		// A positive WorldPositionId takes precedence over WorldStageId. If neither is positive,
		// eventStageObject stays null and the publicity popup is shown instead.
		if(eventInfo.WorldPositionId > 0)
		{
			// 開催座標idが存在するならば、座標マスタから抽出する。
			eventStageObject = worldMap.GetAdventMapObject(eventInfo.WorldPositionId);
		}
		else if(eventInfo.WorldStageId > 0)
		{
			// ステージが存在するならば、エリア上のステージを取得する。
			eventStageObject = worldMap.GetMapObjectFromStageId(eventInfo.WorldStageId);
		}

		if(eventStageObject != null)
		{
			// The camera moves to the target at the default zoom, and when it arrives a tap on
			// that map object is simulated.
			worldMap.MoveCameraToObject(eventStageObject, worldMap.DefaultZoomToPercent(), ()=>{
				// カメラの移動終了で限定ピスのタップ思考を実行する。
				eventStageObject.ForceTouch();
			});
		}
		else
		{// 限定ピス誘導ポップアップを表示する。
			UIManager.HideAllModals();

			Dictionary<string, object> param = new Dictionary<string, object>();
			// The stage for the popup is looked up from the field m_worldEventInfo.
			WorldStageMasterData stage = masterDataManager.Instance.getWorldStageMasterData(m_worldEventInfo.WorldStageId);
			param.Add("StageMasterData", stage);
			UIManager.ShowModal("PopupQuestPublicity", param);
		}
	}
}
