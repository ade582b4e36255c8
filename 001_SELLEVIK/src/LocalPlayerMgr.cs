/*
 * Keeps the local player's data and a set of one-way notice flags, and mirrors changes to the
 * player into the shared user record held by masterDataManager. Most mutators follow one pattern:
 * they change m_oPlayer through its own method, then call UpdateUserData on
 * masterDataManager.Instance.userDataInfo so the two stay in step; the Bp methods call
 * UpdateColosseumBp instead. AddExpForUserMaster also takes snapshots of the record into
 * m_oExpUpLog before, during and after level-ups. The Create methods build fixed response objects
 * for the my-page and information screens, shaped by the done flags and by APIAgent's notice
 * setting.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocalPlayerMgr
{
	/// <summary>
	/// Player that every ForUserMaster method changes; Construct and SetPlayer replace it
	/// wholesale, so a reference handed out earlier by GetPlayer keeps pointing at the old object.
	/// </summary>
	private LocalUserData m_oPlayer;
	/// <summary>
	/// Reused by every AddExpForUserMaster call, which resets it at the start so each call logs
	/// only its own level-ups.
	/// </summary>
	private LocalPlayerExpUpLog m_oExpUpLog;

	/// <summary>
	/// Each of these flags only ever goes from false to true through its Set method; nothing in
	/// this class clears them again.
	/// </summary>
	private bool m_bLoginBonusDone;
	private bool m_bInformationDone;
	private bool m_bCommentDone;
	private bool m_bMyPageStatusDone;
	private bool m_bFriendHistoryForEndlessDungeonDone;

	/////////////////////////////////////////////////////////////////////
	// メソッド
	/////////////////////////////////////////////////////////////////////

	// コンストラクタ
	public LocalPlayerMgr()
	{
		m_oPlayer = new LocalUserData("UNDEF", 1);
		m_oExpUpLog = new LocalPlayerExpUpLog ();

		// When local notices are off, the login bonus and my-page status start as done, so
		// CreateMyPageStatus reports zero new friends and added cost and leaves the information
		// paths empty.
		m_bLoginBonusDone = APIAgent.Instance.IsLocalNoticeOff;
		m_bInformationDone = false;
		m_bCommentDone = false;
		m_bMyPageStatusDone = APIAgent.Instance.IsLocalNoticeOff;
		m_bFriendHistoryForEndlessDungeonDone = false;
	}

	// データを保存
	public bool SaveData()
	{
		return true;
	}

	// データをロード
	public bool LoadData()
	{
		return true;
	}

	public void Update(float deltaTime)
	{
		m_oPlayer.Update (deltaTime);
	}

	// 構築する
	public void Construct()
	{
		// Discards any player set earlier and starts a new level 1 player carrying the user id
		// from APIAgent; until this runs, the player keeps the name and level given in the
		// constructor.
		m_oPlayer = new LocalUserData("プレイヤー", 1);
		m_oPlayer.m_nId = APIAgent.Instance.userId;
	}

	// プレイヤーを設定する
	public void SetPlayer(LocalUserData player)
	{
		m_oPlayer = player;
	}

	// プレイヤーを取得する
	public LocalUserData GetPlayer()
	{
		return m_oPlayer;
	}

	// UserMasterのUserDataを更新する
	public void SetUserDataForUserMaster()
	{
		// Replaces the shared record with a new object built from the player, whereas the other
		// methods update the existing record in place.
		masterDataManager.Instance.userDataInfo = m_oPlayer.CreateUserData ();
	}

	// UserMasterのUserDataのパーティーコスト最大値を更新する
	public void UpdatePartyCostMaxForUserMaster()
	{
		// The cost maximum is recomputed from the player's current level before syncing, so the
		// record gets the cap that matches whatever level the player holds at the time of the
		// call.
		m_oPlayer.m_nCostMax = CalcUser.CalcCostMax (m_oPlayer.m_nLevel);
		m_oPlayer.UpdateUserData (masterDataManager.Instance.userDataInfo);
	}

	// スタミナ
	public void AddStaminaMoneyForUserMaster(int addVal)
	{
		m_oPlayer.AddStamina (addVal);
		m_oPlayer.UpdateUserData (masterDataManager.Instance.userDataInfo);
	}

	public void UseStaminaForUserMaster(int useVal)
	{
		m_oPlayer.UseStamina (useVal);
		m_oPlayer.UpdateUserData (masterDataManager.Instance.userDataInfo);
	}

	public void RecoverStaminaFull()
	{
		m_oPlayer.RecoverStaminaFull();
		m_oPlayer.UpdateUserData (masterDataManager.Instance.userDataInfo);
	}

	// Bp
	public void SetBpForUserMaster(int setVal)
	{
		m_oPlayer.SetBp (setVal);
		// The four Bp methods do not call UpdateUserData, so userDataInfo is not rewritten by
		// them; UpdateColosseumBp is their only follow-up step.
		m_oPlayer.UpdateColosseumBp ();
	}

	public void AddBpMoneyForUserMaster(int addVal)
	{
		m_oPlayer.AddBp (addVal);
		m_oPlayer.UpdateColosseumBp ();
	}

	public void UseBpForUserMaster(int useVal)
	{
		m_oPlayer.UseBp (useVal);
		m_oPlayer.UpdateColosseumBp ();
	}

	public void RecoverBpFull()
	{
		m_oPlayer.RecoverBpFull();
		m_oPlayer.UpdateColosseumBp ();
	}

	public void SetupPromotionDeadline()
	{
		m_oPlayer.UpdateColosseumPromotionDeadline (true);
	}

	// お金
	public void AddGameMoneyForUserMaster(int addVal)
	{
		m_oPlayer.AddGameMoney (addVal);
		m_oPlayer.UpdateUserData (masterDataManager.Instance.userDataInfo);
	}

	public void UseGameMoneyForUserMaster(int useVal)
	{
		m_oPlayer.UseGameMoney (useVal);
		m_oPlayer.UpdateUserData (masterDataManager.Instance.userDataInfo);
	}

	// 友情ポイント
	public void AddFriendPointForUserMaster(int addVal)
	{
		m_oPlayer.AddFriendPoint (addVal);
		m_oPlayer.UpdateUserData (masterDataManager.Instance.userDataInfo);
	}

	public void UseFriendPointForUserMaster(int useVal)
	{
		m_oPlayer.UseFriendPoint (useVal);
		m_oPlayer.UpdateUserData (masterDataManager.Instance.userDataInfo);
	}

	// 魔法石
	public void AddMagicStoneForUserMaster(int addVal)
	{
		m_oPlayer.AddMagicStone (addVal);
		m_oPlayer.UpdateUserData (masterDataManager.Instance.userDataInfo);
	}

	public void UseMagicStoneForUserMaster(int useVal)
	{
		m_oPlayer.UseMagicStone (useVal);
		m_oPlayer.UpdateUserData (masterDataManager.Instance.userDataInfo);
	}

	// 経験値
	public bool AddExpForUserMaster(int addExp)
	{
		// Works on the shared record directly, and the log takes its start snapshot before any
		// experience is applied.
		userData userdata = masterDataManager.Instance.userDataInfo;
		m_oExpUpLog.Reset ();
		m_oExpUpLog.SetStart (userdata);

		// AddExpForLevelUp returns the experience still left over, and the code treats a positive
		// remainder as a level-up, syncing and logging the record before the next pass; a zero or
		// negative addExp skips the loop, so the start and end snapshots come from the same
		// unchanged record.
		while (addExp > 0) {
			addExp = m_oPlayer.AddExpForLevelUp (addExp);
			m_oPlayer.UpdateUserData (userdata);
			if (addExp > 0) {
				m_oExpUpLog.SetAtLevelUp(userdata);
			}
		}

		m_oExpUpLog.SetEnd (userdata);
		m_oExpUpLog.DumpLog ();
		return m_oExpUpLog.IsLevelUp();
	}


	// 名前
	public void SetNameForUserMaster(string newName)
	{
		m_oPlayer.m_oStrName = newName;
		m_oPlayer.UpdateUserData (masterDataManager.Instance.userDataInfo);
	}

	// メッセージ
	public void SetMessageForUserMaster(string newMessage)
	{
		m_oPlayer.m_oStrMessage = newMessage;
		m_oPlayer.UpdateUserData (masterDataManager.Instance.userDataInfo);
	}

	// モンスター所持最大数追加
	public void ExpandMonsterMaxForUserMaster()
	{
		// The magic stone is charged only when AddMonsterMaxAdditional returns true, and that
		// charge is the only call here that runs UpdateUserData; on false nothing is written to
		// the record.
		if (m_oPlayer.AddMonsterMaxAdditional (5)) {
			UseMagicStoneForUserMaster(1);
		}
	}

	// お気に入りモンスター
	public void SetDefaltFavoriteMonsterForUserMaster()
	{
		LocalMonsterMgr monsterMgr = APIAgent.Instance.GetLocalMonsterMgr();
		// Takes whichever monster sits at index 0 of the local monster manager, so the manager
		// must hold at least one monster before this is called.
		LocalMonsterData monster = monsterMgr.GetMonsterAt(0);
		m_oPlayer.SetFavoriteMonster(monster.m_nId);
		
		m_oPlayer.UpdateUserData (masterDataManager.Instance.userDataInfo);
	}

	public void SetFavoriteMonsterForUserMaster(int monsterId)
	{
		m_oPlayer.SetFavoriteMonster(monsterId);

		m_oPlayer.UpdateUserData (masterDataManager.Instance.userDataInfo);
	}



	// マイページ・ステータスを作る
	public MyPageStatus CreateMyPageStatus()
	{
		LocalPresentMgr presentMgr = APIAgent.Instance.GetLocalPresentMgr ();

		MyPageStatus myPageStatus = new MyPageStatus();
		// Each badge count is zero once its flag is set and a fixed count before that; for example
		// NumProfileComment is 8 until SetCommentDone runs, then 0.
		myPageStatus.NumProfileComment = m_bCommentDone ? 0 : 8;
		// Counts only presents whose status is ENABLE.
		myPageStatus.NumPrize = presentMgr.GetPresentNum();
		myPageStatus.NumInfo = m_bInformationDone ? 0 : 5;
		myPageStatus.NumShakePrize = 0;
		myPageStatus.NumAlbumPrize = 3;
		myPageStatus.MarqueeMessage = "【ひみつ】惑星ネメシス・・・スピカが住んでいた平和で豊かな惑星。この星では、不思議な力を持つ首かざりを代々プリンセスが受け継ぐ習わしがある";
		myPageStatus.NumNewFriend = m_bMyPageStatusDone ? 0 : 2;
		myPageStatus.NumAddCost = m_bMyPageStatusDone ? 0 : 2;
		myPageStatus.NumFriendHistoryForEndlessDungeon = m_bFriendHistoryForEndlessDungeonDone ? 0 : 3;

		// With the login bonus done, the paths are emptied and InfoViewInfos is left untouched;
		// only the other branch fills it.
		if (m_bLoginBonusDone)
		{
			myPageStatus.InfoDetailPath = string.Empty;
			myPageStatus.InfoViewPathes = new string[]{};
		}
		else
		{
			myPageStatus.InfoDetailPath = APIAgent.Instance.FixPath("/information/InformationView?informationIds=1");
			myPageStatus.InfoViewPathes = new string[]{
				APIAgent.Instance.FixPath("information/InformationView?infoId=11&view_only=1"),
				APIAgent.Instance.FixPath("information/InformationView?infoId=15&view_only=1"),
				APIAgent.Instance.FixPath("information/InformationView?infoId=13&view_only=1"),
			};
		
			MyPageNewsInfo[] infos = new MyPageNewsInfo[3];
			for (int i = 0; i < infos.Length; ++i)
			{
				infos[i] = new MyPageNewsInfo(MyPageNewsInfo.CATEGORY_TYPE.NORMAL, string.Empty, string.Empty, string.Empty);
				infos[i].InfoViewPath  = APIAgent.Instance.FixPath("information/InformationView?infoId=11&view_only=1");
				// With three entries, indexes 0 and 1 get NORMAL and the last one, index 2, gets
				// UPDATE.
				infos[i].LinkCategoryType = (i < (infos.Length - 1)) ? MyPageNewsInfo.CATEGORY_TYPE.NORMAL : MyPageNewsInfo.CATEGORY_TYPE.UPDATE;
				infos[i].Title = "hogehoge";
				infos[i].Date = "5月15日(木) 17:00";
			}
			myPageStatus.InfoViewInfos = infos;
		}

		return myPageStatus;
	}

	public response_GET_MY_PAGE_STATUS_LOGIN_BONUS_ITEM[] CreateRresponse_GET_MY_PAGE_STATUS_LOGIN_BONUS_ITEMForNormal()
	{
		// Returns a one-element array with a fixed bonus id and count; the Special variant below
		// differs only in those two values.
		response_GET_MY_PAGE_STATUS_LOGIN_BONUS_ITEM[] data = new response_GET_MY_PAGE_STATUS_LOGIN_BONUS_ITEM[1];
		data[0] = new response_GET_MY_PAGE_STATUS_LOGIN_BONUS_ITEM();
		data[0].loginBonusId = 1;
		data[0].loginCount = 3;

		return data;
	}

	public response_GET_MY_PAGE_STATUS_LOGIN_BONUS_ITEM[] CreateRresponse_GET_MY_PAGE_STATUS_LOGIN_BONUS_ITEMForSpecial()
	{
		response_GET_MY_PAGE_STATUS_LOGIN_BONUS_ITEM[] data = new response_GET_MY_PAGE_STATUS_LOGIN_BONUS_ITEM[1];
		data[0] = new response_GET_MY_PAGE_STATUS_LOGIN_BONUS_ITEM();
		data[0].loginBonusId = 2;
		data[0].loginCount = 2;
		
		return data;
	}

	// お知らせ情報を作る
	public informationListItem[] CreateInformationListItems()
	{
		// Stored items supply only the IsNew flag, matched by array position rather than by
		// InformationId.
		informationListItem[] infoItems = masterDataManager.Instance.userEtcData.informationListItems;
		
		// Five items, ordered from InformationId 5 down to 1.
		informationListItem[] items = new informationListItem[5];
		
		informationListItem item = new informationListItem ();
		item.InformationId = 5;
		item.Title = "ログボ情報";
		item.CategoryType = 4;
		item.OpenTime = "2013-11-16 16:16:16";
		// Copies IsNew from the same index of the stored array when it is long enough, otherwise
		// the item is new; with two stored entries, items 0 and 1 copy their flags and items 2 to
		// 4 are all new.
		item.IsNew = (infoItems.Length > 0) ? infoItems[0].IsNew : true;
		item.InfoViewPath = APIAgent.Instance.FixPath ("information/InformationView?infoId=5&view_only=1");
		item.LinkCategoryType = 0;
		item.PrizeReceiveIds = new int[0];
		items [0] = item;
		
		item = new informationListItem ();
		item.InformationId = 4;
		item.Title = "ガチャ情報";
		item.CategoryType = 3;
		item.OpenTime = "2013-11-15 15:15:15";
		item.IsNew = (infoItems.Length > 1) ? infoItems[1].IsNew : true;
		item.InfoViewPath = APIAgent.Instance.FixPath ("information/InformationView?infoId=4&view_only=1");
		item.LinkCategoryType = 3;
		item.PrizeReceiveIds = new int[0];
		items [1] = item;
		
		item = new informationListItem ();
		item.InformationId = 3;
		item.Title = "イベント情報";
		item.CategoryType = 2;
		item.OpenTime = "2013-11-14 14:14:14";
		item.IsNew = (infoItems.Length > 2) ? infoItems[2].IsNew : true;
		item.InfoViewPath = APIAgent.Instance.FixPath ("information/InformationView?infoId=3&view_only=1");
		item.LinkCategoryType = 0;
		item.PrizeReceiveIds = new int[0];
		items [2] = item;
		
		item = new informationListItem ();
		item.InformationId = 2;
		item.Title = "テスト2";
		item.CategoryType = 1;
		item.OpenTime = "2013-11-13 13:13:13";
		item.IsNew = (infoItems.Length > 3) ? infoItems[3].IsNew : true;
		item.InfoViewPath = APIAgent.Instance.FixPath ("information/InformationView?infoId=2&view_only=1");
		item.LinkCategoryType = 2;
		item.PrizeReceiveIds = new int[0];
		items [3] = item;
		
		item = new informationListItem ();
		item.InformationId = 1;
		item.Title = "テスト1";
		item.CategoryType = 1;
		item.OpenTime = "2013-11-12 12:12:12";
		item.IsNew = (infoItems.Length > 4) ? infoItems[4].IsNew : true;
		item.InfoViewPath = APIAgent.Instance.FixPath ("information/InformationView?infoId=1&view_only=1");
		item.LinkCategoryType = 1;
		item.PrizeReceiveIds = new int[0];
		items [4] = item;
		
		return items;
	}
	
	// 提供割合情報を作る
	public StarPieceInfo CreateStarPieceInfo()
	{
		int total = m_oPlayer.m_nMagicStone; //現在の所有量
		// Splits the current magic stone count 70/30 in integer arithmetic, rounding the paid part
		// down so the free part takes the remainder: 15 stones gives 105 / 10 = 10 paid and 5
		// free.
		int payment = (7 * total) / 10;
		int free = total - payment;

		StarPieceInfo info = new StarPieceInfo();
		info.PaymentNum = payment;
		info.FreeNum = free;

		return info;
	}
	
	// ログインボーナスの獲得が終わっているか
	public bool CheckLoginBonusDone()
	{
		return m_bLoginBonusDone;
	}
	
	public void SetLoginBonusDone()
	{
		m_bLoginBonusDone = true;
	}
	
	// インフォメーションの情報取得が終わっているか
	public bool CheckInformationDone()
	{
		return m_bInformationDone;
	}
	
	public void SetInformationDone()
	{
		m_bInformationDone = true;
	}
	
	// プロフィールコメントを見たか
	public bool CheckCommentDone()
	{
		return m_bCommentDone;
	}
	
	public void SetCommentDone()
	{
		m_bCommentDone = true;
	}
	
	// マイページステータスは見たか
	public bool CheckMyPageStatusDone()
	{
		return m_bMyPageStatusDone;
	}
	
	public void SetMyPageStatusDone()
	{
		m_bMyPageStatusDone = true;
	}
	
	// 無限ダンジョンのフレンドの履歴が見れたか
	public bool CheckFriendHistoryForEndlessDungeonDone()
	{
		return m_bFriendHistoryForEndlessDungeonDone;
	}
	
	public void  SetFriendHistoryForEndlessDungeonDone()
	{
		m_bFriendHistoryForEndlessDungeonDone = true;
	}

	// 仲間になったフレンドの履歴を表示
	public WorldFellowHistory CreateWorldFellowHistory()
	{
		// With local notices off, an empty history is returned and the user list is never read.
		if (APIAgent.Instance.IsLocalNoticeOff)
		{
			return new WorldFellowHistory ();
		}

		List<LocalUserData> userList = APIAgent.Instance.GetLocalUserList();
		LocalUserData[] userArray = userList.ToArray ();

		WorldFellowHistoryListItem[] items = new WorldFellowHistoryListItem[]
		{
			new WorldFellowHistoryListItem(),
			new WorldFellowHistoryListItem(),
		};
		// Reads entries 11 and 13 of the local user list, so that list must hold at least 14 users
		// for this indexing to succeed.
		items[0].UserId				= userArray[11].m_nId;
		items[0].Name				= userArray[11].m_oStrName;
		items[0].Level				= userArray[11].m_nLevel;
		items[0].FellowTime			= "37分前";
		items[0].LeaderMonsterId	= userArray[11].GetLeaderMonsterMasterId();

		items[1].UserId				= userArray[13].m_nId;
		items[1].Name				= userArray[13].m_oStrName;
		items[1].Level				= userArray[13].m_nLevel;
		items[1].FellowTime			= "6時間前";
		items[1].LeaderMonsterId	= userArray[13].GetLeaderMonsterMasterId();

		WorldFellowHistory worldFellowHistory = new WorldFellowHistory ();
		// FellowCount is set to 2 to match the two items built above.
		worldFellowHistory.FellowCount = 2;
		worldFellowHistory.FriendPoint = 10;
		worldFellowHistory.Fellows = items;
		
		return worldFellowHistory;
	}
}
