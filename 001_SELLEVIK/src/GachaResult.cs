/*
 * Parses one gacha draw from server JSON into read-only properties: the hit asset, a stand asset,
 * the user's owned copy, soul-over replacement items and an optional nested set result. For hit
 * and stand, it registers monster or weapon bundle download info into the shared
 * masterDataManager.Instance.userTemporary.m_oDictAssetBundleInfo, keyed by file name, keeping any
 * entry already present. Rarity and attribute are looked up lazily from monster or weapon master
 * data and cached. GetIconType turns the server action code into a result icon, reading the code
 * differently for monsters and weapons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ガチャ演出の最終的な結果を扱うクラス
/// 演出改修で、捨て魔石が廃止されましたので、それを挟むアイテムはすべてイベントメダルに変更となり、
/// 限界突破モンスターの場合は、素材として利用するイベントメダルが送られてきます。
/// </summary>
public class GachaResult
{
	public enum ResultIconType : int
	{
		NONE = 0,
		NEW,		//「NEW」
		SOUL_ADD,	//「SOUL」
		MANA_GET,	//「MANA」※変更後は使わないかも。
		SOUL_MAX,	//「MAX」
		ITEM_GET,	//「GET」
	}

	public enum MonsterActionType : int
	{
		kNew = 1,   //! 新規でモンスターをゲットした
		kSoul,//! ソウルアップした
		kMana,//! マナを取得(もう貰わない。代わりにイベントメダルになる）
		kSoulMax,	//! ソウルMax
		kItem,
	}

	public enum IDX_SOUL_OVER : int
	{
		ASSETCATEGORY = 0,
		ASSETVAL,
		ASSETNUM,
		MAX
	}

	/// <summary>
	/// A value of -1 means the lookup has not run yet. GetHitRarity and GetHitAttribute fill these
	/// on their first call.
	/// </summary>
	private int m_rarity = -1;
	private int m_attribute = -1;

	/// <summary>
	/// Private, so every instance must be built from JSON.
	/// </summary>
	private GachaResult() {}

	public GachaResult( JSONObject json )
	{
		// Integer flags become true only when greater than 0. A missing key gives the default 0,
		// which means false.
		m_fixedFlag = json.GetInt( "fixedFlg" , 0 ) > 0;
		m_actionType = json.GetInt( "actionType" , 0 ) ;
		m_feint = json.GetInt( "feint" , 0 ) > 0;
		// A missing recommendLv gives -1 rather than 0.
		m_recommendLv = json.GetInt( "recommendLv" , -1 ) ;

		// hitMonsterData is optional. When it is absent, the hit properties keep their type
		// defaults, no download info is registered and m_hitExtraRewardOverall stays null.
		JSONObject dataHitMonster = json.GetJSONObject( "hitMonsterData" );
		if( dataHitMonster != null )
		{
			// ダウンロードアセット追加と一緒にやりますので、オブジェクトを用意.
			response_GET_ASSET_BUNDLE_INFO_ITEM_MINI.ArgData arg = null ;

			m_hitMonsterId = dataHitMonster.GetInt( "monsterId" , 0 );
			// A missing assetCategoryId is treated as MONSTER.
			m_hitAssetCategory = (AssetData.CATEGORY)dataHitMonster.GetInt( "assetCategoryId" , (int)AssetData.CATEGORY.MONSTER );
			m_hitMonsterLv = dataHitMonster.GetInt( "lv" , 0 );
			// Soul defaults to 1 when the key is missing.
			m_hitMonsterSoul = dataHitMonster.GetInt( "soul" , 1 );

			// ハッシュやバージョン情報取得
			string strHash = null ;
			// The legacy hash is logged as an error but still used. hashAndroid is checked
			// afterwards, so it wins when both exist. With neither key, strHash stays null.
			if( dataHitMonster.HasField("hash") )
			{
				Debug.LogError( "Weapon asset for GachaResult using OLD hash.  Use hashAndroid and hashIos" );
				Debug.LogError( dataHitMonster.ToString() );

				strHash = dataHitMonster.GetString( "hash" , string.Empty );
			}
			if( dataHitMonster.HasField("hashAndroid") )
			{
				strHash = dataHitMonster.GetString( "hashAndroid" , string.Empty );
			}
			int nVersion = dataHitMonster.GetInt( "ver" , 0 );

			// モンスターなら？
			if( m_hitAssetCategory == AssetData.CATEGORY.MONSTER )
			{
				// ここでダウンロードアセット情報に追加.
				arg = new response_GET_ASSET_BUNDLE_INFO_ITEM_MINI.ArgData();
				// The id is zero-padded to four digits, so id 37 gives
				// "Images/QuestMonster/monster_0037.unity3d". Ids above 9999 keep all their
				// digits.
				arg.OutPath = "Images/QuestMonster/monster_" + m_hitMonsterId.ToString( "D4" ) + ".unity3d";
				arg.Version = nVersion ;
				arg.Hash = strHash ;
				arg.HasResolution = true;

				// 追加
				this.AddMonsterDownloadAssetData( arg );

			}
			// ウェポンなら？
			else if( m_hitAssetCategory == AssetData.CATEGORY.WEAPON )
			{
				// ここでダウンロードアセット情報に追加.
				AddWeaponDownloadAssetData( strHash , nVersion , m_hitMonsterId );
			}

			// Built from the same hitMonsterData object, so extra rewards exist only when hit data
			// was sent.
			m_hitExtraRewardOverall = ExtraRewardOverall.CreateExtraRewardsByJson( dataHitMonster );
		}

		// 限界突破時の素材のはずなので、よく見たらいらないです・・・・
		JSONObject dataStandMonster = json.GetJSONObject( "standMonsterData" );
		// Parsed like the hit data, including bundle registration, but without level, soul or
		// extra rewards.
		if( dataStandMonster != null )
		{
			m_standMonsterId = dataStandMonster.GetInt( "monsterId" , 0 );
			m_standAssetCategory = (AssetData.CATEGORY)dataStandMonster.GetInt( "assetCategoryId" , (int)AssetData.CATEGORY.MONSTER );

			// ハッシュやバージョン情報取得
			string strHash = null ;
			if( dataStandMonster.HasField("hash") )
			{
				Debug.LogError( "monster asset for GachaResult using OLD hash.  Use hashAndroid and hashIos" );
				Debug.LogError( dataStandMonster.ToString() );

				strHash = dataStandMonster.GetString( "hash" , string.Empty );
			}
			if( dataStandMonster.HasField("hashAndroid") )
			{
				strHash = dataStandMonster.GetString( "hashAndroid" , string.Empty );
			}
			int nVersion = dataStandMonster.GetInt( "ver" , 0 );

			// モンスターなら？
			if( m_standAssetCategory == AssetData.CATEGORY.MONSTER )
			{
				// ここでダウンロードアセット情報に追加.
				response_GET_ASSET_BUNDLE_INFO_ITEM_MINI.ArgData arg = new response_GET_ASSET_BUNDLE_INFO_ITEM_MINI.ArgData();
				arg.OutPath = "Images/QuestMonster/monster_" + m_standMonsterId.ToString( "D4" ) + ".unity3d";
				arg.Version = nVersion ;
				arg.Hash = strHash ;
				arg.HasResolution = true;

				// 追加
				this.AddMonsterDownloadAssetData( arg );

			}
			// ウェポンなら？
			else if( m_standAssetCategory == AssetData.CATEGORY.WEAPON )
			{
				// ここでダウンロードアセット情報に追加.
				AddWeaponDownloadAssetData( strHash , nVersion , m_standMonsterId );
			}
		}

		// ユーザー所持のデータ
		JSONObject dataUserMonster = json.GetJSONObject( "userMonsterData" );
		// Without userMonsterData, the user properties keep their type defaults, including 0 for
		// both soul values.
		if( dataUserMonster != null )
		{
			m_userMonsterId = dataUserMonster.GetInt( "userMonsterId" , 0 );
			m_userItemAssetCategory = (AssetData.CATEGORY)dataUserMonster.GetInt( "assetCategoryId" , (int)AssetData.CATEGORY.MONSTER );
			// モンスター、武器共通
			m_userMonsterLv = dataUserMonster.GetInt( "lv" , 1 );
			m_lvUpdateFlg = dataUserMonster.GetInt( "lvUpdateFlg" , 0 ) > 0;
			// Monsters report one soul value and get -1 as the old value. Weapons report both
			// afterSoul and beforeSoul. Other categories leave both soul properties at 0.
			switch( m_userItemAssetCategory )
			{
			case AssetData.CATEGORY.MONSTER:
				m_userMonsterSoul = dataUserMonster.GetInt( "soul" , 1 );
				m_userMonsterSoulOld = -1;
				break;
			case AssetData.CATEGORY.WEAPON:
				m_userMonsterSoul = dataUserMonster.GetInt( "afterSoul" , 1 );
				m_userMonsterSoulOld = dataUserMonster.GetInt( "beforeSoul" , -1 );
				break;
			}
		}

		// 同じものを引いた時の置き換え(消す)アイテム一覧
		JSONObject dataSoulOver = json.GetJSONObject("soulOver");
		// Stays null when soulOver is missing or not an array, so callers must handle null
		// separately from an empty list.
		SoulOverItems = null;
		if( dataSoulOver != null && dataSoulOver.IsArray == true )
		{
			SoulOverItems = new List<AssetData>();
			for( int i = 0; i < dataSoulOver.Count; i++ )
			{
				// Each element must hold at least three ints, ordered as IDX_SOUL_OVER says:
				// category, value, count. An entry [category, 120, 3] becomes AssetData(category,
				// 120, 3), and a shorter array throws on indexing.
				int[] aItem = dataSoulOver.GetIntArray( i );
				int aCategory = aItem[(int)IDX_SOUL_OVER.ASSETCATEGORY];
				int aVal      = aItem[(int)IDX_SOUL_OVER.ASSETVAL     ];
				int aNum      = aItem[(int)IDX_SOUL_OVER.ASSETNUM     ];

				// Entries with unknown categories are logged and dropped, so the list can be
				// shorter than the JSON array.
				if( Enum.IsDefined( typeof(AssetData.CATEGORY) , aCategory ) == true )
				{
					AssetData data = new AssetData( (AssetData.CATEGORY)aCategory , aVal , aNum );

					// The description names the hit asset, so hitMonsterData must be parsed before
					// soulOver. That is why this block follows the hit block.
					data.Description = UIUtil.Format(UIManager.LocalizeKey("PRIZE_SOULOVER_REASON_MONSTER", "{0}取得で獲得"),
						AssetData.GetAssetName((int)this.m_hitAssetCategory, this.m_hitMonsterId));

					SoulOverItems.Add( data );
				}
				else
				{
					UnityEngine.Debug.LogError( "GachaResult irregular aCategory="+aCategory );
				}
			}
		}

		m_setAsset = null;
		JSONObject dataSetAsset = json.GetJSONObject("setAsset");
		// Only the first setAsset entry is parsed. It goes through this same constructor, so it
		// registers its own downloads and may nest a further setAsset.
		if( UIUtil.JSON_IsNull(dataSetAsset) == false && UIUtil.JSON_IsEmpty(dataSetAsset) == false )
		{
			m_setAsset = new GachaResult( dataSetAsset[0] );
		}
	}

	/// <summary>
	/// Every property below has a private setter, so only the constructor writes them.
	/// </summary>
	public bool m_fixedFlag{
		get;private set;
	}

	public int m_actionType
	{
		get;private set;
	}

	public bool m_feint
	{
		get;private set;
	}

	public int m_hitMonsterId
	{
		get;private set;
	}

	public AssetData.CATEGORY m_hitAssetCategory
	{
		get;private set;
	}
	
	public int m_hitMonsterLv
	{
		get;private set;
	}
	
	public int m_hitMonsterSoul
	{
		get;private set;
	}


	public int m_standMonsterId
	{
		get; private set;
	}
	
	public AssetData.CATEGORY m_standAssetCategory
	{
		get; private set;
	}
	
	public int m_userMonsterId
	{
		get;private set;
	}
	
	public int m_userMonsterLv
	{
		get; private set;
	}
	
	/// <summary>
	/// ガチャ結果のソウル値
	/// （現状ガチャ結果の武器（兵器？）は直接アイテムとして登録されてしまう）
	/// </summary>
	public int m_userMonsterSoul
	{
		get; private set;
	}
	/// <summary>
	/// -1 for monsters, and beforeSoul or -1 for weapons.
	/// </summary>
	public int m_userMonsterSoulOld
	{
		get; private set;
	}

	public AssetData.CATEGORY m_userItemAssetCategory
	{
		get; private set;
	}
	
	public bool m_lvUpdateFlg
	{
		get; private set;
	}

	/// <summary>
	/// 同じものを引いた時に総魔石に変換される追加アイテム
	/// </summary>
	public List<AssetData> SoulOverItems
	{
		get; private set;
	}

	public int m_recommendLv
	{
		get; private set;
	}
	public ExtraRewardOverall m_hitExtraRewardOverall
	{
		get; private set;
	}
	/// <summary>
	/// Null when setAsset is missing or empty.
	/// </summary>
	public GachaResult m_setAsset { get; private set; }   //セット召喚

	/// <summary>
	/// モンスターのダウンロードアセット情報追加.
	/// </summary>
	/// <param name="_arg"></param>
	private void AddMonsterDownloadAssetData( response_GET_ASSET_BUNDLE_INFO_ITEM_MINI.ArgData _arg )
	{
		// ダウンロードアセット情報生成.
		response_GET_ASSET_BUNDLE_INFO_ITEM_MINI orgs = new response_GET_ASSET_BUNDLE_INFO_ITEM_MINI( _arg );
		// Adds the bundle info only when the shared dictionary exists and has no entry for that
		// file name. The first registration wins, so repeated draws of the same asset add nothing
		// more.
		if( orgs != null )
		{
			// バージョン情報アセットバンドル情報を生成.
			AssetBundleVersionInfo info = orgs.CreateAssetBundleVersionInfo();
			if( info != null )
			{
				// 格納前にキーが存在していないかチェック.
				if( masterDataManager.Instance.userTemporary.m_oDictAssetBundleInfo != null )
				{
					if( masterDataManager.Instance.userTemporary.m_oDictAssetBundleInfo.ContainsKey( info.FileName ) == false )
					{
						// 格納.
						masterDataManager.Instance.userTemporary.m_oDictAssetBundleInfo.Add( info.FileName , info );
					}
				}
			}
		}
	}

	/// <summary>
	/// 武器のダウンロードアセット情報追加.
	/// </summary>
	private void AddWeaponDownloadAssetData( string hash, int ver , int weaponId )
	{
		// ダウンロードアセット情報生成.
		response_GET_ASSET_BUNDLE_INFO_ITEM orgs = response_GET_ASSET_BUNDLE_INFO_ITEM.CreateWeapon( hash , ver , weaponId );
		// Same registration rule as for monsters, but the request comes from the CreateWeapon
		// factory with hash, version and id, not a prebuilt path.
		if( orgs != null )
		{
			// バージョン情報アセットバンドル情報を生成.
			AssetBundleVersionInfo info = orgs.CreateAssetBundleVersionInfo();
			if( info != null )
			{
				// 格納前にキーが存在していないかチェック.
				if( masterDataManager.Instance.userTemporary.m_oDictAssetBundleInfo != null )
				{
					if( masterDataManager.Instance.userTemporary.m_oDictAssetBundleInfo.ContainsKey( info.FileName ) == false )
					{
						// 格納.
						masterDataManager.Instance.userTemporary.m_oDictAssetBundleInfo.Add( info.FileName , info );
					}
				}
			}
		}
	}

	/// <summary>
	/// Falls back to 1 when the master record is missing or the category is neither MONSTER nor
	/// WEAPON. The result is stored in m_rarity, so later calls skip the lookup.
	/// </summary>
	public int GetHitRarity()
	{
		if( m_rarity < 0 )
		{
			m_rarity = 1 ;

			// ヒットしたアイテムのアセット区分によって取得処理が違う.
			if( this.m_hitAssetCategory == AssetData.CATEGORY.MONSTER )
			{
				// マスターデータ取得.
				monsterMasterData mmd = masterDataManager.Instance.getMonsterMasterData( this.m_hitMonsterId );
				if( mmd != null )
				{
					m_rarity = mmd.Rare ;
				}

			}
			else if( this.m_hitAssetCategory == AssetData.CATEGORY.WEAPON )
			{
				// マスターデータ取得.
				WeaponMasterCache cache = Singleton<WeaponManager>.Instance.GetWeaponMaster( this.m_hitMonsterId );
				if( cache != null )
				{
					m_rarity = cache.Rarity ;
				}
			}
		}

		return m_rarity ;
	}

	/// <summary>
	/// Same lazy pattern as GetHitRarity, with 1 as the fallback when there is no master record.
	/// </summary>
	public int GetHitAttribute()
	{
		if( m_attribute < 0 )
		{
			m_attribute = 1 ;

			// ヒットしたアイテムのアセット区分によって取得処理が違う.
			if( this.m_hitAssetCategory == AssetData.CATEGORY.MONSTER )
			{
				// マスターデータ取得.
				monsterMasterData mmd = masterDataManager.Instance.getMonsterMasterData( this.m_hitMonsterId );
				if( mmd != null )
				{
					m_attribute = mmd.Attribute ;
				}

			}
			else if( this.m_hitAssetCategory == AssetData.CATEGORY.WEAPON )
			{
				// マスターデータ取得.
				WeaponMasterCache cache = Singleton<WeaponManager>.Instance.GetWeaponMaster( this.m_hitMonsterId );
				if( cache != null )
				{
					m_attribute = cache.Attribute ;
				}
			}
		}

		return m_attribute ;
	}

	/// <summary>
	/// Monsters return the master explanation. Weapons return the action-skill description from the
	/// growth row for the current soul. Anything unmatched returns an empty string.
	/// </summary>
	public string GetDescription() 
	{
		// ヒットしたアイテムのアセット区分によって取得処理が違う.
		if( this.m_hitAssetCategory == AssetData.CATEGORY.MONSTER )
		{
			// マスターデータ取得.
			monsterMasterData mmd = masterDataManager.Instance.getMonsterMasterData( this.m_hitMonsterId );
			if( mmd != null )
			{
				return mmd.Explanation ;
			}

		}
		else if( this.m_hitAssetCategory == AssetData.CATEGORY.WEAPON )
		{
			// マスターデータ取得.
			// ソウル考慮
			int soul = this.m_hitMonsterSoul;
			// Soul values of 0 or below read the soul-1 growth row. For example, soul 0 uses row 1
			// and soul 3 uses row 3.
			soul = ( m_hitMonsterSoul <= 0 ) ? 1 : m_hitMonsterSoul ;
			WeaponGrowthMasterCache cacheWGM = Singleton<WeaponManager>.Instance.GetWeaponGrowthMaster( this.m_hitMonsterId , soul );
			if( cacheWGM != null )
			{
				WeaponActionSkillMasterCache cacheWASM = cacheWGM.SkillMaster;
				return cacheWASM.Description ;
			}
		}

		return string.Empty ;
	}

	/// <summary>
	/// Returns BALL for every category, including ones not listed.
	/// </summary>
	public GachaBallShape GetGachaBallShape()
	{
		// ヒットしたアイテムのアセット区分によって取得処理が違う.
		if( this.m_hitAssetCategory == AssetData.CATEGORY.MONSTER )
		{
			return GachaBallShape.BALL;
		}
		else if( this.m_hitAssetCategory == AssetData.CATEGORY.WEAPON )
		{
			return GachaBallShape.BALL;
		}

		return GachaBallShape.BALL;
	}

	/// <summary>
	/// A NONE category falls back to the hit category. For monsters, actionType 4 casts to kSoulMax
	/// and gives SOUL_MAX. For weapons, the same number is read as an ExtraRewardWeapon.ActionType.
	/// Codes with no case, and other categories, give NONE.
	/// </summary>
	public ResultIconType GetIconType( int actionType , AssetData.CATEGORY category=AssetData.CATEGORY.NONE )
	{
		// モードによってキャスト変更する必要がある.
		if( category == AssetData.CATEGORY.NONE )
		{
			category = this.m_hitAssetCategory ;
		}

		ResultIconType type = ResultIconType.NONE ;

		switch( category )
		{
		// 今の所処理は同じだけどねー・・・けど一応ここでタイプ分け.
		case AssetData.CATEGORY.MONSTER:
			switch( (MonsterActionType)actionType )
			{
			case MonsterActionType.kNew					: type = ResultIconType.NEW ;		break ;
			case MonsterActionType.kSoul				: type = ResultIconType.SOUL_ADD ;	break ;
			case MonsterActionType.kMana				: type = ResultIconType.MANA_GET ;	break ;
			case MonsterActionType.kSoulMax				: type = ResultIconType.SOUL_MAX ;	break ;
			case MonsterActionType.kItem				: type = ResultIconType.ITEM_GET ;	break ;
			}
			break ;
		case AssetData.CATEGORY.WEAPON:
			switch( (ExtraRewardWeapon.ActionType)actionType )
			{
			case ExtraRewardWeapon.ActionType.NONE 		    : type = ResultIconType.NONE ;		break ;
			case ExtraRewardWeapon.ActionType.NEW 		    : type = ResultIconType.NEW ;		break ;
			case ExtraRewardWeapon.ActionType.SOULUP	    : type = ResultIconType.SOUL_ADD ;	break ;
			case ExtraRewardWeapon.ActionType.SOULMAX	    : type = ResultIconType.SOUL_MAX ;	break ;
			case ExtraRewardWeapon.ActionType.SOULMAXOVERITEM	: type = ResultIconType.ITEM_GET ;	break ;
			}
			break ;
		}

		return type ;
	}

	
	/// <summary>
	/// Calls are removed at build time unless DEBUG_GACHA_RESULT is defined, so their argument
	/// expressions are not evaluated either.
	/// </summary>
	[System.Diagnostics.Conditional("DEBUG_GACHA_RESULT")]
	private void _DebugLog( object message )
	{
		Debug.Log("<color=yellow>[GachaResult]"+message+"</color>");
	}

}
