/*
 * Holds the player's presents and turns them into list items and receive results. LocalPresentData
 * records one present's asset, title, time strings and receive status; LocalPresentMgr keeps them
 * in m_oListPresent, which Construct fills with five fixed presents. Receiving looks each id up,
 * applies the asset to the player or monster manager, stamps the update time and moves the status
 * from ENABLE to RECIEVED, so GetPresentNum and later receives no longer count that present.
 */
using System.Collections.Generic;

public class LocalPresentData : LocalBaseData
{
	public PresentListItem.RECIEVE_STATUS 				m_nStatus;								// 受取状況
	public string 										m_oStrTitle;							// 題名
	public string 										m_oStrTimeLimit;						// 期限
	public string 										m_oStrTimeUpdate;						// 更新日時
	public AssetData									m_oAsset;								// 資産
	
	public LocalPresentData(AssetData asset, string title)
	{
		// Status starts as NONE and both time strings are fixed values; callers set the real
		// status afterwards with SetStatus, as AddPresent does.
		m_nStatus = PresentListItem.RECIEVE_STATUS.NONE;	m_oStrTitle = title;	m_oStrTimeLimit = "2014-01-01 00:00:00";	m_oStrTimeUpdate = "2013-11-15 00:00:00";	m_oAsset = asset;
	}
	
	// 状態を設定する
	public void SetStatus(PresentListItem.RECIEVE_STATUS status)
	{
		m_nStatus = status;
	}
	
	// 使用可能に設定
	public void SetEnable()
	{
		m_nStatus = PresentListItem.RECIEVE_STATUS.ENABLE;
	}

	// 受取済みに設定
	public void SetRecieved()
	{
		m_nStatus = PresentListItem.RECIEVE_STATUS.RECIEVED;
	}

	// データを出力する
	public void DumpLog()
	{
	}

	// データを文字列から読み込む
	public override bool LoadDataString(string strData)
	{
		return true;
	}
	
	// データを文字列にして取得
	public override string GetDataString()
	{
		return string.Empty;
	}
	
	
}

public class LocalPresentMgr
{
	/// <summary>
	/// Kept in insertion order; list items and the receive-all id array follow this order.
	/// </summary>
	public List<LocalPresentData>						m_oListPresent;							// プレゼント

	
	/////////////////////////////////////////////////////////////////////
	// メソッド
	/////////////////////////////////////////////////////////////////////
	
	// コンストラクタ
	public LocalPresentMgr()
	{
		m_oListPresent = new List<LocalPresentData> ();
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
	}
	
	// 構築する
	public void Construct()
	{
		CreateDummyPresents ();
	}

	// プレゼントを追加する
	public void AddPresent(PresentListItem.RECIEVE_STATUS status, AssetData.CATEGORY assetCategory, int assetValue, int assetNum, string title)
	{
		AssetData			asset		= new AssetData(assetCategory, assetValue, assetNum);
		// SearchPresent and the list items identify presents by m_nId from LocalBaseData, which
		// this method does not set.
		LocalPresentData	present		= new LocalPresentData(asset, title);
		present.SetStatus(status);

		m_oListPresent.Add(present);
	}
	
	// 架空の贈り物を作る
	private void CreateDummyPresents()
	{
		// After Construct the first present is already received and the other four are ENABLE, so
		// GetPresentNum returns 4 when the list started empty.
		AddPresent(PresentListItem.RECIEVE_STATUS.RECIEVED,		AssetData.CATEGORY.GAME_MONEY,		0,		3000,	"？？？？？？？？？？？？？？？？？");
		AddPresent(PresentListItem.RECIEVE_STATUS.ENABLE,		AssetData.CATEGORY.STAR_PIECE,		0,		1,		"？？？？？？？？？？？？？？？？？");
		AddPresent(PresentListItem.RECIEVE_STATUS.ENABLE,		AssetData.CATEGORY.GAME_MONEY,		0,		50000,	"ゲーム運営を応援してくれるお礼");
		AddPresent(PresentListItem.RECIEVE_STATUS.ENABLE,		AssetData.CATEGORY.MONSTER,			5,		1,		"運営を応援してくれるお礼です。");
		AddPresent(PresentListItem.RECIEVE_STATUS.ENABLE,		AssetData.CATEGORY.GAME_MONEY,		0,		2000,	"ログインボーナス後半戦記念");
	}
	
	// IDが一致するプレゼントを探す
	public LocalPresentData SearchPresent(int id)
	{
		foreach(LocalPresentData present in m_oListPresent)
		{
			// Returns the first match, so with duplicate ids the later presents are never found;
			// returns null when no present has the id.
			if(present.m_nId == id)	{	return present;	}
		}
		
		return null;
	}
	
