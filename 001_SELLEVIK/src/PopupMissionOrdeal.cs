/*
 * Shows one mission in a popup, with a mission list widget and a drum-roll view of score and
 * remaining time. Initialize reads the mission id and event type from its data, looks up the
 * mission's list data, and builds both child views in SetUpListPartMission. If the mission has
 * remaining seconds, the limitation label is shown and the component is enabled. Update then
 * counts down every frame against the reference time in missionData.limitationList. Otherwise the
 * component is disabled, so Update does not run.
 */
#region

using System;
using System.Collections.Generic;
using UnityEngine;

#endregion

public class PopupMissionOrdeal : UIWindow {
	[SerializeField]
	private GameObject goDrumViewObject;
	
	[SerializeField]
	private GameObject missionInfoPos;

	[SerializeField]
	private GameObject m_limitationObject;

	[SerializeField]
	private UILabel m_limitationMissionTime;

	private MissionListData m_missionData;
    
	private int m_remainingSecond;
	private int m_lastRemTime;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb) {
		base.Initialize(data, cb);

		// Both keys must be present and hold boxed ints, or the lookup or unboxing cast throws.
		int missionId = (int)data["MissionId"];
		int eventType = (int)data["EventType"];
		m_missionData = masterDataManager.Instance.missionData.GetMissionListDataByMissionID(missionId, eventType);

		SetUpListPartMission();
        
		// Enabling the behaviour is what starts the per-frame countdown in Update; the disabled
		// branch also hides the limitation object.
		if (m_missionData.remainingSecond > 0) { // 期限あり
			m_remainingSecond = m_missionData.remainingSecond;
			m_limitationObject.SetActive(true);
			enabled = true;
		} else { // 期限切れ
			m_limitationObject.SetActive(false);
			enabled = false;
		}
	}

	public void BackToList() {
		var data = new Dictionary<string, object>();
		data.Add("NormalTab", true);
		UIManager.ShowModal("PopupMission", data);
		Hide();
	}

	private void Update() {
		// 初回受信時との差分だけ時間を引く
		TimeSpan timeDiff = System.DateTime.Now - masterDataManager.Instance.missionData.limitationList;
		// Elapsed seconds since the reference time are subtracted from the stored remaining
		// seconds, so the display keeps moving without new server data.
		int restTime = m_remainingSecond - (int)timeDiff.TotalSeconds;

		if (restTime > 0) {
			// Under one day shows h:mm:ss; for example, 3725 seconds gives 1 hour, 2 minutes and 5
			// seconds, padded to "01:02:05".
			if (restTime < 86400) {
				int remTime = restTime;

				int hour = restTime / 3600;
				int min = restTime % 3600 / 60;
				int sec = restTime % 3600 % 60;
				
				// 表示の限界側を超えている場合は丸める
				if (hour > 99) {
					hour = 99;
				}

				// The label text is only rebuilt when the value differs from the previous frame.
				if (remTime != m_lastRemTime) {
					string format = "{0}:{1}:{2}";
					string timeStr = UIUtil.Format(format,
							hour.ToString().PadLeft(2, '0'),
							min.ToString().PadLeft(2, '0'),
							sec.ToString().PadLeft(2, '0'));
					m_limitationMissionTime.text = timeStr;
				}
				m_lastRemTime = remTime;
			} else {
				// At a day or more only whole days are shown; for example, 200000 seconds gives 2.
				int remDays = restTime / 86400;
				if (remDays != m_lastRemTime) {
					string daysFormat = UIManager.LocalizeKey("LIMITATION_DAYS", "{0}日");
					string days = UIUtil.Format(daysFormat, remDays);
					m_limitationMissionTime.text = days;
				}
				m_lastRemTime = remDays;
			}
		} else {
			m_limitationMissionTime.text = UIManager.LocalizeKey("MISSION_TIME_OVER");
		}
	}

	private void SetUpListPartMission() {
		// ListPartMissionのロード
		Dictionary<string, object> data = new Dictionary<string, object>();
		// This reads from m_data, not from the argument, so the "ModalMission" key must exist in
		// the data given to Initialize.
		data.Add("ModalMission", m_data["ModalMission"]);
		data.Add("MissionData", m_missionData);

		// 文字列を設定
		data.Add("DailyLabelText", UIManager.LocalizeKey("DAILY_TITLE"));
		data.Add("ClearLabelText", UIManager.LocalizeKey("MISSION_GET_POSSIBLE"));
		data.Add("LimitationLabelText", UIManager.LocalizeKey("MY_MONSTER_MISSION_TO_CLOSE_2"));

		// ミッションリストを表示
		var uiMissionLogo = UIManager.LoadCommonWidget("ListPartMission", data, null);
		// The widget is moved to the no-blur layer before it is parented under missionInfoPos.
		UIUtil.RecursiveLayerChange(uiMissionLogo.transform, UIManager.LayerNoBlur);
		NGUITools.AddChildWithoutInstantiate(missionInfoPos.gameObject, uiMissionLogo.gameObject);
		WidgetMission missionListPart = uiMissionLogo.GetComponent<WidgetMission>();
		missionListPart.UpdateData();
        
		// 得点と残り時間のスロットを表示する
		GameObject StoneRollView = NGUITools.AddChild(gameObject, goDrumViewObject);
        DrumRollViewMissionOrdeal DrumRollView = StoneRollView.GetComponent<DrumRollViewMissionOrdeal>();
        DrumRollView.missionData = m_missionData;
        // Puts the drum-roll panel one depth step relative to this window so it draws in order
        // with it.
        SetPanelDepthByParent(DrumRollView.GetUIPanel(), 1);
	}
}
