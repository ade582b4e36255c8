/*
 * Holds one owned item's id, count and name, built either directly or from JSON keys assetValue,
 * assetNum and name. Static helpers pick the localized unit word for an item id and pass texture
 * work to AssetManager. ITEM_TYPE and ITEM_ID are separate numbering schemes whose names overlap
 * but whose values differ; GATE_KEY, for example, is 4 as a type and 5 as an id.
 */
using UnityEngine;


//
// ユーザのアイテムデータ
//
public class UserItemData
{
    public enum ITEM_TYPE
    {
        BORG_COIN	        = 1,    // ボーグコイン
        MATERIAL_BOOST	    = 2,    // 素材ブースト
        ARENA_COIN	        = 3,    // アリーナコイン
        GATE_KEY	        = 4,    // ゲートキー
        ELEST_COIN	        = 5,    // エレストコイン 
        SPECIAL_CHARACTER   = 6,	// スペシャルキャラクター
        GACHA_TICKET	    = 7,	// ガチャチケット
        SPECIAL_ITEM	    = 8,	// スペシャルアイテム
        MONSTER_TICKET	    = 9,	// モンスターチケット
        SEVENTH_COIN	    = 10,	// 第7コイン
        EVENT_KEY		    = 11,	// イベントキー
        TROPHY			    = 12,	// トロフィー
        DIVINE_EVENT_KEY    = 13,	// 神ノ巫女イベントの鍵
		VOTING_CARD 	    = 14,	// 投票チケット
        SEED                = 15,   // 種
		ANNIVERSARY_COIN	= 16,	// 創立記念祭コイン
		LIFE_RECOVERY	    = 17,	// 体力回復
        FORCE_AROUSAL       = 18,   // 覚醒の鍵
        FORCE_OPEN          = 19,   // 開放の鍵
        TOPAZ               = 20,   // 黄玉(きぎょく)
        /// <summary>
        /// Jumps from 20 to 22; no member has value 21.
        /// </summary>
        ARTIFACT_TREASURE   = 22,   // 宝物
	}

	public enum ITEM_ID
    {
        BORG_COIN 	        = 1,  	// ボーグコイン
        MATERIAL_BOOST      = 2,	// 素材ブースト
        ARENA_COIN 	        = 3,	// アリーナコイン
        MINI_BOOST	        = 4,	// ミニブースト   
        GATE_KEY	        = 5,	// ゲートキー     
        ELEST_COIN	        = 6,	// エレストコイン   
        LOGIN_BONUS_COIN    = 12,	// ログインボーナスコイン
		DIVINE_TROPHY 	    = 16,	// 神ノ巫女戦トロフィー
        ANNIVERSARY_COIN    = 41,	// 創立記念祭コイン
        LIFE_POTION_ALL     = 46,   // 体力回復薬(全)
        LIFE_POTION_HALF    = 47,   // 体力回復薬(半)
        FORCE_AROUSAL       = 48,   // 覚醒の鍵
        FORCE_OPEN          = 49,   // 開放の鍵
        TOPAZ               = 50,   // 黄玉
        GACHA_TICKET_RARE10 = 62,   // ガチャチケット　レア確10
	}

    private int itemId;
    private int num;
    private string name;
    public UserItemData(int _itemId, int _num, string _name)
    {
        itemId = _itemId;
        num = _num;
        name = _name;
    }

    /// <summary>
    /// Each field is read only when its key exists. Absent keys leave itemId and num at 0 and name
    /// at null, not an empty string.
    /// </summary>
    public UserItemData(JSONObject json)
    {
        if (json.HasField("assetValue"))
        {
            itemId = json.GetInt("assetValue", 0);
        }

        if (json.HasField("assetNum"))
        {
            num = json.GetInt("assetNum", 0);
        }

        if( json.HasField("name"))
        {
            name = json.GetString("name", string.Empty );
        }
    }

    public int ItemId
    {
        get
        {
            return itemId;
        }
    }

    public int Num
    {
        get
        {
            return num;
        }
    }

    public string Name
    {
        get
        {
            return name;
        }
    }

	/// <summary>
	/// アイテム名単位を取得する.
	/// </summary>
	public static string GetUnitNameByItemID( int _itemId ) {

		string _name = string.Empty;

		// Items 46, 48 and 50 take the "COLLECTION_PIECE" word. Every other id, including
		// neighbours 47 and 49, takes "COLLECTION_SHEET".
		switch( _itemId ) {
        case (int)ITEM_ID.LIFE_POTION_ALL:
        case (int)ITEM_ID.FORCE_AROUSAL:
        case (int)ITEM_ID.TOPAZ:
        {
            _name = UIManager.LocalizeKey("COLLECTION_PIECE", null);
        }
        break;
        default:
        {
            _name = UIManager.LocalizeKey("COLLECTION_SHEET", null);
        }
        break;
		}

		return _name;
	}

	/// <summary>
	/// アイテム名単位を取得する.
	/// </summary>
	public static string GetUnitNameByItemID( ITEM_ID _id ) {
		// Casts the enum and defers to the int overload, so both overloads always agree.
		return GetUnitNameByItemID( (int)_id );
	}


    public static void SetItemTexture(int itemId, UITexture ut)
    {
        AssetManager.SetItemTexture( itemId, ut );
    }

    //アイテム画像取得
    public static Texture GetItemTexture( int itemId )
    {
		return AssetManager.GetItemTexture (itemId);
    }
}