	// プレゼント自体の情報リストを作る
	public PresentListItem[] CreatePresentListItems()
	{
		PresentListItem[] items = new PresentListItem[m_oListPresent.Count];

		int index = 0;
		foreach(LocalPresentData present in m_oListPresent)
		{
			// Every present is listed whatever its status; Title takes the asset name and Message
			// takes the present's own title.
			PresentListItem item = new PresentListItem(); item.RecieveId = present.m_nId;	item.SenderType = 1;	item.UserId = 0;	item.AssetCategory = (int)present.m_oAsset.AssetCategoryId;	item.AssetValue = present.m_oAsset.AssetValue;	item.AssetNum = present.m_oAsset.AssetNum;	item.LimitTime = present.m_oStrTimeLimit;	item.RecieveStatus = (int)present.m_nStatus;	item.UpdateTime = present.m_oStrTimeUpdate;	item.Title = present.m_oAsset.AssetName;	item.Message = present.m_oStrTitle;	item.IsNew = false;
			items[index++] = item;
		}
		
		return items;
	}
	
	// IDリストを元にプレゼントを受取り、受取のリザルトを作る
	public PresentRecieveResult[] RecievePresentThenCreatePresentRecieveResults(int[] ids)
	{
		// IDリストがnullだったら全て受取
		if(ids == null)
		{
			// Two passes, one counting and one filling, because the id array must be sized before
			// it is written; only ENABLE presents are taken.
			int num = 0;
			foreach(LocalPresentData present in m_oListPresent)
			{
				if(present.m_nStatus != PresentListItem.RECIEVE_STATUS.ENABLE)	{ continue; }
				++num;
			}
			ids = new int[num];

			int index = 0;
			foreach(LocalPresentData present in m_oListPresent)
			{
				if(present.m_nStatus != PresentListItem.RECIEVE_STATUS.ENABLE)	{ continue; }
				ids[index++] = present.m_nId;
			}
		}
		
		int indexRt = 0;
		// Sized for every requested id and filled from the front, so any skipped id leaves a null
		// slot at the end of the array.
		PresentRecieveResult[] results  = new PresentRecieveResult[ids.Length];
		
		for(int i=0; i<ids.Length; ++i)
		{
			// Any id that is not in the list gives null here, and is skipped.
			LocalPresentData present = SearchPresent(ids[i]);
			// The status check also makes a repeated id count once: after the first receive the
			// present is RECIEVED, so the second lookup is skipped.
			if(present == null || present.m_nStatus != PresentListItem.RECIEVE_STATUS.ENABLE)	{ continue; }

			// The asset is applied before the status changes; presents whose category
			// ApplyAssetDataForUserMaster ignores are still marked received.
			ApplyAssetDataForUserMaster(present.m_oAsset);	// ユーザーマスターに反映
			present.m_oStrTimeUpdate = CalcTimeString.GetTimeString();
			present.SetRecieved();
			
			PresentRecieveResult result  = new PresentRecieveResult();
			result.RecieveId			= present.m_nId;
			result.AssetCategory		= (int)present.m_oAsset.AssetCategoryId;
			result.AssetValue			= present.m_oAsset.AssetValue;
			result.AssetNum				= present.m_oAsset.AssetNum;
			result.Title				= present.m_oAsset.AssetName;
			result.Message				= "受取完了しました";
            results[indexRt++] = result;
		}
		
		return results;
	}

	// userMasterに反映
	private void ApplyAssetDataForUserMaster(AssetData asset)
	{
		LocalPlayerMgr			playerMgr	= APIAgent.Instance.GetLocalPlayerMgr();
		LocalMonsterMgr			monsterMgr	= APIAgent.Instance.GetLocalMonsterMgr();
		
		switch(asset.AssetCategoryId)
		{
		// A MONSTER present makes AssetNum calls, each passing AssetValue as the first argument;
		// the fourth fixed present, value 5 and count 1, makes one call with 5.
		case AssetData.CATEGORY.MONSTER:		for(int i=0; i<asset.AssetNum; ++i)	{	monsterMgr.GetMonsterForUserMaster(asset.AssetValue, 1, 1);	}		break;
		case AssetData.CATEGORY.MONSTER_CHUNK:	break;
		// Star pieces are added as magic stones and game money as game money, through calls that
		// also sync the shared user record.
		case AssetData.CATEGORY.STAR_PIECE:		playerMgr.AddMagicStoneForUserMaster(asset.AssetNum);		break;
		case AssetData.CATEGORY.GAME_MONEY:		playerMgr.AddGameMoneyForUserMaster(asset.AssetNum);		break;
		case AssetData.CATEGORY.MANA_LEVELUP:	break;
		case AssetData.CATEGORY.TREASURE_EVENT:	break;
		case AssetData.CATEGORY.USER_EXP:		break;
		case AssetData.CATEGORY.ABILITY:		break;
		case AssetData.CATEGORY.MAX_STAMINA:	break;
		case AssetData.CATEGORY.ITEM:			break;
		}
	}

	// 受取可能なプレゼント数を取得
	public int GetPresentNum()
	{
		int num = 0;

		foreach(LocalPresentData present in m_oListPresent)
		{
			if(present.m_nStatus != PresentListItem.RECIEVE_STATUS.ENABLE)	{ continue; }
			++num;
		}

		return num;
	}
}
