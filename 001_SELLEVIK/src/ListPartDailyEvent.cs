/*
 * Renders one event-list entry, either for the current daily event (data key "WorldDailyInfo") or
 * for a list of its scheduled occurrences ("WorldDailyScheduleInfoList"). It also moves the
 * world-map camera to the event and reserves or cancels push notifications for the schedule.
 * Initialize chooses the mode: a schedule list turns map use off, and otherwise the world map is
 * looked up and the event's map object and entry permission are computed before the labels are
 * filled. When awsPushFlg is set, reservations go to a server API that locks the parent popup
 * through Parent.IsLock; otherwise local notifications are scheduled per entry and checked by a
 * coroutine. Parent must be assigned before any tap handler runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ListPartDailyEvent : ListPartEventBase
{
	[SerializeField] GameObject NoEntry;
	[SerializeField] GameObject LineObj;//残り時間を囲ってる装飾
	[SerializeField] UILabel Stamina;
	[SerializeField] UILabel Time;
	[SerializeField] UILabel TimeAt;
	[SerializeField] UILabel TimeSchedule;
	[SerializeField] UILabel Title;//クエスト名
	[SerializeField] UILabel Rarity;
	[SerializeField] UITexture MonsterTexture;//モンスターのテクスチャ
	[SerializeField] GameObject ChallengeButton;
	[SerializeField] GameObject ReserveButton;
	[SerializeField] GameObject AlReservedButton;
	[SerializeField] private UILabel m_EventDailyText;

	/// <summary>
	///親のPopupEventListオブジェクト
	/// </summary>
	public PopupEventList Parent;

	/// <summary>
	///日替わり必要データ
	/// </summary>
	private WorldSeedEventInfo m_dailyInfo;

	/// <summary>
	///日替わり必要データリスト
	/// </summary>
	private List<WorldSeedEventInfo> m_dailyScheduleInfo;

	/// <summary>
	/// マップの管理オブジェクト
	/// </summary>
	private WorldMap map ;

	/// <summary>
	/// カメラを飛ばすイベント発生の場所
	/// </summary>
	private MapObject m_EventStageObject;

	/// <summary>
	/// 挑戦許可のフラグ
	/// </summary>
	private bool m_Allow = false;

	/// <summary>
	/// スケジュールモードへのデリゲート
	/// </summary>
	private System.Action setTabSucheduleAction;

	/// <summary>
	/// True unless a schedule list is supplied. It gates the map lookup in Initialize and the
	/// camera move in OpenEventQuest.
	/// </summary>
	private bool m_useMap = true;

	/// <summary>
	/// Assigned from outside. It is invoked after a server cancel succeeds, or once the result
	/// modal of a server reservation closes.
	/// </summary>
	public System.Action SetTabSucheduleAction
	{
		set {
			setTabSucheduleAction = value;
		}
	}
	//表記物
	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);

		// Sets the base-class type and priority before any data is read.
		EventType = ListPartEventBase.EVENT_TYPE_FOR_EVENTLIST.SOUL_PARADE;
		m_priorityPoint = 1.0f;
		// Every button and time label starts hidden, and the init method for the supplied data
		// turns on only the ones its mode uses.
		ChallengeButton.SetActive(false);
		ReserveButton.SetActive(false);
		AlReservedButton.SetActive(false);
		Time.gameObject.SetActive(false);//RealTimeのクラスで管理しているので0秒表記を消す
		TimeSchedule.gameObject.SetActive(false);

		m_useMap = true;
		if (data.ContainsKey("WorldDailyInfo"))
		{
			m_dailyInfo = (WorldSeedEventInfo)data["WorldDailyInfo"];
		}
		// If both keys are present, both init methods run, and the schedule list still turns the
		// map off. In that case m_Allow stays false and NoEntry is shown.
		if (data.ContainsKey("WorldDailyScheduleInfoList"))
		{
			m_dailyScheduleInfo = (List<WorldSeedEventInfo>)data["WorldDailyScheduleInfoList"];
			m_useMap = false;
		}

		if (m_useMap)
		{
			InitMapCamera();
		}

		if (m_dailyInfo != null)
		{
			InitDailyListPart();
		}

		if (m_dailyScheduleInfo != null)
		{
			InitDailyScheduleListPart();
		}
	}

	private void InitMapCamera()
	{
		map = WorldMapDataManager.Instance.WorldMapObj.GetComponent<WorldMap>();
		if (m_dailyInfo != null)
		{
			Debug.LogWarning("WorldPositionId :" + m_dailyInfo.WorldPositionId);
			m_EventStageObject = map.GetAdventMapObject(m_dailyInfo.WorldPositionId);
		}
		if (m_EventStageObject != null)
		{
			MapPath path = map.GetPathByNumber(m_EventStageObject.GetPath());

			// Entry is allowed when the stage's unlock progress does not exceed the path's
			// progress. For example, unlock progress 5 with path progress 5 gives true, and with
			// path progress 4 gives false. Without a map object, m_Allow stays false.
			m_Allow = m_EventStageObject.GetUnlockProgress() > path.GetProgress() ? false : true;
		}
	}

	//プッシュ通知　セットされてたらevent_reserved_on.png(ボタン表示)
	private void SetPushButton(bool _reserved)
	{
		if (_reserved)
		{
			ReserveButton.SetActive(false);
			AlReservedButton.SetActive(true);
		}
		else
		{
			ReserveButton.SetActive(true);
			AlReservedButton.SetActive(false);
		}
	}

	//プッシュ通知　セットされてたらevent_reserved_on.png(ボタン制御)
	private void SetPushButton()
	{
		// When schedule pushes are turned off in master data, both buttons are hidden.
		if (!masterDataManager.Instance.eventSchedulePushFlg)
		{
			ReserveButton.SetActive(false);
			AlReservedButton.SetActive(false);
			return;
		}

		// The entry counts as reserved if any push id is registered with APIAgent. Failing that,
		// it counts as reserved if any entry carries PushRecivedFlg from the server.
		if (IsSetPushIds())
		{
			SetPushButton(true);
		}
		else
		{
			bool isReserved = false;
			for (int i = 0; i < m_dailyScheduleInfo.Count; i++)
			{
				if (m_dailyScheduleInfo[i].PushRecivedFlg)
				{
					isReserved = true;
					break;
				}
			}
			SetPushButton(isReserved);
		}
	}

	/// <summary>
	/// Returns true if at least one entry's PushId is registered. It needs m_dailyScheduleInfo,
	/// which is set only in schedule mode.
	/// </summary>
	private bool IsSetPushIds()
	{
		bool isReserved = false;
		for (int i = 0; i < m_dailyScheduleInfo.Count; i++)
		{
			if (APIAgent.Instance.IsSetByPushId(m_dailyScheduleInfo[i].PushId))
			{
				isReserved = true;
			}
		}
		return isReserved;
	}


	//プッシュ通知　リザーブセット
	public void TapPushReserveButton()
	{
		if (masterDataManager.Instance.awsPushFlg)
		{
			if (Parent.IsLock)
				return;
			int awsMax = masterDataManager.Instance.awsPushRegistLimit;
			int num = masterDataManager.Instance.worldQuestData.EventScheulePushRegistNum;
			// At or above the registration limit, only an error modal appears and no request is
			// sent.
			if (num >= awsMax)
			{
				num = awsMax;
				var ParamAlert = new Dictionary<string, object>();
				ParamAlert.Add("Title", UIManager.LocalizeTitleKey("PUSH_LIMIT_ERROR"));
				ParamAlert.Add("Message", UIManager.LocalizeKey("PUSH_LIMIT_ERROR"));
				UIManager.ShowModal("ModalMessage", ParamAlert, null, false);
			}
			else
			{
				// The warning appears only until its flag is saved. The flag is saved in the
				// modal's close callback before the reservation is sent, so later taps go straight
				// to APIAccessReserve(0).
				if (!ClientDataMgr.CheckClientFlag(ClientDataMgr.DATA_ID.ANDROID_PUSH_VERIFICATION))
				{
					var ParamAlert = new Dictionary<string, object>();
					ParamAlert.Add("Title", UIManager.LocalizeTitleKey("PUSH_ANDROID_WARNING"));
					ParamAlert.Add("Message", UIManager.LocalizeKey("PUSH_ANDROID_WARNING"));
					UIManager.ShowModal("ModalMessage", ParamAlert,
					                    (x) => {
						ClientDataMgr.SetClientFlag(ClientDataMgr.DATA_ID.ANDROID_PUSH_VERIFICATION, true);
						ClientDataMgr.SaveAll();
						APIAccessReserve(0);
					});
				}
				else
					APIAccessReserve(0);
			}
		}
		else
		{
			SetPushNotification();
		}
	}


	//プッシュ通知　リザーブキャンセル
	public void TapPushCancelButton()
	{
		if (masterDataManager.Instance.awsPushFlg)
		{
			if (Parent.IsLock)
				return;

			int awsMax = masterDataManager.Instance.awsPushRegistLimit;
			int num = masterDataManager.Instance.worldQuestData.EventScheulePushRegistNum;
			// Caps the count shown in the message; for example, 12 registrations with a limit of
			// 10 are shown as 10 of 10.
			if (num > awsMax) num = awsMax;

			var ParamAlert = new Dictionary<string, object>();
			ParamAlert.Add("Title", UIManager.LocalizeTitleKey("PUSH_RELESE_CONFRMATION"));
			ParamAlert.Add("Message", UIUtil.Format(UIManager.LocalizeKey("PUSH_RELESE_CONFRMATION"), Title.text, num, awsMax));
			ParamAlert.Add("Layout", ModalMessage.Layout.TWO_BUTTON);

			UIManager.ShowModal("ModalMessage", ParamAlert, (x) =>
			{
				string response = (string)x["Response"];
				if (response.Equals("success"))
				{
					// On confirmation, locally registered pushes are cancelled on the device;
					// otherwise a server request is sent with cancel flag 1.
					if (IsSetPushIds())
					{
						CancelPushNotification();
					}
					else
					{
						APIAccessReserve(1);
					}
				}
				else
				{
					// Declining the confirmation releases the parent lock.
					Parent.IsLock = false;
				}
			});

		}
		else
		{
			CancelPushNotification();
		}
	}

	public void OnGate()
	{
		if (Parent.IsLock)
			return;

		// Records the gate tap in the return data before any camera move.
		AddToReturnData("TapToGate", true);
		MapObject eventStageObject = null;
		// Prefers the position of a scheduled event and falls back to the current-event
		// dictionary. If neither gives an object, nothing more happens and the modals stay open.
		eventStageObject = GetPosition(masterDataManager.Instance.worldQuestData.worldSeedScheduleEventInfo);
		if (eventStageObject == null)
		{
			eventStageObject = GetPosition(masterDataManager.Instance.worldQuestData.worldSeedEventInfo);
		}

		if (eventStageObject != null)
		{
			WorldMap map = WorldMapDataManager.Instance.WorldMapObj.GetComponent<WorldMap>();
			// The camera travels to the object and touches it on arrival, while all modals are
			// hidden right away.
			map.MoveCameraToObject(eventStageObject, map.DefaultZoomToPercent(), () =>
			{
				eventStageObject.ForceTouch();
			});

			UIManager.HideAllModals();
		}
	}

	//リザーブ用のコルーチン
	private IEnumerator checkPushSet()
	{
		// The registration is checked only after two frames have ended.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		//プッシュ通知登録が失敗している場合、メッセージを吐き出す
		if (!IsSetPushIds())
		{
			var ParamAlert = new Dictionary<string, object>();
			ParamAlert.Add("Title", UIManager.LocalizeTitleKey("SCHEDULE_PUSH_FAILED"));
			ParamAlert.Add("Message", UIManager.LocalizeKey("SCHEDULE_PUSH_FAILED"));
			UIManager.ShowModal("ModalMessage", ParamAlert, null, false);
		}

		// Unity's overloaded equality treats destroyed objects as null, so this skips the button
		// update if the buttons were destroyed during the wait.
		if (ReserveButton != null && AlReservedButton != null)
		{
			SetPushButton();
		}
	}

	/// <summary>
	/// スケジュールが過去または現在のものしかないかチェック
	/// </summary>
	private bool IsPastAllSeedEvent()
	{
		// Returns false if any entry's push time is still in the future (positive seconds), and
		// true for an empty list.
		bool retPast = true;
		for (int i = 0; i < m_dailyScheduleInfo.Count; i++)
		{
			if (masterDataManager.Instance.worldQuestData.GetSchedulePushSecond(m_dailyScheduleInfo[i].PushBaseSecond)>0)
			{
				retPast = false;
			}
		}
		return retPast;
	}

	//プッシュリザーブ本体
	private void SetPushNotification()
	{
		//過去のスケジュールはリザーブできない
		if (IsPastAllSeedEvent())
		{
			var ParamAlert = new Dictionary<string, object>();
			ParamAlert.Add("Title", UIManager.LocalizeTitleKey("SCHEDULE_PUSH_PAST"));
			ParamAlert.Add("Message", UIManager.LocalizeKey("SCHEDULE_PUSH_PAST"));
			UIManager.ShowModal("ModalMessage", ParamAlert, null, false);
			return;
		}

		//現在の時間からの差分秒を計算してリザーブ
		for (int i = 0; i < m_dailyScheduleInfo.Count; i++)
		{
			int pushSecond = masterDataManager.Instance.worldQuestData.GetSchedulePushSecond(m_dailyScheduleInfo[i].PushBaseSecond);
			APIAgent.Instance.LocalPushForEventSchedule(m_dailyScheduleInfo[i].PushId, pushSecond, m_dailyScheduleInfo[i].PushMessage);
		}

		StartCoroutine(checkPushSet());
	}


	//プッシュ通知　リザーブキャンセル本体
	private void CancelPushNotification()
	{
		for (int i = 0; i < m_dailyScheduleInfo.Count; i++)
		{
			APIAgent.Instance.CancelLocalPushForEventSchedule(m_dailyScheduleInfo[i].PushId);
		}
		// The button switches to unreserved right away, without waiting for any check.
		SetPushButton(false);
	}

	private void InitDailyListPart()
	{
		ChallengeButton.SetActive(true);
		Time.gameObject.SetActive(true);

		TimeAt.text = UIManager.LocalizeKey("ORDEAL_LAST_LIMIT", "あと");
		m_EventDailyText.text = UIManager.LocalizeKey("GO_TO_SOUL_GATE");

		// NoEntry is never hidden here, so when entry is allowed it keeps its prefab state.
		if (!m_Allow)
		{
			NoEntry.SetActive(true);
		}

		Title.text = QuestManager.Instance.GetNormalQuestTitle(m_dailyInfo.WorldStageId);

		long nowTime = UIUtil.GetUtcNowTime();
		// CloseTime is parsed as a number in the same unit as GetUtcNowTime. A negative difference
		// falls back to the server's RemainingSecond. For example, close 1000 and now 900 gives
		// 100, which displays as one minute.
		int timeRemaining = (int)(long.Parse(m_dailyInfo.CloseTime) - nowTime);
		timeRemaining = timeRemaining < 0 ? m_dailyInfo.RemainingSecond : timeRemaining;
		Time.text = GetTimeString(timeRemaining);
	}

	private void InitDailyScheduleListPart()
	{
		ChallengeButton.SetActive(true);
		SetPushButton();

		// The title and date come from the first schedule entry only, so the list must be
		// non-empty.
		Title.text = QuestManager.Instance.GetNormalQuestTitle(m_dailyScheduleInfo[0].WorldStageId);
		TimeSchedule.gameObject.SetActive(true);
		TimeSchedule.text = ConvertTimeStampToYearMonth(m_dailyScheduleInfo[0].OpenTime.ToString());	//Schedule.OpenTimeから発生日を作成
		TimeAt.text = UIManager.LocalizeKey("ORDEAL_SCHEDULE", "開催予定");

		// Looks for a valid current server event whose stage matches any scheduled stage. Both
		// loops stop at the first match, and the result picks the button text.
		bool isScheduleToGate = false;
		Dictionary<int, WorldSeedEventInfo> serverEventInfo = masterDataManager.Instance.worldQuestData.worldSeedEventInfo;
		if (serverEventInfo != null && serverEventInfo.Count > 0)
		{
			foreach (var item in serverEventInfo)
			{
				var w = item.Value;
				if (w.IsValid)
				{
					foreach (var s in m_dailyScheduleInfo)
					{
						if (w.WorldStageId == s.WorldStageId)
						{
							isScheduleToGate = true;
							break;
						}
					}
				}
				if (isScheduleToGate) break;
			}
		}

		if (isScheduleToGate)
		{
			m_EventDailyText.text = UIManager.LocalizeKey("CRYSTAL_FORCE_OPEN_NOW");
		}
		else
		{
			m_EventDailyText.text = UIManager.LocalizeKey("SOUL_GATE_NOW_OPEN");
		}
	}

	/// <summary>
	/// Moves the camera only in map mode, but hides the parent in every mode, without waiting for
	/// the camera.
	/// </summary>
	public void OpenEventQuest()
	{
		if (m_useMap)
		{
			map.MoveCameraToObject(m_EventStageObject, map.DefaultZoomToPercent(), () =>
			{
				// Touches the stage when a current event exists even if entry is not allowed, as long
				// as a map object stands for it.
				if (m_EventStageObject != null && (m_dailyInfo != null || m_Allow))
				{
					m_EventStageObject.ForceTouch();
				}
			});
		}
		Parent.Hide();
	}

	/// <summary>
	/// Picks one unit for the whole value. More than 24 hours gives whole days, 1 to 24 hours gives
	/// hours, under an hour gives minutes, and under a minute gives seconds. For example, 90000
	/// gives 1 day, 86400 gives 24 hours and 59 gives 59 seconds. A negative input truncates to
	/// zero hours and minutes, so it prints its own negative seconds.
	/// </summary>
	public static string GetTimeString(int time)
	{
		string retString = string.Empty;
		int hour = time / 3600;
		if (hour > 24)
		{
			int day = hour / 24;
			retString = day.ToString() + UIManager.LocalizeKey("ORDEAL_TIME1", "日");
		}
		else
		{
			if (hour <= 0)
			{
				int minutes = time / 60;
				retString = minutes.ToString() + UIManager.LocalizeKey("ORDEAL_TIME2", "分");
				if (minutes <= 0)
				{
					retString = time.ToString() + UIManager.LocalizeKey("ORDEAL_TIME4", "秒");
				}
			}
			else
			{
				retString = hour.ToString() + UIManager.LocalizeKey("ORDEAL_TIME3", "時間");
			}
		}

		return retString;
	}

	private string ConvertTimeStampToYearMonth(string TimeStamp)
	{
		// long.Parse throws on non-numeric text. The timestamp is shown as a local date in
		// yyyy/MM/dd form.
		return GlobalTime.GetLocalDateFromUnixTimestamp(long.Parse(TimeStamp)).ToString("yyyy/MM/dd");
	}

	//プッシュ通知をセット
	private void APIAccessReserve(int _cancelFlg = 0)
	{
		Parent.IsLock = true;
		APIAccessParameter param = new APIAccessParameter();
		List<Dictionary<string, long>> exDataList = new List<Dictionary<string, long>>();
		foreach (WorldSeedEventInfo e in m_dailyScheduleInfo)
		{
			Dictionary<string, long> exData = new Dictionary<string, long>();
			exData.Add("exType", 30);
			exData.Add("exValue", e.PushId);//ここにプッシュID
			exData.Add("stageId", e.WorldStageId);
			exData.Add("openTime", e.OpenTime);
			exData.Add("cancelFlg", _cancelFlg);
			exDataList.Add(exData);
		}

		param.m_parameterDictionary = new Dictionary<string, object>();
		param.m_parameterDictionary["ExData"] = exDataList;

		if (_cancelFlg == 0)
		{
			APIAgent.Instance.Access(APIAccessId.ID.WORLD_EVENT_SCHEDULE_PUSH_RESERVATION, this, "ReserveSuccess", "ReserveError", param, false);
		}
		else
		{
			APIAgent.Instance.Access(APIAccessId.ID.WORLD_EVENT_SCHEDULE_PUSH_RESERVATION, this, "ReservedSuccess", "ReserveError", param, false);
		}
	}

	/// <summary>
	/// Success path for a server cancel: it switches tabs directly, with no message.
	/// </summary>
	private void ReservedSuccess()
	{
		if (setTabSucheduleAction != null)
		{
			setTabSucheduleAction();
		}
	}

	//リザーブ成功
	private void ReserveSuccess()
	{
		// Same capped count as in the cancel confirmation, shown in the completion message.
		int awsMax = masterDataManager.Instance.awsPushRegistLimit;
		int num = masterDataManager.Instance.worldQuestData.EventScheulePushRegistNum;
		if (num > awsMax) num = awsMax;

		var ParamAlert = new Dictionary<string, object>();
		ParamAlert.Add("Title", UIManager.LocalizeTitleKey("PUSH_RESERVE_END"));
		ParamAlert.Add("Message", UIUtil.Format(UIManager.LocalizeKey("PUSH_RESERVE_END"), Title.text, num, awsMax));
		UIManager.ShowModal("ModalMessage", ParamAlert, (x) =>
		{
			if (setTabSucheduleAction != null)
			{
				setTabSucheduleAction();
			}
		});
	}

	//リザーブ失敗
	private void ReserveError()
	{
		Parent.IsLock = false;
	}


	//今開催しているイベントがあるか判定してかつScheduleエリアに位置するservrInfoを返す
	private MapObject GetPosition(Dictionary<int, WorldSeedEventInfo> seedInfo)
	{
		// Only the first entry in the dictionary's enumeration order is used, and a null or empty
		// dictionary returns null.
		WorldMap map = WorldMapDataManager.Instance.WorldMapObj.GetComponent<WorldMap>();
		MapObject eventStageObject = null;
		if (seedInfo != null && seedInfo.Count > 0)
		{
			foreach (var item in seedInfo)
			{
				eventStageObject = map.GetAdventMapObject(item.Value.WorldPositionId);
				break;
			}
		}
		return eventStageObject;
	}
}
