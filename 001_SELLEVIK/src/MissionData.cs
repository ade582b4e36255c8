/*
 * Holds the client's mission state: the mission list, several notification queues, the rewards
 * from mission prizes, and the local times at which time-limited missions were last checked. The
 * notification getters check each queued notification against missionList by mission id and event
 * type. From the clear queue they count or return only cleared missions; from the new queue, only
 * uncleared ones, and the new-notification getters also drop expired missions. Notifications that
 * fail these checks are logged and skipped. Expiry is judged by aging a mission's remainingSecond
 * by the time passed since limitationList, so the results depend on the stamp set through
 * SetLimitationTimeList. Other lookups filter missionList by category, destination type, popup
 * type or prize category.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MissionData
{
	//--------------------------------------------------------------------------------
	// メンバ変数
	//--------------------------------------------------------------------------------

	// とりあえず定数用意
	public const int TOWER_EVENT_TYPE = 11;						// 賢者の塔
	public const int MY_MONSTER_MISSION_CATEGORY = 26;			// 自分のモンスター強化ミッション
	public const int SECOND_MONSTER_MISSION_CATEGORY = 58;		// 最初のページに出るミッション（ユーザの進行状況に関係の無いミッション
	public const int CM_MISSION_DESTINATION_TYPE = 21;			// CMミッション
	public const int GRADE_MISSION_DESTINATION_TYPE = 25;		// グレードミッション

	/// <summary>
	/// Mission category ids the client treats specially.
	/// </summary>
	public enum MISSION_NOMAL_ID
	{
		BACKUP = 972,	// クラウドバックアップ (PopupMissionChallenge.cloudBackupMissionCategoryId)
	}
	//--------------------------------------------------------------------------------
	// プロパティ
	//--------------------------------------------------------------------------------
	public int missionNum { get; private set; }					// 新規通知数
	/// <summary>
	/// Every lookup below works from this list. A notification whose mission id and event type pair
	/// is missing here is treated as invalid.
	/// </summary>
	public List<MissionListData> missionList = new List<MissionListData>();		 // ミッションリストデータ
	private List<IMissionRewardMonster> _RewardMonsterList = new List<IMissionRewardMonster>();		 // ミッション報酬で得た召喚石リスト
	public List<MissionNotification> missionNewReservedList = new List<MissionNotification>();		// ミッション新規発生通知
	public List<MissionNotification> missionListWindowNewReadList = new List<MissionNotification>();// ミッション起動時にミッション1軒目が新規ミッション・または一定時間クリアの場合表示するなるミッションデータは本リストへ			
	public List<MissionNotification> missionNotificationList = new List<MissionNotification>();	// ミッションクリア通知リスト
	/// <summary>
	/// getMissionNewNotification empties this queue after reading it, while the tower-only getter
	/// and the count leave it as it is.
	/// </summary>
	public List<MissionNotification> missionNewNotificationList = new List<MissionNotification>();	// ミッション新規発生通知
	public List<LimitationMission> limitationMission = new List<LimitationMission>();			// 期限付きミッションのリボンと残り時間
	public MissionNotification myMonsterMissionBtn;												// 自分のモンスター強化ボタンのミッション
	public List<MissionRewardSelectData> missionRewardSelectDataList = new List<MissionRewardSelectData>();		// ミッション報酬召喚石選択リスト
	public DateTime limitationTimeWorld { get; private set; }									// TOPに戻ったときの期限付きミッションのチェック時間
	/// <summary>
	/// IsMissionTimeOut ages remaining seconds from this time. Until SetLimitationTimeList is
	/// called it holds the default DateTime value.
	/// </summary>
	public DateTime limitationList { get; private set; }										// ミッションリスト画面更新時の期限付きミッションのチェック時間
	public int currentCount{ get; private set; }												// 現在の進行度
	/// <summary>
	/// Raised by SetBadgeDirty; nothing in this class lowers it.
	/// </summary>
	public bool MissionBadgeDirtyFlg;															// ミッションのバッジを表示に再検査を行うか
	public GachaResultData[] newMonster = new GachaResultData[0];								// ミッション報酬で新しく得たモンスター
	public GachaLimiteBreakData[] soulMonster = new GachaLimiteBreakData[0];					// ミッション報酬で魂が上がったモンスター
	public int[] orbMonster = new int[0];														// ミッション報酬で魂の指輪が上がったモンスター
	/// <summary>
	/// Flattens the SoulOverItems of every reward monster into one new list, skipping null monsters
	/// and null item lists. The result is empty, never null.
	/// </summary>
	public System.Collections.Generic.List<AssetData> MonsterPrizeList
	{
		get
		{
			var list = new System.Collections.Generic.List<AssetData>();
			if (RewardMonsterList == null)
			{
				return list;
			}
			foreach (var mosnter in RewardMonsterList)
			{
				if (mosnter == null)
				{
					continue;
				}
				if (mosnter.SoulOverItems == null)
				{
					continue;
				}
				list.AddRange(mosnter.SoulOverItems);
			}
			return list;
		}
	}
	public int ArenaMissionRewardCount
	{
		get;
		set;
	}

	public bool HasArenaMissionReward
	{
		get
		{
			// True for any positive count; zero or a negative count means there is no arena
			// reward.
			return this.ArenaMissionRewardCount > 0;
		}
	}

	/// <summary>
	/// Raw int set by SetRegistStatus; REGIST_STATUS below lists the values 0 to 2.
	/// </summary>
	public int missionRegistStatus
	{
		get;
		private set;
	}

	/// <summary>
	/// ミッション報酬モンスターリスト
	/// </summary>
	public System.Collections.Generic.List<IMissionRewardMonster> RewardMonsterList
	{
		// Returns the private list itself, so callers add and remove reward monsters through this
		// reference.
		get { return _RewardMonsterList; }
	}

	/// <summary>
	/// Keeps the monsters a mission prize gave, split as the gacha reply splits them (new, soul up,
	/// orb), for the confirm window to show the first.
	/// </summary>
	public void SetPrizeMonster(response_GACHA_PLAY monsterDrop)
	{
		newMonster = monsterDrop.CreateGachaResultData();
		soulMonster = monsterDrop.CreateGachaLimiteBreakData();
		// A null orb result becomes an empty array, so orbMonster is never null after this call.
		// The other two fields take whatever the response builds.
		orbMonster = monsterDrop.CreateGachaOrbData() ?? new int[0];
	}

	//--------------------------------------------------------------------------------
	// ミッション結果表示画面の通知に入れるべきクリア通知があるかどうか
	//--------------------------------------------------------------------------------
	public int showNotificationDataListCount()
	{
		// Sum of the two checked counts below, so invalid notifications in either queue are left
		// out of the total.
		return GetClearNotificationDataListCount() + GetNewNotificationDataListCount();
	}

	//--------------------------------------------------------------------------------
	// クリア通知の入ってるリストの数を返す （マイページに表示するクリアパネルの数)
	//--------------------------------------------------------------------------------
	public int GetClearNotificationDataListCount()
	{
		int clearMissionListCount = 0;
		if (missionNotificationList.Count > 0)
		{
			foreach (MissionNotification mn in missionNotificationList)
			{
				// A clear notification counts only if its mission still exists and is cleared. For
				// example, three queued notifications with one for a mission no longer in the list
				// gives 2.
				if(IsContainMissionList(mn) && IsClearMissionByMissionId( mn.missionId , mn.eventType ) )
				{
					clearMissionListCount++;
				}
				else
				{
					Debug.LogWarning("クリアミッション通知が不正、リストに存在していないか、クリアしていない　missionId;" + mn.missionId + "  eventType:" + mn.eventType);
				}
			}
		}
		return clearMissionListCount;
	}

	//--------------------------------------------------------------------------------
	// 新規通知の入ってるリストの数を返す（マイページに表示する新規発生バーの数)
	//--------------------------------------------------------------------------------
	public int GetNewNotificationDataListCount()
	{
		int clearMissionListCount = 0;
		if (missionNewNotificationList.Count > 0)
		{
			foreach (MissionNotification mn in missionNewNotificationList )
			{
				// The opposite test: the mission must exist and must not be cleared yet. Expiry is
				// not checked here, unlike in getMissionNewNotification.
				if(IsContainMissionList(mn) && !IsClearMissionByMissionId( mn.missionId , mn.eventType ) )
				{
					clearMissionListCount++;
				}
				else
				{
					Debug.LogWarning("新規ミッション通知が不正、リストに存在していないか、クリアしている　missionId;" + mn.missionId + "  eventType:" + mn.eventType);
				}
			}
		}
		return clearMissionListCount;
	}

	//--------------------------------------------------------------------------------
	// 自分のモンスターミッションカテゴリ返す
	//--------------------------------------------------------------------------------
	public int getMY_MONSTER_MISSION_CATEGORY()
	{
		// Instance wrappers that return the constants declared above.
		return MY_MONSTER_MISSION_CATEGORY;
	}

	//--------------------------------------------------------------------------------
	// セカンドモンスターミッションカテゴリ返す
	//--------------------------------------------------------------------------------
	public int getSECOND_MONSTER_MISSION_CATEGORY()
	{
		return SECOND_MONSTER_MISSION_CATEGORY;
	}

	//--------------------------------------------------------------------------------
	// CMミッションカテゴリ返す
	//--------------------------------------------------------------------------------
	public int getCM_MISSION_DESTINATION_TYPE()
	{
		return CM_MISSION_DESTINATION_TYPE;
	}

	//--------------------------------------------------------------------------------
	// グレードミッション返す
	//--------------------------------------------------------------------------------
	public int getGRADE_MISSION_DESTINATION_TYPE()
	{
		return GRADE_MISSION_DESTINATION_TYPE;
	}

	//--------------------------------------------------------------------------------
	// バッジの表示チェックを行うを設定
	//--------------------------------------------------------------------------------
	public void SetBadgeDirty()
	{
		MissionBadgeDirtyFlg = true;
	}

	//--------------------------------------------------------------------------------
	// 次のクリア通知を取ってくる クリアミッションだけ通知させる、新規を取ってはダメ
	//--------------------------------------------------------------------------------
	public MissionNotification getMissionClearNotification()
	{
		// Returns a copy of the first valid clear notification and leaves the queue unchanged.
		// Repeated calls therefore give the same mission until the queue is changed elsewhere.
		if(missionNotificationList.Count == 0)
		{
			return null;
		}
		foreach (MissionNotification mn in missionNotificationList )
		{
			if(IsContainMissionList(mn) && IsClearMissionByMissionId( mn.missionId , mn.eventType ) )
			{
				return new MissionNotification( mn.eventType , mn.missionId );
			}
			else
			{
				Debug.LogWarning("クリアミッション通知が不正、リストに存在していないか、クリアしていない　missionId;" + mn.missionId + "  eventType:" + mn.eventType);
			}
		} 
		// Also null when every queued entry fails the check.
		return null;
	}

	//--------------------------------------------------------------------------------
	// 次の新規通知を取ってくる
	//--------------------------------------------------------------------------------
	public List<MissionNotification> getMissionNewNotification()
	{
		if(missionNewNotificationList.Count == 0 )
		{
			return null;
		}
		List<MissionNotification> featureNotificationList = new List<MissionNotification>();
		foreach (MissionNotification mn in missionNewNotificationList )
		{
			// A notification is kept only if its mission exists, is not cleared and has not timed
			// out. The original objects are returned, not copies.
			if(IsContainMissionList(mn) && !IsClearMissionByMissionId( mn.missionId , mn.eventType ) )
			{
				// 新規でそのミッションが時間切れじゃないなら
				if( IsMissionTimeOut( mn.missionId , mn.eventType ) )
				{
					Debug.LogWarning("ミッションが時間切れなので、新規ミッション発生の通知リストに入れない　missionId;" + mn.missionId + "  eventType:" + mn.eventType);
				}
				else
				{
					featureNotificationList.Add(mn);					
				}
			}
			else
			{
				Debug.LogWarning("新規ミッション通知が不正、リストに存在していないか、クリアしている　missionId;" + mn.missionId + "  eventType:" + mn.eventType);
			}
		}
		// 新規待機リスト処理済みなので、リストから削除
		missionNewNotificationList.Clear();

		// The queue was emptied just above whatever the outcome, so rejected notifications are
		// gone for good. The result is null, not an empty list, when none passed.
		if (featureNotificationList.Count > 0)
		{
			return featureNotificationList;
		}
		return null;
	}

	//--------------------------------------------------------------------------------
	// 新規通知を取ってくる 賢者の塔のみ
	//--------------------------------------------------------------------------------
	public List<MissionNotification> getMissionNewNotificationOnlyTowerEvent()
	{
		if(missionNewNotificationList.Count == 0 )
		{
			return null;
		}
		List<MissionNotification> featureNotificationList = new List<MissionNotification>();
		foreach (MissionNotification mn in missionNewNotificationList )
		{
			if(IsContainMissionList(mn) && !IsClearMissionByMissionId( mn.missionId , mn.eventType ) )
			{
				// 新規でそのミッションが時間切れじゃないなら
				if( IsMissionTimeOut( mn.missionId , mn.eventType ) )
				{
					Debug.LogWarning("ミッションが時間切れなので、新規ミッション発生の通知リストに入れない　missionId;" + mn.missionId + "  eventType:" + mn.eventType);
				}
				else
				{
					// 賢者の塔でのみ表示 とりあえず
					if( mn.eventType == TOWER_EVENT_TYPE )
					{
						// Only the tower event type passes, and copies are returned. The queue is
						// not cleared, so the same notifications can come back on the next call.
						MissionNotification returnData = new MissionNotification( mn.eventType , mn.missionId );
						featureNotificationList.Add(returnData);						
					}
				}
			}
			else
			{
				Debug.LogWarning("新規ミッション通知が不正、リストに存在していないか、クリアしている　missionId;" + mn.missionId + "  eventType:" + mn.eventType);
			}
		}
		if (featureNotificationList.Count > 0)
		{
			return featureNotificationList;
		}
		return null;
	}



	/// <summary>
	/// 新規通知リストがゲートを閉じるミッションだった場合除外リストもしくは、リストから除外する。
	/// ミッション新規発生の演出の中で、演出中辞めるたびに追加されていってしまうため
	/// （→ゲートを閉じる～によりもう一度同じミッション演出）
	/// 通知とるときにフィルタリングする
	/// </summary>
	public void FilteringMissionNewNotificationList()
	{
		// Does nothing unless master data turns the ignore list on, a current screen exists, and
		// there are queued notifications.
		if (this.missionNewNotificationList == null
		    || !masterDataManager.Instance.IsEnableIgnoresMissionNewNotify)
		{
			return;
		}

		if (this.missionNewNotificationList.Count <= 0
		    || UIManager.CurrentScreen () == null)
		{
			return;
		}

		// ワールドマップでもタワーマップでも
		if( UIManager.CurrentScreen().GetType() == typeof(ScreenWorldMap) )
		{
			// Filtering runs only on the world map or tower map screen, and only after that map
			// reports it is loaded. On any other screen the method returns with the queue
			// untouched.
			if( !WorldMapDataManager.Instance.IsWorldMapLoaded() )
			{
				// そのスクリーンのロードが終わってないと通知を取らず返してはならぬ
				return;
			}
		}
		else
		if(UIManager.CurrentScreen().GetType() == typeof(ScreenTowerMap))
		{
			if( !TowerMapDataManager.Instance.IsWorldMapLoaded() )
			{
				// そのスクリーンのロードが終わってないと通知を取らず返してはならぬ
				return;
			}
		}
		else
		{
			return;
		}

		// Refers to the same list object, so removals change missionNewNotificationList itself.
		var list = this.missionNewNotificationList;

		// 削除対象数はignoresMissionNewNotifyのサイズと同数おきる可能性があるので
		// for文の方じゃなく、ループ抜けるだけの方を回す様にしたいのでfor文から外し
		// ループを2つ動かす、DictionaryのキーをForで回し、リストでループを抜けるを行う
		for(int i = list.Count - 1; i >= 0 ; i--)
		{
			// ignoresMissionNewNotify maps a mission id to a stage. A notification is removed when
			// its mission id is a key and that stage is not cleared yet. Walking the list backward
			// keeps the lower indexes valid after Remove.
			foreach (var item in masterDataManager.Instance.ignoresMissionNewNotify)
			{
				if( list[i].missionId == item.Key )
				{
					// 破棄するステージをクリアしてなかったら
					if( !QuestManager.Instance.IsStageCleared(item.Value) )
					{
						// リストから削除して通知させない
						list.Remove( list[i] );
						// Leaves the inner loop so list[i] is not read again after the removal.
						break;
					}
				}
			}
		}
	}

	//--------------------------------------------------------------------------------
	// ミッションが有効かどうか、MissionListのidを渡す制限時間付きのみ届く
	//--------------------------------------------------------------------------------
	public bool IsMissionTimeOut( int _missionId , int _eventId )
	{
		// ミッションが無ければfalse
		if(missionList.Count == 0)
		{
			// With no missions, nothing is reported as timed out.
			return false;
		}

		// ミッションが有効かどうかを取ってくる
		for (int i = 0; i < missionList.Count; i++)
		{
			// 指定したミッションデータが制限時間付きの場合
			if( _missionId  == missionList[i].missionId  && _eventId == missionList[i].eventType && missionList[i].remainingSecond > 0)
			{
				// MissionData.cs 取得したタイムで今モデータ上どれだけ余ってるか計算して余ってればtrue返す
				int missionLimitationtime = masterDataManager.Instance.missionData.missionList[i].remainingSecond;	
				// Ages the stored seconds by the time since limitationList. For example, 600
				// stored and 700 elapsed gives -100, so the mission is timed out. Only missions
				// with a positive remainingSecond are tested, so untimed missions never time out.
				TimeSpan limitationTimeMission = DateTime.Now - limitationList;
				int f = missionLimitationtime - (int)limitationTimeMission.TotalSeconds;
				if(f <= 0)
				{
					return true;
				}
			}
		}

		return false;
	}

	//--------------------------------------------------------------------------------
	// ミッションが新規発生の待機リストに入るべき資格を得てるかどうかをMissionListのidを渡し判定リストに追加してくかをfalseで返す
	//--------------------------------------------------------------------------------
	public bool IsClearMissionByMissionId( int _missionId , int _eventId )
	{
		// ミッションリストのクリアフラグが届いてるか 
		for( int i = 0 ; i < missionList.Count ; i++)
		{
			if(_missionId  == missionList[i].missionId  && _eventId == missionList[i].eventType)
			{
				// Any matching entry that is cleared gives true. An unknown mission gives false,
				// the same result as an uncleared one.
				if(missionList[i].clearFlg)
				{
					return true;
				}
			}
		}
		return false;
	}

	//--------------------------------------------------------------------------------
	// 誰か１つでもミッションクリアしていたらtrue
	//--------------------------------------------------------------------------------
	public bool IsMissionClear()
	{
		foreach( MissionListData m in missionList) 
		{
			if(m.clearFlg)
			{
				return true;
			}
		}
		return false;
	}

	//--------------------------------------------------------------------------------
	// ミッションの担当数セットする
	//--------------------------------------------------------------------------------
	public void SetMissionNum(int num)
	{
		this.missionNum = num;
	}

	//--------------------------------------------------------------------------------
	// ミッションの期限切れの時間セットする
	//--------------------------------------------------------------------------------
	public void SetLimitationTimeWorld(DateTime time)
	{
		this.limitationTimeWorld = time;
	}

	//--------------------------------------------------------------------------------
	// ミッションリストの期限切れの時間セットする
	//--------------------------------------------------------------------------------
	public void SetLimitationTimeList(DateTime time)
	{
		// IsMissionTimeOut ages from this stamp, so a stamp later than the data's arrival makes
		// missions look as if they have more time left.
		this.limitationList = time;
	}

	//--------------------------------------------------------------------------------
	// 現在の進行度セットする
	//--------------------------------------------------------------------------------
	public void SetCurrentCount(int num)
	{
		this.currentCount = num;
	}

	//--------------------------------------------------------------------------------
	// ミッションの新規リストが受理されたかどうか
	//--------------------------------------------------------------------------------
	public void SetRegistStatus(int status)
	{
		this.missionRegistStatus = status;
	}

	//--------------------------------------------------------------------------------
	// mission_id指定して指定したMissionListDataを取ってくる
	//--------------------------------------------------------------------------------
	public MissionListData GetMissionListDataByMissionID(int _missionId , int _eventType )
	{
		// Null when the list is empty or the pair is not found; otherwise the first match is
		// returned.
		if(missionList == null || missionList.Count == 0)
		{
			return null;
		}

		foreach( MissionListData mld in missionList )
		{
			if (mld.missionId == _missionId && mld.eventType == _eventType)
			{
				return mld;
			}
		}
		return null;
	}

	//--------------------------------------------------------------------------------
	// ミッションカテゴリIdからMissionListDataを複数リストで取ってくる
	//--------------------------------------------------------------------------------
	public List<MissionListData> GetMissionListDataByMissionCategoryId(int _categoryId , int _eventType)
	{
		List<MissionListData> foundMissuinList =  new List<MissionListData>();

		if(missionList == null || missionList.Count == 0)
		{
			// ここで返すのは Nullでなく空
			return foundMissuinList;
		}

		foreach( MissionListData mld in missionList )
		{
			// Both the category and the event type must match.
			if (mld.missionCategoryId  == _categoryId && mld.eventType == _eventType  )
			{
				foundMissuinList.Add(mld);
			}
		}
		return foundMissuinList;
	}

	//--------------------------------------------------------------------------------
	// 配置タイプIdからMissionListDataを複数リストで取ってくる
	//--------------------------------------------------------------------------------
	public List<MissionListData> GetMissionListDataByDestinationType(int _destinationType, int _eventType)
	{
		List<MissionListData> foundMissuinList =  new List<MissionListData>();
		
		if(missionList == null || missionList.Count == 0)
		{
			// ここで返すのは Nullでなく空
			return foundMissuinList;
		}
		
		foreach( MissionListData mld in missionList )
		{
			if (mld.destinationType  == _destinationType && mld.eventType == _eventType  )
			{
				foundMissuinList.Add(mld);
			}
		}
		return foundMissuinList;
	}

	/// <summary>
	/// ワールドマップポップアップ種別に一致したミッションリストを取得
	/// </summary>
	/// <param name="_type"></param>
	/// <returns></returns>
	public List<MissionListData> GetMissionListDataByWorldPopupType(int _type)
	{
		List<MissionListData> foundMissuinList =  new List<MissionListData>();
		
		if(missionList == null || missionList.Count == 0)
		{
			// ここで返すのは Nullでなく空
			return foundMissuinList;
		}
		
		foreach( MissionListData mld in missionList )
		{
			// Only uncleared missions of that popup type are kept; the event type is not checked
			// here.
			if (mld.clearFlg == false && mld.worldPopupType  == _type )
			{
				foundMissuinList.Add(mld);
			}
		}
		return foundMissuinList;
	}

	/// <summary>
	/// POPマップミッションリストを取得
	/// </summary>
	/// <returns></returns>
	public List<MissionListData> GetPopMapMissionList()
	{
		List<MissionListData> foundMissuinList =  new List<MissionListData>();
		
		// This local missionList hides the field. It holds only the CM destination missions with
		// event type 0.
		List<MissionListData> missionList = GetMissionListDataByDestinationType(getCM_MISSION_DESTINATION_TYPE(), 0 );
		for( int i = 0; i < missionList.Count; i++ )
		{
			if( !missionList[i].clearFlg )
			{
				foundMissuinList.Add(missionList[i]);
			}
		}
		return foundMissuinList;
	}

	/// <summary>
	/// ミッション報酬を取得
	/// </summary>
	/// <param name="_prizeCategory"></param>
	/// <returns></returns>
	public List<MissionPrizeData> GetMissionPrizeByCategory(int _prizeCategory)
	{
		var missionPrizeDataList = new List<MissionPrizeData>();
		// Collects matching prizes from every mission, cleared or not, in list order.
		for(int i = 0; i < this.missionList.Count; i++ )
		{
			List<MissionPrizeData> list = this.missionList[i].missionPrizeList;
			
			for(int prize = 0; prize < list.Count; prize++)
			{
				if(list[prize].prizeCategory == _prizeCategory)
				{
					missionPrizeDataList.Add(list[prize]);
				}
			}
		}
		return missionPrizeDataList;
	}
	//--------------------------------------------------------------------------------
	// Notificationで来たデータのIdとセットになってるミッションが今あるかどうか
	//--------------------------------------------------------------------------------
	public bool IsContainMissionList(MissionNotification data)
	{
		// The mission id and the event type must both match; the mission id alone is not enough.
		for( int i = 0 ; i < missionList.Count ; i++)
		{
			if( data.missionId  == missionList[i].missionId  && data.eventType == missionList[i].eventType )
			{
				return true;
			}
		}
		return false;
	}

	//--------------------------------------------------------------------------------
	// Enum
	//--------------------------------------------------------------------------------
	/// <summary>
	/// ワールドマップ表示ポップアップ種別
	/// </summary>
	public enum MISSION_WORLD_POP_TYPE
	{
		NONE = 0,
		MONSTER,
		MAX,
	}

	/// <summary>
	/// ミッションの登録状態に使用。
	/// 途中でサーバから通知がなくなる可能性もゼロではないので笑、入れておく。
	/// </summary>
	public enum REGIST_STATUS
	{
		FAIL = 0,	// 登録に失敗
		SUCCESS = 1,// 登録に成功
		ALREADY = 2,// 既に登録済み
	}
}
