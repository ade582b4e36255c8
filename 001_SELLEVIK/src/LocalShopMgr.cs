/*
 * Holds the shop's two price tables and applies purchases and exchanges to the local player
 * through LocalPlayerMgr. Construct must run first: before it both tables are empty, so every
 * exchange, and every purchase other than the first-sale one, returns without effect. Shop asset
 * ids are 1-based indexes into the tables, matching the ShopAssetId values the create methods put
 * into the arrays they build, while id 100 is the one-time first sale of 5 stones.
 */
using UnityEngine;

public class LocalShopMgr
{
	/// <summary>
	/// Row i is shop asset i + 1; index 0 is the number of magic stones a purchase adds.
	/// </summary>
	private int[][]		m_naaDataForStarPiece;		// 購入するために必要なアイテム
	/// <summary>
	/// Row i is shop asset i + 1; index 0 is the game money added and index 1 the magic stones
	/// spent, which is also shown as the price.
	/// </summary>
	private int[][]		m_naaDataForGameMoney;		// 交換で得ることのできるアイテム
	private bool		m_bFirstSaleDone;			// 初回購入済み

	/////////////////////////////////////////////////////////////////////
	// メソッド
	/////////////////////////////////////////////////////////////////////
	
	// コンストラクタ
	public LocalShopMgr()
	{
		m_naaDataForStarPiece = new int[0][];
		m_naaDataForGameMoney = new int[0][];
		m_bFirstSaleDone = false;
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
		m_naaDataForStarPiece = new int[6][];
		m_naaDataForStarPiece[0] = new int[2]; m_naaDataForStarPiece[0][0] = 1;		m_naaDataForStarPiece[0][1] = 100;
		m_naaDataForStarPiece[1] = new int[2]; m_naaDataForStarPiece[1][0] = 6;		m_naaDataForStarPiece[1][1] = 500;
		m_naaDataForStarPiece[2] = new int[2]; m_naaDataForStarPiece[2][0] = 12;	m_naaDataForStarPiece[2][1] = 900;
		m_naaDataForStarPiece[3] = new int[2]; m_naaDataForStarPiece[3][0] = 30;	m_naaDataForStarPiece[3][1] = 2000;
		m_naaDataForStarPiece[4] = new int[2]; m_naaDataForStarPiece[4][0] = 60;	m_naaDataForStarPiece[4][1] = 3800;
		m_naaDataForStarPiece[5] = new int[2]; m_naaDataForStarPiece[5][0] = 85;	m_naaDataForStarPiece[5][1] = 5000;

		m_naaDataForGameMoney = new int[6][];
		m_naaDataForGameMoney[0] = new int[2]; m_naaDataForGameMoney[0][0] =   15000;	m_naaDataForGameMoney[0][1] =   1;
		m_naaDataForGameMoney[1] = new int[2]; m_naaDataForGameMoney[1][0] =   50000;	m_naaDataForGameMoney[1][1] =   3;
		m_naaDataForGameMoney[2] = new int[2]; m_naaDataForGameMoney[2][0] =  150000;	m_naaDataForGameMoney[2][1] =   8;
		m_naaDataForGameMoney[3] = new int[2]; m_naaDataForGameMoney[3][0] =  300000;	m_naaDataForGameMoney[3][1] =  15;
		m_naaDataForGameMoney[4] = new int[2]; m_naaDataForGameMoney[4][0] =  500000;	m_naaDataForGameMoney[4][1] =  20;
		m_naaDataForGameMoney[5] = new int[2]; m_naaDataForGameMoney[5][0] = 1000000;	m_naaDataForGameMoney[5][1] =  30;
	}

	// 購入
	public void Purchase(int shopAssetId)
	{
		int num = 0;
		// Id 100 grants 5 stones only once; after the flag is set, 100 falls through to the table
		// path, becomes index 99, fails the range check and grants nothing.
		if(m_bFirstSaleDone == false && shopAssetId == 100)
		{
			m_bFirstSaleDone = true;
			num = 5;
		}
		else
		{
			--shopAssetId;
			if(shopAssetId < 0 || shopAssetId >= m_naaDataForStarPiece.Length)	{	return;	}
			// For example id 3 becomes index 2 and adds 12 stones.
			num = m_naaDataForStarPiece[shopAssetId][0];
		}

		LocalPlayerMgr playerMgr = APIAgent.Instance.GetLocalPlayerMgr();
		playerMgr.AddMagicStoneForUserMaster(num);
	}
	
	// 交換
	public void Exchange(int shopAssetId)
	{
		--shopAssetId;
		if(shopAssetId < 0 || shopAssetId >= m_naaDataForStarPiece.Length)	{	return;	}

		// For example id 2 becomes index 1: 50000 game money is added and 3 magic stones are used.
		int num_0	= m_naaDataForGameMoney[shopAssetId][0];
		int num_1	= m_naaDataForGameMoney[shopAssetId][1];

		LocalPlayerMgr playerMgr = APIAgent.Instance.GetLocalPlayerMgr();
		playerMgr.AddGameMoneyForUserMaster(num_0);
		playerMgr.UseMagicStoneForUserMaster(num_1);
	}

	// 初回購入が有効かどうか
	public bool IsFirstSaleValid()
	{
		return !m_bFirstSaleDone;
	}

	// 初回購入用のShopの情報を作る
	public ShopStarPieceUserData createShopStarPieceUserDataForFirst()
	{
		ShopStarPieceUserData data = new ShopStarPieceUserData ();
		// Once the first sale is done, the returned object keeps its default field values.
		if(m_bFirstSaleDone == false)
		{
			data.ShopAssetId		=	100;
			data.StarPieceNum		=	5;
			data.Price				=	string.Empty;
			data.ProductId			=	"starpiece_sale_1_1";
		}
		
		return data;
	}

	// Shopのスターピースの情報Arrayを作る
	public ShopStarPieceUserData[] createShopStarPieceUserDataArray()
	{
		int len = m_naaDataForStarPiece.Length;
		ShopStarPieceUserData[] datas = new ShopStarPieceUserData[len];
		for(int i=0; i<len; ++i)
		{
			ShopStarPieceUserData data = new ShopStarPieceUserData();
			data.ShopAssetId	=	1 + i;
			data.StarPieceNum	=	m_naaDataForStarPiece[i][0];
			data.Price			=	string.Empty;
			// Product ids follow the same 1-based numbering as ShopAssetId, so the third row gets
			// id 3 and a product id ending in 3.
			data.ProductId		=	"starpiece_1_" + (i + 1).ToString();
			datas[i]			=	data;
		}

		return datas;
	}

	// Shopのゲーム内通貨へ交換の情報Arrayを作る
	public ShopGameMoneyUserData[] createShopGameMoneyUserDataArray()
	{
		int len = m_naaDataForGameMoney.Length;
		ShopGameMoneyUserData[] datas = new ShopGameMoneyUserData[len];
		for(int i=0; i<len; ++i)
		{
			ShopGameMoneyUserData data = new ShopGameMoneyUserData();
			data.ShopAssetId		=	1 + i;
			data.GameMoneyNum		=	m_naaDataForGameMoney[i][0];
			data.Price				=	m_naaDataForGameMoney[i][1];
			datas[i]				=	data;
		}
		
		return datas;
	}
}
