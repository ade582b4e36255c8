/*
 * Displays one mission entry: description, rank icon, category, the first reward's icon with a
 * caption for single, multiple or selectable rewards, a header background, a daily or weekly tag,
 * a cleared marker and, for timed missions shown in a list, a countdown. Initialize and
 * OnUpdateData read the same data keys and run the same setup steps, which decide whether Update
 * counts down. OnGetReward turns a tap into the matching mission modal and locks any ModalMission
 * passed in the data first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WidgetMission : UICommonWidget
{
	[SerializeField]
	private UILabel description;

	[SerializeField]
	private UILabel descriptionSh;

	[SerializeField]
	private UISprite m_missionRankIcon;

	[SerializeField]
	private UILabel missionCategoryText;

	[SerializeField]
	private GameObject m_listNewObj;

	[SerializeField]
	private UISprite partsBase;

	[SerializeField]
	private GameObject rewardposLeft;

	[SerializeField]
	private GameObject missionClearObject;

	[SerializeField]
	private GameObject dailyLabelObj;

	[SerializeField]
	private UILabel m_dailyLabel;

	[SerializeField]
	private GameObject m_weeklyObj;

	[SerializeField]
	private GameObject LimitationMissionObj;

	[SerializeField]
	private UILabel LimitationMissionTime;

	[SerializeField]
	private UILabel LimitationMissionLabel;

	[SerializeField]
	private GameObject m_badgeGameobject;

	[SerializeField]
	private UILabel m_badgeLabel;

	[SerializeField]
	private GameObject m_rewardTextSingle;

	[SerializeField]
	private GameObject m_rewardTextMultiple;

	[SerializeField]
	private GameObject m_rewardTextSelection;

	[SerializeField]
	private GameObject m_normalBG;

	[SerializeField]
	private GameObject m_specialBG;

	[SerializeField]
	private GameObject m_gradeBG;

	[SerializeField]
	private GameObject m_anniversaryBG;

	private UIBase m_leftRewardIcon;

	private MissionListData m_missionData;

	private bool isReward;

	private string m_dailyLabelText = string.Empty;

	private string m_limitationLabelText = string.Empty;

	/// <summary>
	/// Turned on only during setup for uncleared timed missions in a list. Only Update turns it
	/// off, when time runs out.
	/// </summary>
	private bool needCountDown;

	/// <summary>
	/// Seconds left as of the mission data's limitationList timestamp, not as of when the widget
	/// was set up.
	/// </summary>
	private int remainingSecond;

	/// <summary>
	/// Holds whichever unit was last shown, seconds or days, so the label is only rewritten when
	/// that value changes.
	/// </summary>
	private int lastRemTime;

	private const int myMonsterMissionId = 26;

	private bool m_newNotification;

	/// <summary>
	/// The current tab is taken from the owning ModalMission so a result popup can return to it.
	/// </summary>
	public void OnGetReward()
	{
		ModalMission.TAB_INFO lastTab = ModalMission.TAB_INFO.NORMAL;
		if (m_data.ContainsKey("ModalMission") && m_data["ModalMission"] != null)
		{
			ModalMission modalMission = (ModalMission)m_data["ModalMission"];
			lastTab = modalMission.GetCurrentTab();
			// A locked ModalMission inside a list view means a modal is already opening, so
			// repeated taps are ignored.
			if (modalMission.isLock && m_data.ContainsKey("ListView"))
			{
				return;
			}
			modalMission.SetLock(is_lock: true);
			modalMission.SetCloseSound(flg: false);
		}
		Dictionary<string, object> modalParams = new Dictionary<string, object>();
		modalParams.Add("MissionId", m_missionData.missionId);
		modalParams.Add("EventType", m_missionData.eventType);
		// The notification path keeps the other modals open. Its callback re-reads this mission by
		// id and event type from master data and refreshes the entry when the popup reports that
		// details changed.
		if (m_newNotification)
		{
			modalParams.Add("NewNotification", true);
			modalParams.Add("DefaultSounds", false);
			modalParams.Add("MissionNotificationList", UIUtil.GetData(m_data, "MissionNotificationList", (List<MissionNotification>)null));
			modalParams.Add("PopupNewMissionNotice", UIUtil.GetData(m_data, "PopupNewMissionNotice", (PopupNewMissionNotice)null));
			UIManager.ShowModal("PopupMissionChallenge", modalParams, delegate(Dictionary<string, object> cb)
			{
				if (cb.ContainsKey("detailChanged") && UIUtil.GetData(cb, "detailChanged", defaultValue: false))
				{
					m_data["MissionData"] = masterDataManager.Instance.missionData.GetMissionListDataByMissionID(m_missionData.missionId, m_missionData.eventType);
					UpdateData(m_data);
				}
			});
		}
		else
		{
			// Outside notifications, all modals close first. Then a cleared mission opens the
			// result modal, a list entry with descents opens the ordeal popup, and anything else
			// opens the challenge popup.
			UIManager.HideAllModals();
			modalParams.Add("DefaultSounds", false);
			modalParams.Add("LastTab", lastTab);
			if (isReward)
			{
				UIManager.ShowModal("ModalMissionResultAll", modalParams);
			}
			else if (m_missionData.missionDecentList.Count > 0 && m_data.ContainsKey("ListView"))
			{
				UIManager.ShowModal("PopupMissionOrdeal", modalParams);
			}
			else
			{
				UIManager.ShowModal("PopupMissionChallenge", modalParams);
			}
		}
	}

	/// <summary>
	/// Requires at least one prize, since only missionPrizeList[0] is shown. The icon widget is
	/// loaded once and then refreshed with FlashIconData on later updates.
	/// </summary>
	private void SetLeftIcon()
	{
		Transform parent = rewardposLeft.transform;
		if (parent != null && m_missionData != null)
		{
			rewardposLeft.SetActive(true);
			Dictionary<string, object> widgetParams = new Dictionary<string, object>();
			widgetParams.Add("PrizeData", m_missionData.missionPrizeList[0]);
			if (m_leftRewardIcon == null)
			{
				m_leftRewardIcon = UIManager.LoadCommonWidget("UIWidgets/WidgetMissionRewardObject", widgetParams, parent);
			}
			else
			{
				m_leftRewardIcon.gameObject.GetComponent<WidgetMissionRewardObject>().FlashIconData(m_missionData.missionPrizeList[0]);
			}
			// A selectable prize takes priority over the count. Otherwise more than one prize
			// shows the count badge, e.g. 3 prizes show "3".
			if (m_missionData.IsContainSelectablePrize())
			{
				m_badgeGameobject.SetActive(false);
				m_rewardTextSingle.SetActive(false);
				m_rewardTextMultiple.SetActive(false);
				m_rewardTextSelection.SetActive(true);
			}
			else if (m_missionData.missionPrizeList.Count > 1)
			{
				m_badgeGameobject.SetActive(true);
				m_badgeLabel.text = m_missionData.missionPrizeList.Count.ToString();
				m_rewardTextSingle.SetActive(false);
				m_rewardTextMultiple.SetActive(true);
				m_rewardTextSelection.SetActive(false);
			}
			else
			{
				m_badgeGameobject.SetActive(false);
				m_rewardTextSingle.SetActive(true);
				m_rewardTextMultiple.SetActive(false);
				m_rewardTextSelection.SetActive(false);
			}
			// The background switch runs only when both the normal and special objects are
			// assigned. Unlisted header types fall back to the special background.
			if (m_normalBG != null && m_specialBG != null)
			{
				switch ((MissionListData.MISSION_HEADER_TYPE)m_missionData.newMissionHeaderType)
				{
				case MissionListData.MISSION_HEADER_TYPE.NORMAL:
					m_normalBG.SetActive(true);
					m_specialBG.SetActive(false);
					m_gradeBG.SetActive(false);
					m_anniversaryBG.SetActive(false);
					break;
				case MissionListData.MISSION_HEADER_TYPE.GRADE_UP:
					m_normalBG.SetActive(false);
					m_specialBG.SetActive(false);
					m_gradeBG.SetActive(true);
					m_anniversaryBG.SetActive(false);
					break;
				case MissionListData.MISSION_HEADER_TYPE.ANNIVERSARY:
					m_normalBG.SetActive(false);
					m_specialBG.SetActive(false);
					m_gradeBG.SetActive(false);
					m_anniversaryBG.SetActive(true);
					break;
				default:
					m_normalBG.SetActive(false);
					m_specialBG.SetActive(true);
					m_gradeBG.SetActive(false);
					m_anniversaryBG.SetActive(false);
					break;
				}
			}
		}
	}

	private void SetRewardIcon()
	{
		// Hidden before SetLeftIcon so the slot only reappears when mission data is present.
		rewardposLeft.SetActive(false);
		SetLeftIcon();
	}

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		// A notification flag is set by the key's presence alone, whatever its value.
		if (m_data.ContainsKey("NewNotification"))
		{
			m_newNotification = true;
		}
		else
		{
			m_newNotification = false;
		}
		// The label texts are read only here, so later updates keep these strings.
		if (m_data.ContainsKey("DailyLabelText"))
		{
			m_dailyLabelText = (string)m_data["DailyLabelText"];
		}
		if (m_data.ContainsKey("LimitationLabelText"))
		{
			m_limitationLabelText = (string)m_data["LimitationLabelText"];
		}
		m_missionData = (MissionListData)m_data["MissionData"];
		LimitationMissionObj.SetActive(false);
		SetRewardIcon();
		SetDescription();
		SetDailyLabelObject();
		// Cleared missions return early, so no countdown is set up for them.
		isReward = m_missionData.clearFlg;
		if (m_missionData.clearFlg)
		{
			missionClearObject.SetActive(true);
			return;
		}
		missionClearObject.SetActive(false);
		// The timer only appears for entries inside a list view with time left.
		if (m_missionData.remainingSecond > 0 && m_data.ContainsKey("ListView") && !m_missionData.clearFlg)
		{
			remainingSecond = m_missionData.remainingSecond;
			LimitationMissionObj.SetActive(true);
			LimitationMissionLabel.text = m_limitationLabelText;
			needCountDown = true;
		}
	}

	protected override void OnUpdateData(Dictionary<string, object> data = null, Action<Dictionary<string, object>> cb = null)
	{
		base.OnUpdateData(data, cb);
		// Repeats the Initialize setup, except that the daily and limitation texts are not
		// re-read.
		if (m_data.ContainsKey("NewNotification"))
		{
			m_newNotification = true;
		}
		else
		{
			m_newNotification = false;
		}
		m_missionData = (MissionListData)m_data["MissionData"];
		LimitationMissionObj.SetActive(false);
		SetRewardIcon();
		SetDescription();
		SetDailyLabelObject();
		isReward = m_missionData.clearFlg;
		if (m_missionData.clearFlg)
		{
			missionClearObject.SetActive(true);
			return;
		}
		missionClearObject.SetActive(false);
		if (m_missionData.remainingSecond > 0 && m_data.ContainsKey("ListView") && !m_missionData.clearFlg)
		{
			remainingSecond = m_missionData.remainingSecond;
			LimitationMissionObj.SetActive(true);
			LimitationMissionLabel.text = m_limitationLabelText;
			needCountDown = true;
		}
	}

	private void Update()
	{
		if (!needCountDown)
		{
			return;
		}
		// Time since the shared limitationList timestamp is subtracted from the stored seconds, so
		// every entry counts from the same reference.
		TimeSpan elapsed = DateTime.Now - masterDataManager.Instance.missionData.limitationList;
		int remaining = remainingSecond - (int)elapsed.TotalSeconds;
		if (remaining <= 0)
		{
			LimitationMissionTime.text = UIManager.LocalizeKey("MISSION_TIME_OVER");
			needCountDown = false;
			return;
		}
		// Under one day, the time shows as hh:mm:ss. Example: 3725 seconds gives 1 hour, 2 minutes
		// and 5 seconds, shown as "01:02:05".
		if (remaining < 86400)
		{
			int remainingTime = remaining;
			int hours = remaining / 3600;
			int minutes = remaining % 3600 / 60;
			int seconds = remaining % 3600 % 60;
			if (hours > 99)
			{
				hours = 99;
			}
			if (remainingTime != lastRemTime)
			{
				string timeFormat = "{0}:{1}:{2}";
				string timeText = UIUtil.Format(timeFormat, hours.ToString().PadLeft(2, '0'), minutes.ToString().PadLeft(2, '0'), seconds.ToString().PadLeft(2, '0'));
				LimitationMissionTime.text = timeText;
			}
			lastRemTime = remainingTime;
			return;
		}
		// From one day up, only whole days are shown. Example: 200000 seconds gives 2.
		int days = remaining / 86400;
		if (days != lastRemTime)
		{
			string daysFormat = UIManager.LocalizeKey("LIMITATION_DAYS", "{0}日");
			string daysText = UIUtil.Format(daysFormat, days);
			LimitationMissionTime.text = daysText;
		}
		lastRemTime = days;
	}

	/// <summary>
	/// Daily wins over weekly. The weekly branch leaves partsBase's sprite as it was.
	/// </summary>
	private void SetDailyLabelObject()
	{
		if (m_missionData.dailyFlg)
		{
			partsBase.spriteName = "Button_Square_Alt2";
			dailyLabelObj.SetActive(true);
			UIUtil.SetActive(m_weeklyObj, false);
			m_dailyLabel.text = m_dailyLabelText;
		}
		else if (m_missionData.weeklyFlg)
		{
			UIUtil.SetActive(dailyLabelObj, false);
			UIUtil.SetActive(m_weeklyObj, true);
			// Looks up the weekly text label by child name on each update.
			m_weeklyObj.transform.FindChild("T_WeeklyTex").GetComponent<UILabel>().text = UIManager.LocalizeKey("MISSION_WEEKLY");
		}
		else
		{
			partsBase.spriteName = "Button_Square_Normal";
			dailyLabelObj.SetActive(false);
			UIUtil.SetActive(m_weeklyObj, false);
		}
	}

	private void SetDescription()
	{
		description.text = m_missionData.description;
		descriptionSh.text = m_missionData.description;
		// Ranks 0 to 4 map to sprites such as "Mission_Treasure_3". Any other rank logs a warning
		// and keeps the previous sprite.
		if (m_missionData.missionRank >= 0 && m_missionData.missionRank < 5)
		{
			m_missionRankIcon.spriteName = "Mission_Treasure_" + m_missionData.missionRank;
		}
		else
		{
			Debug.LogWarning("ミッションランクの値が範囲外" + m_missionData.missionRank + "   missionId:" + m_missionData.missionId);
		}
		missionCategoryText.text = m_missionData.missionIconCategoryText;
		TweenAlpha tweenAlpha = m_listNewObj.GetComponent<TweenAlpha>();
		if (tweenAlpha != null)
		{
			// Resets the fade on the new-entry marker before its visibility is set from
			// listNewFlg.
			tweenAlpha.ResetToEnd();
		}
		m_listNewObj.SetActive(m_missionData.listNewFlg);
	}
}
