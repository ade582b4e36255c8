using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupNewMissionNotice : UIWindow
{
	/// <summary>カードリスト</summary>
	[SerializeField]
	private GameObject m_ViewSystemObj = null;
	/// <summary>スクロールパネル</summary>
	[SerializeField]
	private UIPanel m_ScrollBarPanel = null;
	[SerializeField]
	private UIWidget m_titleLogo = null;
	/// <summary>スクロールビュー</summary>
	private ScrollViewSystem m_ViewSystem;
	private List<MissionListData> m_viewMissionList = new List<MissionListData>();
	private List<MissionNotification> m_notifications = new List<MissionNotification>();
	public bool isLock { get; private set; }
	private bool m_closeSound;
	private bool m_missionresume = false;
	private int m_missionresumeIndex;

	public void SetLock(bool is_lock)
	{
		isLock = is_lock;
	}

	public override void Hide()
	{
		if (isLock)
		{
			Debug.LogWarning("Lock Hide");
			return;
		}

		if (m_parentUI != null)
		{
			var modal = m_parentUI.GetComponent<UIModalContainer>();
			if (modal != null)
			{
				modal.PlayDefaultSounds = m_closeSound;
			}
		}
		base.Hide();
	}

	public void SetCloseSound(bool flg)
	{
		m_closeSound = flg;
	}

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		// reservedからnewに移行時
		if (data.ContainsKey("resumeIndex") && data["resumeIndex"] is int)
		{
			// IN_LEFT切る
			m_OpenAnimation = null;
		}

		base.Initialize(data, cb);

		if (data.ContainsKey("missions") && data["missions"] is List<MissionNotification>)
		{
			m_notifications = (List<MissionNotification>)data["missions"];
		}
		else
		{
			Debug.LogWarning("WindowMissionCollect ミッション情報が渡されていない");
			isLock = false;
			Hide();
			return;
		}

		// 前回の続きの場合は
		if (data.ContainsKey("resumeIndex") && data["resumeIndex"] is int)
		{
			m_missionresumeIndex = (int)data["resumeIndex"];
			m_missionresume = true;
		}
		else
		{
			SendReserveNotice();
		}

		isLock = true;

		StartCoroutine(WaitOpenAnimation());
	}
	
	void SetupWindow()
	{
		InitScrollSystem();

		CreateMissionViewListData();

		BuildMissionList();

		//最初のアニメーションは再生しない
		if (m_animation != null && !m_missionresume)
		{
			m_animation.Play("MissionNoticeOpenTitle");
			PlayStartJingle();
		}
		else
		{
			//アニメーションを再生しない場合は＊仮的な
			m_titleLogo.alpha = 1.0f;
		}
	}
	
	//　遅延を入れないと内部アニメーションしっぱだった
	private IEnumerator WaitOpenAnimation()
    {
        yield return new UnityEngine.WaitForEndOfFrame();
        yield return new UnityEngine.WaitForEndOfFrame();
        //ウィンドウが動き終わるまで待ち
        while (IsAnimationPlaying())
        {
            yield return new WaitForEndOfFrame();
        }
        yield return new UnityEngine.WaitForEndOfFrame();
		
        //開いてから設定しないと子供のアニメが全部殺される
        SetupWindow();
        yield return new UnityEngine.WaitForEndOfFrame();
        //変化を入れるとアニメがしっかり再生される
        while (IsAnimationPlaying())
        {
            yield return new WaitForEndOfFrame();
        }

        isLock = false;

		if (m_missionresume)
		{
			ResumeMissionChallenge();
		}
    }

	private void SendReserveNotice()
	{
		foreach (var mn in m_notifications)
		{
			masterDataManager.Instance.missionData.missionNewReservedList.Add(mn);
		}

		APIAgent.Instance.Access(
			APIAccessId.ID.MISSION_NEW_RESERVED
			, this
			, "newReserveSuccess"
			, "newReserveError"
			, null
			, false
		);
	}

	/// <summary>
	/// 表示ミッションリスト格納処理
	/// </summary>
	private void CreateMissionViewListData()
	{
		// ミッション情報
		MissionData Missions = masterDataManager.Instance.missionData;
		for (int i = 0; i < m_notifications.Count; i++)
		{
			MissionNotification mn = m_notifications[i];

			MissionListData listData = Missions.GetMissionListDataByMissionID(mn.missionId, mn.eventType);

			// 　＊＊＊達成済みは表示しない

			if (listData != null && listData.clearFlg == false)
			{
				m_viewMissionList.Add(listData);
			}
		}
	}

	/// <summary>
	/// スクロールシステム初期化
	/// </summary>
	private void InitScrollSystem()
	{
		// スクロールビューのコンポーネント取得＆初期化
		m_ViewSystem = m_ViewSystemObj.GetComponent<ScrollViewSystem>();
		m_ViewSystem.Init();

		if (m_ViewSystem.ScrollView != null)
		{
			SetPanelDepthByParent(m_ViewSystem.ScrollView.panel, 1);
		}
		if (m_ScrollBarPanel != null)
		{
			SetPanelDepthByParent(m_ScrollBarPanel, 2);
		}
	}

	/// <summary>
	/// ミッションリスト生成
	/// </summary>
	private void BuildMissionList()
	{
		string daily = UIManager.LocalizeKey("DAILY_TITLE");
		string apply = UIManager.LocalizeKey("MISSION_GET_POSSIBLE");
		string condition = UIManager.LocalizeKey("MY_MONSTER_MISSION_TO_CLOSE_2");
		List<Dictionary<string, object>> dataList = new List<Dictionary<string, object>>();
		for (int i = 0; i < m_viewMissionList.Count; i++)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			data.Add("MissionData", m_viewMissionList[i]);
			data.Add("ListView", true);
			data.Add("DailyLabelText", daily);
			data.Add("ClearLabelText", apply);
			data.Add("LimitationLabelText", condition);
			data.Add("NewNotification", true);
			data.Add("MissionNotificationList", m_notifications);
			data.Add("PopupNewMissionNotice", this);

			dataList.Add(data);
		}
		m_ViewSystem.SetData("ListPartMission", dataList);
	}

	//今のところ何もしないが一応　INFOがある
	public void newReserveSuccess()
	{

	}

	public void newReserveError()
	{

	}

	public void PlayStartJingle()
	{
#if !BATTLE_TEST_SOUND_SE_DISABLE_MODE
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_MAP_MISSION_START, false, false, 3);
#endif
	}

	//続きの場合は対象を自動でタップしておしまいです
	private void ResumeMissionChallenge()
	{
		int targetIndex = -1;

		if (m_notifications.Count > m_missionresumeIndex
			&& m_missionresumeIndex >= 0
			&& m_notifications[m_missionresumeIndex] != null)
		{
			targetIndex = m_missionresumeIndex;
		}

		if (targetIndex > -1)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("MissionId", m_notifications[targetIndex].missionId);
			param.Add("EventType", m_notifications[targetIndex].eventType);
            // 新着
			param.Add("NewNotification", true);
			param.Add("DefaultSounds", false);
			param.Add("MissionNotificationList", m_notifications);
			param.Add("PopupNewMissionNotice", this);
			
			UIManager.ShowModal("PopupMissionChallenge", param);
		}
	}

}
