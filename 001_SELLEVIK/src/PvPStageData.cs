/*
 * Turns the server's PvP stage JSON into stamina cost, start and end Unix times, life-loss
 * messages, a daily coin cap, optional marquee data and a reward list of AssetData. The JSON
 * constructor reads each field with a default and builds the reward list through
 * CreateClassDropList. It stamps the creation time last, and IsValid later compares the seconds
 * elapsed since that stamp with RemainingSecond. GetDropItemList maps the reward assets held by
 * the PvPSystem singleton's stage object into DropItem entries, choosing a small builder by asset
 * category. A builder may return null, and that entry is then skipped.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Snapshot of a time-limited PvP stage built from the server reply. The creation time is recorded
/// so IsValid can measure how long this copy has been held against the time the stage had left.
/// </summary>
public class PvPStageData {

	// instance変数:
	//	m_CreationTimeStamp	生成された日時を
	int	m_CreationTimeStamp		= 0;

	// instance変数:
	//	m_marqueeData	流れるマーキー情報
	MarqueeData	m_marqueeData		= null;

	public PvPStageData() {
		// The parameterless constructor leaves EndUxTime at 0 while stamping the current time, so
		// RemainingSecond is negative and IsValid is false; ClassDropList starts as an empty list,
		// not null.
		m_needStamina	= 0;

		m_startUxTime	= 0;
		m_endUxTime		= 0;

		m_LifeReduceStr				= string.Empty;
		m_LifeReduceStrShort		= string.Empty;

		// 生成日時を記録する(1970.1.1からの経過秒を記録)
		System.TimeSpan ts	= System.DateTime.UtcNow - new System.DateTime(1970, 1, 1);
		// Unix seconds, on the same clock as the server's endUxTime.
		m_CreationTimeStamp	= ( int )ts.TotalSeconds;
		classDropList		= new List<AssetData>();
	}

	//	コンストラクタ
	public PvPStageData( JSONObject json ) {
		// Logs the raw reply wrapped in a Unity rich-text color tag.
		Debug.Log( $"<color=Lime>{json}</color>" );
		// When json is null or a JSON null, every field keeps its default: the strings,
		// ClassDropList and MarqueeData stay null and the creation stamp stays 0, so
		// RemainingSecond is 0 and IsValid is false because Delta equals the whole current Unix
		// time.
		if( json != null && !( json.IsNull ) ) {
			m_needStamina = json.GetInt( "needStamina", 0 );
			m_startUxTime = json.GetInt( "startUxTime", 0 );

			m_LifeReduceStr			= json.GetString( "lifeMsg", string.Empty );
			CoinLimitNum			= json.GetInt( "todayCanGetCoinNum", 0 );
			m_LifeReduceStrShort	= json.GetString( "lifeMsgShort", string.Empty );

			//流れるマーキー情報
			JSONObject MarqueeInfo = json.GetJSONObject( "marqueeList" );
			// The marquee is built only when the key is present; otherwise MarqueeData stays null
			// and callers must check for it.
			if( MarqueeInfo != null ){
				m_marqueeData = new MarqueeData( MarqueeInfo );
			}
			m_endUxTime = json.GetInt( "endUxTime", 0 );
			// CreateClassDropList always returns a list, so when parsing ran, ClassDropList is
			// empty rather than null if the key is missing.
			classDropList = CreateClassDropList( json.GetJSONObject( "classDropList" ) );

			// 生成日時を記録する(1970.1.1からの経過秒を記録)
			System.TimeSpan ts	= System.DateTime.UtcNow - new System.DateTime(1970, 1, 1);
			// The stamp is taken after all parsing, so IsValid measures from the moment the object
			// was finished.
			m_CreationTimeStamp	= ( int )ts.TotalSeconds;
		}
	}

	/// <summary>
	/// 滞在可能時間
	/// </summary>
	public int RemainingSecond {
		get {
			// Seconds the stage had left when this data was built, up to the server's end time. Zero
			// or negative when endUxTime is missing or already past, and then IsValid is never true.
			return this.EndUxTime - m_CreationTimeStamp;
		}
	}

	//Property
	public int NeedStamina{
		get{ return m_needStamina; }
		set{ m_needStamina=value; }
	}
	private int m_needStamina;

	public int StartUxTime{
		get{ return m_startUxTime; }
		set{ m_startUxTime=value; }
	}
	private int m_startUxTime;

	public int EndUxTime{
		get{ return m_endUxTime; }
		set{ m_endUxTime=value; }
	}
	private int m_endUxTime;

	/// <summary>
	/// 体力回復タイマー表示 - ライフ減少メッセージ
	/// 例: ライフ1減少中！ / 体力1減少中
	/// </summary>
	public string LifeReduceStr {
		get {
			return this.m_LifeReduceStr;
		}
		set {
			this.m_LifeReduceStr = value;
		}
	}
	private string	m_LifeReduceStr;

	/// <summary>
	/// 体力回復タイマー表示(小) - ライフ減少メッセージ
	/// 例: ライフ1減少中！
	/// </summary>
	public string LifeReduceStrShort {
		get {
			return this.m_LifeReduceStrShort;
		}
		set {
			this.m_LifeReduceStrShort = value;
		}
	}
	private string	m_LifeReduceStrShort;

	/// <summary>
	/// この日獲得可能なPvPチップ上限数
	/// </summary>
	public int CoinLimitNum { get; private set; }

	/// <summary>
	/// 流れるマーキー情報を取得
	/// </summary>
	public MarqueeData MarqueeData {
		get { 
			return m_marqueeData; 
		}
	}

	/// <summary>
	/// このデータは有効か
	/// </summary>
	public bool IsValid {
		get {
			// 経過秒を取得
			System.TimeSpan ts		= System.DateTime.UtcNow - new System.DateTime(1970, 1, 1);
			int				Now		= ( int )ts.TotalSeconds;
			// Delta is seconds since this object was built. Example: data built 3600 seconds before
			// the stage's end and 3000 seconds ago gives Delta 3000, which is still valid; at 3600
			// or more (the end reached) it is not.
			int				Delta	= Now - m_CreationTimeStamp;

			// ステージが開放されてからマップ入場までの
			// 経過秒が、滞在可能時間より小さければ有効
			if( Delta < this.RemainingSecond ) {
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// マップの種類を取得
	/// </summary>
	public WorldStageMasterData.STAGE_TYPE Type {
		get {
			return WorldStageMasterData.STAGE_TYPE.PVP;
		}
	}

	public List<AssetData> ClassDropList{
		get{ return classDropList; }
		set{ classDropList=value; }
	}
	private List<AssetData> classDropList;

	/// <summary>
	/// Builds one AssetData per non-null element of the JSON array, in array order; missing keys
	/// read as 0 or empty, so a bare {} element becomes category 0 with value 0 and count 0. A null
	/// or JSON-null input gives an empty list.
	/// </summary>
	public List<AssetData> CreateClassDropList( JSONObject json ) {
		List<AssetData>	table	= new List<AssetData>();

		if( null != json && !( json.IsNull ) ) {
			for( int i = 0; i < json.Count; i++ ) {

				JSONObject	set		= json[ i ];
				if( null != set && !( set.IsNull ) ) {
					int     categoryId	= set.GetInt( "assetCategoryId", 0 );
					int     value		= set.GetInt( "assetValue", 0 );
					int     num			= set.GetInt( "assetNum", 0 );
					string  name		= set.GetString( "name", string.Empty );
					int     RibbonType	= set.GetInt( "ribbonType", 0 );

					// The category id is cast straight to the enum, so ids the switch in
					// GetDropItemList does not list fall to its default branch and are dropped
					// there.
					AssetData	assetData				= new AssetData( ( AssetData.CATEGORY )categoryId, value, num );
					assetData.AssetDisplayName	= name;
					assetData.RibbonType		= RibbonType;
					table.Add( assetData );
				}
			}
		}
		return table;
	}
	//報酬アイテム
	public List<DropItem> GetDropItemList(){
		List<DropItem>	dropItemList	= new List<DropItem>();
		// Reads the list from PvPSystem.Instance's current stage object, not from this instance's
		// ClassDropList, so the result is the same whichever PvPStageData it is called on.
		List<AssetData>	assetDataList	= PvPSystem.Instance.PvPStageDataObject.ClassDropList;

		if( null != assetDataList ) {
			foreach( AssetData assetData in assetDataList ) {
				DropItem	dropItem;
				switch( assetData.AssetCategoryId ) {
				case AssetData.CATEGORY.MONSTER:
					dropItem	= GetMonsterByAssetData( assetData );
					break;
				case AssetData.CATEGORY.MATERIAL:
					dropItem	= GetMaterialByAssetData( assetData );
					break;
				case AssetData.CATEGORY.MONSTER_CHUNK:
					dropItem	= GetChunkByAssetData( assetData );
					break;
				case AssetData.CATEGORY.SOUL_CHUNK:
					dropItem	= GetSoulSeedByAssetData( assetData );
					break;
				case AssetData.CATEGORY.MATERIAL_CHUNK:
					dropItem	= GetMaterialChunkByAssetData( assetData );
					break;
				case AssetData.CATEGORY.TREASURE_EVENT:
					dropItem	= GetTreasureByAssetData( assetData );
					break;

				case AssetData.CATEGORY.ITEM:
					// For ITEM assets, AssetValue holds the item id; only arena coins yield an
					// entry and every other item is skipped.
					switch( ( UserItemData.ITEM_ID )assetData.AssetValue ) {
					case UserItemData.ITEM_ID.ARENA_COIN:
						dropItem	= GetArenaCoinByAssetData( assetData );
						break;
					default:
						dropItem	= null;
						break;
					}
					break;

				case AssetData.CATEGORY.SOUL_BERRY:
					dropItem	= GetDropItemByAssetData( assetData, DropItem.DROPTYPE.SOUL_BERRY );
					break;
				case AssetData.CATEGORY.TITLE:
					dropItem	= GetDropItemByAssetData( assetData, DropItem.DROPTYPE.TITLE );
					break;
				case AssetData.CATEGORY.ARTIFACT:
					dropItem	= GetDropItemByAssetData( assetData, DropItem.DROPTYPE.ARTIFACT );
					break;

				default:
					dropItem	= null;
					break;
				}

				// Null results from unsupported categories, other items or USED materials are left
				// out, so the output may be shorter than the input but keeps its order.
				if( null != dropItem ) {
					dropItemList.Add( dropItem );
				}
			}
		}

		return dropItemList;
	}

	DropItem	GetMonsterByAssetData( AssetData asset ) {
		return new DropItem() {
			Type	= DropItem.DROPTYPE.MONSTER,
			IconID	= asset.AssetValue,
			Num		= asset.AssetNum,
			Info	= asset.AssetDisplayName
		};
	}
	/// <summary>
	/// Chooses the state in order: a positive ribbon gives NOT_GET whether or not the material is
	/// owned; otherwise owned gives ALREADY_GET, and not owned gives USED, which returns null.
	/// Example: ribbon 2 yields NOT_GET with rarity (MATERIAL_RARITY)2; ribbon 0 and not owned
	/// yields no entry.
	/// </summary>
	DropItem	GetMaterialByAssetData( AssetData asset ) {
		DropItem				dropItem;
		DropItem.ITEM_STATE	    itemState;
		bool					hasMaterial	= masterDataManager.Instance.userMonster.hasMaterial( asset.AssetValue );
		int						RibbonType	= asset.RibbonType;
		string					Name		= DataAgent.Instance.GetMaterialName( asset.AssetValue );

		if( 0 < RibbonType ) {
			itemState	= DropItem.ITEM_STATE.NOT_GET;
		} else if( hasMaterial ) {
			itemState	= DropItem.ITEM_STATE.ALREADY_GET;
		} else {
			itemState	= DropItem.ITEM_STATE.USED;
		}

		if( itemState != DropItem.ITEM_STATE.USED ) {
			dropItem	= new DropItem(
							DropItem.DROPTYPE.MATERIAL,
							asset.AssetValue,
							Name,
							itemState,
							( DropItem.MATERIAL_RARITY )RibbonType
						);
		} else {
			dropItem	= null;
		}

		return dropItem;
	}
	DropItem	GetTreasureByAssetData( AssetData asset ) {
		return new DropItem() {
			Type	= DropItem.DROPTYPE.TREASURE,
			IconID	= asset.AssetValue,
			Num		= asset.AssetNum,
			Info	= asset.AssetDisplayName
		};
	}
	/// <summary>
	/// Num and the name are not set here; the label comes from the chunk record instead.
	/// </summary>
	DropItem	GetChunkByAssetData( AssetData asset ) {
		DropItem					dropItem	= new DropItem();
		// The chunk record is looked up by AssetNum, while AssetValue supplies the icon.
		MonsterChunkTable.MonsterChunkData	monsterChunk	= MasterDataAssets.GetMonsterChunkRecord( asset.AssetNum );

		dropItem.IconID	= asset.AssetValue;
		dropItem.Type	= DropItem.DROPTYPE.CHUNK;
		dropItem.Info	= QuestManager.Instance.GetChunkLabel( monsterChunk.MonsterId, monsterChunk.SortId );

		return dropItem;
	}
	/// <summary>
	/// Only type and icon are set, so no count or name is shown for material chunks.
	/// </summary>
	DropItem	GetMaterialChunkByAssetData( AssetData asset ) {
		return new DropItem() {
			Type	= DropItem.DROPTYPE.MATERIAL_CHUNK,
			IconID	= asset.AssetValue
		};
	}
	/// <summary>
	/// Like material chunks, soul seeds carry only type and icon.
	/// </summary>
	DropItem	GetSoulSeedByAssetData( AssetData asset ) {
		return new DropItem() {
			Type	= DropItem.DROPTYPE.SOUL_SEED,
			IconID	= asset.AssetValue,
		};
	}
	DropItem	GetArenaCoinByAssetData( AssetData asset ) {
		return new DropItem() {
			Type	= DropItem.DROPTYPE.ARENA_COIN,
			IconID	= asset.AssetValue,
			Num		= asset.AssetNum,
			Info	= asset.AssetDisplayName
		};
	}

	/// <summary>
	/// Shared builder for soul berries, titles and artifacts, copying icon, count and display name
	/// under the given drop type.
	/// </summary>
	DropItem	GetDropItemByAssetData( AssetData asset, DropItem.DROPTYPE _dropType ) {
		return new DropItem() {
			Type	= _dropType,
			IconID	= asset.AssetValue,
			Num		= asset.AssetNum,
			Info	= asset.AssetDisplayName
		};
	}
}
