/*
 * Drives a reserve/reserved button pair for push notifications tied to a list of
 * WorldSeedEventInfo schedule entries. SetButtonData must be called first: it stores the caller's
 * callbacks and the schedule list, picks which button is visible and caches the stage title used
 * in messages. When masterDataManager.Instance.awsPushFlg is set, taps go through confirmation
 * modals and a WORLD_EVENT_SCHEDULE_PUSH_RESERVATION request whose success or error handler is
 * chosen by name. Otherwise local notifications are scheduled or cancelled for each entry directly
 * on the device. isButtonLock is set while a request is in flight, and each change made to it here
 * is reported to the parent through CallbackSetParentBool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 予約ボタンイベント制御用クラス(MonoBehaviour)
/// </summary>
public class ReserveButtonEvents : MonoBehaviour
{
	#region -> 共通パラメータ

		/// <summary>
		/// Reassigned to SOULGATE at the start of every SetButtonData call, so both the switch
		/// there and the one in APIAccessReserve take the SOULGATE branch after setup.
		/// </summary>
		private RESEARVE_TYPE e_ReserveType = RESEARVE_TYPE.SOULGATE;

	#endregion

	// ---------------------------------------------------------

	#region -> UIパーツ関係

		/// <summary>
		/// 挑戦するボタンオブジェクト
		/// </summary>
		[SerializeField] UIButton buttonChallenge = null;
		/// <summary>
		/// 予約するボタンオブジェクト
		/// </summary>
		[SerializeField] UIButton buttonResearve = null;
		/// <summary>
		/// 予約済みボタンオブジェクト
		/// </summary>
		[SerializeField] UIButton buttonResearved = null;

	#endregion

	// ---------------------------------------------------------

	#region -> private変数

		/// <summary>
		/// 通信後コールバック変数
		/// </summary>
		private System.Action CallbackReserveApiFinish;
		/// <summary>
		/// 親へのボタン状態通知用コールバック変数
		/// </summary>
		private System.Action<bool> CallbackSetParentBool;
		/// <summary>
		/// イベント画面へのジャンプ通知用コールバック変数
		/// </summary>
		private System.Action CallbackToEvent;
		/// <summary>
		/// ステージ名保存用変数
		/// </summary>
		private string titleText;
		/// <summary>
		/// ボタンロック用フラグ
		/// </summary>
		public bool isButtonLock = false;

	#endregion

	#region -> ソウルゲート用のデータ

		/// <summary>
		/// 日付情報(WorldDailyScheduleInfo)のリスト
		/// </summary>
		private List<WorldSeedEventInfo> m_dailyScheduleInfo;

	#endregion

	#region -> イベント用のデータ

		/// <summary>
		/// プッシュ通知用キー
		/// </summary>
		private int m_pushId;
		/// <summary>
		/// ステージIDが何を表すかはプッシュ情報(WorldDailyScheduleInfo)に準拠
		/// </summary>
		private int m_stageId;

	#endregion

	#region -> その他の便利メソッド群

		/// <summary>
		/// 予約ボタンのタップイベント設定メソッド
		/// </summary>
		/// <param name="data">メソッド呼び出し用のデータリスト</param>
		/// <param name="callbackFunction">コールバックメソッド</param>
		public void SetButtonData(Dictionary<string,object> data,System.Action callbackFunction = null, System.Action<bool> callbackSetButtonBool = null, System.Action callbackToEvent = null)
		{
			// Only non-null callbacks replace the stored ones, so a later call that omits them
			// keeps the earlier ones; CallbackToEvent, by contrast, is overwritten even with null.
			if(callbackFunction != null)
			{
				this.CallbackReserveApiFinish = callbackFunction;
			}
			if(callbackSetButtonBool != null)
			{
				this.CallbackSetParentBool = callbackSetButtonBool;
			}
			this.CallbackToEvent = callbackToEvent;
			e_ReserveType = RESEARVE_TYPE.SOULGATE;

			switch(e_ReserveType)
			{
			case RESEARVE_TYPE.EVENT:
				break;
			case RESEARVE_TYPE.SOULGATE:
				// Without this key, m_dailyScheduleInfo keeps whatever a previous call left, which
				// may be null.
				if(data.ContainsKey("WorldDailyScheduleInfoList"))
				{
					this.m_dailyScheduleInfo = (List<WorldSeedEventInfo>)data["WorldDailyScheduleInfoList"];
				}
				break;
			}

			// UIを有効状態で予約ボタンが押されているか外部から判定してON/OFF設定
			this.SetPushButton();

			// The title comes from the first entry only, so a non-null list must hold at least one
			// entry.
			if(m_dailyScheduleInfo != null){
				titleText = QuestManager.Instance.GetNormalQuestTitle(m_dailyScheduleInfo[0].WorldStageId);
			}
		}

		/// <summary>
		/// 予約ボタンをタップされた時の処理
		/// </summary>
		public void TapPushReserveButton()
		{
			// awsPushFlg selects between a server reservation and scheduling local notifications
			// on the device through SetPushNotification.
			if(masterDataManager.Instance.awsPushFlg)
			{
				// Ignores taps while a reservation request is running; the lock is released by the
				// API handlers or by declining the cancel modal.
				if(this.isButtonLock == true)
				{
					return;
				}

				int reserveLimit  = masterDataManager.Instance.awsPushRegistLimit;
				int reserveNum    = masterDataManager.Instance.worldQuestData.EventScheulePushRegistNum;
				// Uses >= so reaching the limit already blocks a new reservation: with a limit of
				// 5 and 5 registered, the limit modal shows 5 and no request is sent. Clamping
				// only matters when the count exceeds the limit; for example, 7 is shown as 5.
				if(reserveNum >= reserveLimit)
				{
					reserveNum = reserveLimit;
					Dictionary<string,object> dic = new Dictionary<string, object>();
					dic.Add("Message",UIManager.LocalizeKey("RESERVE_LIMIT_TEXT"));
					dic.Add("IsLimit",true);
					dic.Add("StageName",this.titleText);
					dic.Add("ReserveNum",reserveNum.ToString());
					UIManager.ShowModal("ModalReserveMessage",dic,(x) =>
					{
						// The modal reports the player's choice through its result dictionary;
						// only the presence of EventList triggers the jump, and any other close
						// just ends here.
						if(x.ContainsKey("EventList"))
						{
							if(this.CallbackToEvent != null)
							{
								this.CallbackToEvent();
							}
						}
					});
					return;
				}

				// On the first reservation on this client, the explanation modal is shown once;
				// the flag is set and saved when it closes, so later taps go straight to
				// APIAccessReserve.
				if(ClientDataMgr.CheckClientFlag(ClientDataMgr.DATA_ID.ANDROID_PUSH_VERIFICATION) == false)
				{
					Dictionary<string,object> dic = new Dictionary<string, object>();
					dic.Add("Message",UIManager.LocalizeKey("RESERVE_END_TEXT"));
					dic.Add("StageName",this.titleText);
					dic.Add("ReserveNum",reserveNum.ToString());
					UIManager.ShowModal("ModalReserveMessage",dic,(x) =>
					{
						ClientDataMgr.SetClientFlag(ClientDataMgr.DATA_ID.ANDROID_PUSH_VERIFICATION,true);
						ClientDataMgr.SaveAll();
						this.APIAccessReserve();
					});
				}
				else
				{
					this.APIAccessReserve();
				}
			}
			else
			{
				//プッシュ通知設定
				this.SetPushNotification();
			}

		}

		/// <summary>
		/// 予約済みボタンをタップされた時の処理
		/// </summary>
		public void TapPushCancelButton()
		{

			if(masterDataManager.Instance.awsPushFlg)
			{
				if(this.isButtonLock == true)
				{
					return;
				}

				int reserveLimit    = masterDataManager.Instance.awsPushRegistLimit;
				int reserveNum      = masterDataManager.Instance.worldQuestData.EventScheulePushRegistNum;
				// Clamped with > here, unlike the >= check in TapPushReserveButton, because the
				// value only bounds the count shown in the message; cancelling is allowed at or
				// over the limit.
				if(reserveNum > reserveLimit){
					reserveNum = reserveLimit;
				}
				Dictionary<string,object> dic = new Dictionary<string, object>();
				dic.Add("Title",UIManager.LocalizeTitleKey("PUSH_RELESE_CONFRMATION"));
				// Fills the localized template with the stage title, the registered count and the
				// limit, in that order.
				dic.Add("Message",UIUtil.Format( UIManager.LocalizeKey("PUSH_RELESE_CONFRMATION") , titleText , reserveNum , reserveLimit ));
				dic.Add("Layout",ModalMessage.Layout.TWO_BUTTON);
				UIManager.ShowModal("ModalMessage",dic,(x) =>
				{
					string Response = (string)x["Response"];
					if( Response.Equals("success") ){
						// If any local push is scheduled for these entries, cancellation happens
						// on the device; otherwise the server reservation is cancelled with
						// cancelFlg 1.
						if( IsSetPushIds() ){
							this.CancelPushNotification();
						}
						else{
							this.APIAccessReserve( 1 );
						}
					}
					else{
						// Any response other than success unlocks the button and notifies the
						// parent.
						this.isButtonLock = false;
						if(this.CallbackSetParentBool != null){
							this.CallbackSetParentBool(this.isButtonLock);
						}
					}
				});
			}
			else
			{
				//プッシュ通知解除
				this.CancelPushNotification();
			}

		}

		/// <summary>
		/// 予約通信用メソッド
		/// </summary>
		private void APIAccessReserve(int _cancelFlg = 0)
		{
			// Locks before building the request, so repeated taps return early until a handler
			// releases the lock.
			this.isButtonLock = true;
			if(this.CallbackSetParentBool != null)
			{
				this.CallbackSetParentBool(this.isButtonLock);
			}

			APIAccessParameter parameter = new APIAccessParameter();
			parameter.m_parameterDictionary = new Dictionary<string, object>();
			List<Dictionary<string, long>> pushInfoList = new List<Dictionary<string, long>>();
			switch(e_ReserveType)
			{
			case RESEARVE_TYPE.SOULGATE:
				// Builds one ExData record per schedule entry, all with the same cancelFlg, so
				// reserving or cancelling always covers the whole list; m_dailyScheduleInfo must
				// already be set by SetButtonData.
				foreach( WorldSeedEventInfo eventInfo in this.m_dailyScheduleInfo )
				{
					Dictionary<string, long> dic = new Dictionary<string, long>();
					dic.Add("exType",  (long)30 );
					dic.Add("exValue", (long)eventInfo.PushId );
					dic.Add("stageId", (long)eventInfo.WorldStageId );
					dic.Add("openTime", (long)eventInfo.OpenTime );
					dic.Add("cancelFlg", (long)_cancelFlg );
					pushInfoList.Add(dic);
				}
				parameter.m_parameterDictionary["ExData"] = pushInfoList;
				break;
			case RESEARVE_TYPE.EVENT:
				Dictionary<string, long> dicev = new Dictionary<string, long>();
				dicev.Add("exValue", (long)this.m_pushId);
				dicev.Add("stageId", (long)this.m_stageId);
				dicev.Add("cancelFlg",(long)_cancelFlg );
				pushInfoList.Add(dicev);
				parameter.m_parameterDictionary["ExData"] = pushInfoList;
				break;
			}

			// Handlers are passed to APIAgent by name as strings, so renaming ReserveSuccess,
			// ReservedSuccess or ReserveError requires changing these literals. A reserve (0) ends
			// in ReserveSuccess and a cancel (1) in ReservedSuccess; both share ReserveError.
			if(_cancelFlg == 0){
				APIAgent.Instance.Access(APIAccessId.ID.WORLD_EVENT_SCHEDULE_PUSH_RESERVATION, this, "ReserveSuccess","ReserveError",parameter);
			}
			else{
				APIAgent.Instance.Access(APIAccessId.ID.WORLD_EVENT_SCHEDULE_PUSH_RESERVATION, this, "ReservedSuccess","ReserveError",parameter);
			}
		}

		/// <summary>
		/// 予約済みの解除通信が成功後に呼ばれるコールバック
		/// </summary>
		private void ReservedSuccess()
		{
			// The finish callback runs before the lock is cleared and reported.
			if(this.CallbackReserveApiFinish != null)
			{
				this.CallbackReserveApiFinish();
			}
			this.isButtonLock = false;
			if(this.CallbackSetParentBool != null)
			{
				this.CallbackSetParentBool(this.isButtonLock);
			}
		}

		/// <summary>
		/// 予約通信が成功後に呼ばれるコールバック
		/// </summary>
		private void ReserveSuccess()
		{
			// Same clamp as in TapPushCancelButton, used only for the displayed count.
			int reserveLimit    = masterDataManager.Instance.awsPushRegistLimit;
			int reserveNum      = masterDataManager.Instance.worldQuestData.EventScheulePushRegistNum;
			if(reserveNum > reserveLimit){
				reserveNum = reserveLimit;
			}
			Dictionary<string,object> dic = new Dictionary<string, object>();
			dic.Add("Message",UIManager.LocalizeKey("RESERVE_END_TEXT"));
			dic.Add("StageName",this.titleText);
			dic.Add("ReserveNum",reserveNum.ToString());
			UIManager.ShowModal("ModalReserveMessage",dic,(x) =>
			{
				// Choosing EventList jumps through CallbackToEvent without calling the finish
				// callback or clearing isButtonLock; every other close finishes and unlocks.
				if(x.ContainsKey("EventList"))
				{
					if(this.CallbackToEvent != null)
					{
						this.CallbackToEvent();
					}
				}else{
					if(this.CallbackReserveApiFinish != null)
					{
						this.CallbackReserveApiFinish();
					}
					this.isButtonLock = false;
					if(this.CallbackSetParentBool != null)
					{
						this.CallbackSetParentBool(this.isButtonLock);
					}
					return;
				}
			});
		}

		/// <summary>
		/// 予約通信が失敗した時に呼ばれるコールバック
		/// </summary>
		private void ReserveError()
		{
			// A failed request only unlocks; the buttons keep their current visibility.
			this.isButtonLock = false;
			if(this.CallbackSetParentBool != null)
			{
				this.CallbackSetParentBool(this.isButtonLock);
			}
		}

		private void SetPushNotification()
		{
			// If every entry's push time has already passed, nothing is scheduled and a notice is
			// shown instead.
			if( this.IsPastAllSeedEvent() )
			{
				// ----------
				// すべてのID重に設定なし
				// ----------
				// スケジュールを過ぎた旨をメッセージ表示し全て終了
				Dictionary<string,object> ParamAlert = new Dictionary<string, object>();
				ParamAlert.Add("Title",UIManager.LocalizeTitleKey("SCHEDULE_PUSH_PAST"));
				ParamAlert.Add("Message",UIManager.LocalizeKey("SCHEDULE_PUSH_PAST"));
				UIManager.ShowModal("ModalMessage",ParamAlert,null);
				return;
			}

			for( int i=0 ; i < this.m_dailyScheduleInfo.Count ; i++ )
			{
				// Each entry is scheduled under its own PushId with a delay computed from
				// PushBaseSecond, and IsSetPushIds and CancelPushNotification look up the same
				// ids.
				int SetSecond = masterDataManager.Instance.worldQuestData.GetSchedulePushSecond( this.m_dailyScheduleInfo[i].PushBaseSecond );
				APIAgent.Instance.LocalPushForEventSchedule( this.m_dailyScheduleInfo[i].PushId , SetSecond , this.m_dailyScheduleInfo[i].PushMessage );
			}

			// Verification is deferred to a coroutine rather than done immediately after
			// scheduling.
			StartCoroutine(checkPushSet());
		}

		/// <summary>
		/// Shows exactly one of the reserve and reserved buttons; unassigned references are
		/// skipped.
		/// </summary>
		private void SetPushButton( bool _reserved)
		{
			if( _reserved ){
				if(this.buttonResearve) {this.buttonResearve.gameObject.SetActive(false);}
				if(this.buttonResearved){this.buttonResearved.gameObject.SetActive(true);}
			}
			else{
				if(this.buttonResearve) {this.buttonResearve.gameObject.SetActive(true);}
				if(this.buttonResearved){this.buttonResearved.gameObject.SetActive(false);}
			}
		}

		private void SetPushButton()
		{
			// The reserved state wins if any local push is scheduled; otherwise the PushRecivedFlg
			// of any entry decides. With a null list both checks fail and the reserve button is
			// shown.
			if( this.IsSetPushIds() ){
				this.SetPushButton( true );
				return;
			}

			bool checkFlg = false;
			if(this.m_dailyScheduleInfo != null)
			{
				for( int i=0 ; i < this.m_dailyScheduleInfo.Count ; i++ )
				{
					if(this.m_dailyScheduleInfo[i].PushRecivedFlg == true)
					{
						checkFlg = true;
						break;
					}
				}
			}
			this.SetPushButton( checkFlg );
		}

		private bool IsSetPushIds()
		{
			// True when at least one entry's PushId is scheduled; the loop does not stop early,
			// and a null or empty list gives false.
			bool result = false;
			if(this.m_dailyScheduleInfo != null)
			{
				for( int i=0 ; i < this.m_dailyScheduleInfo.Count ; i++ )
				{
					if(APIAgent.Instance.IsSetByPushId( this.m_dailyScheduleInfo[i].PushId )){
						result = true;
					}
				}
			}
			return result;
		}

		private void CancelPushNotification()
		{
			for( int i=0 ; i < this.m_dailyScheduleInfo.Count ; i++ )
			{
				// Cancels every entry's local push, then shows the reserve button; isButtonLock is
				// not changed here.
				APIAgent.Instance.CancelLocalPushForEventSchedule( this.m_dailyScheduleInfo[i].PushId );
			}
			this.SetPushButton( false );
			if(this.CallbackReserveApiFinish != null)
			{
				this.CallbackReserveApiFinish();
			}
		}

		private bool IsPastAllSeedEvent()
		{
			// Starts as true, so an empty list counts as all past; any entry with a remaining
			// delay above zero makes it false. For example, delays of -30 and 120 seconds give
			// false.
			bool result = true;
			for( int i=0 ; i < this.m_dailyScheduleInfo.Count ; i++ )
			{
				if( masterDataManager.Instance.worldQuestData.GetSchedulePushSecond( this.m_dailyScheduleInfo[i].PushBaseSecond ) > 0 ){
					result = false;
				}
			}
			return result;

		}

		/// <summary>
		/// プッシュ通知が設定できているかを確認し問題があればメッセージ
		/// </summary>
		IEnumerator checkPushSet()
		{
			// Waits for two end-of-frame points before reading back the scheduled ids.
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			// The failure message appears only when none of the PushIds reads back as scheduled.
			if(  this.IsSetPushIds() == false ){
				Dictionary<string,object> ParamAlert = new Dictionary<string, object>();
				ParamAlert.Add("Title",UIManager.LocalizeTitleKey("SCHEDULE_PUSH_FAILED"));
				ParamAlert.Add("Message",UIManager.LocalizeKey("SCHEDULE_PUSH_FAILED"));
				UIManager.ShowModal("ModalMessage",ParamAlert,null);
			}

			//バグ回避として1フレーム回しました
			if(this.buttonResearve != null)
			{
				// Refreshes the button pair after the check; this is skipped when the reserve
				// button reference is unassigned.
				this.SetPushButton();
			}
		}

	#endregion

	/// <summary>
	/// 予約ボタンタップ時のタイプ判定用
	/// </summary>
	public enum RESEARVE_TYPE
	{
		/// <summary>ワールドのソウルゲートタイプ</summary>
		SOULGATE,
		/// <summary>イベント画面のチャレンジボタンタイプ</summary>
		EVENT
	}
}
