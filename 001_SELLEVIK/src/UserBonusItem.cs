/*
 * Represents a bonus item. A JSON product entry supplies the purchase id, category, value, name,
 * expiry days and description. SetUserCardInfo later adds user-specific times. The category/value
 * pair selects the item kind: category 21 or 25 with value 1 or 2 maps to the BONUS_ITEM,
 * BONUS_TYPE, sprite and confirm-texture results, and any other pair yields NONE or an empty
 * string. The expiry and reuse checks compare stored unix seconds with the current UTC time.
 * isActiveGacha combines item kind, liveness and gacha master settings to decide whether a card
 * applies to a gacha theme.
 */
using System;
using UnityEngine;

//
// ボーナスアイテムデータ
//
public class UserBonusItem
{
	///
	/// public
	///
	public enum BONUS_ITEM
    {
        NONE = 0,
        ELEMENTAL_CARD = 1, //1.新属性召喚（非使用）
        REAGUE_FREE_PASS_FREE = 2,//2.無料報酬パス
		REAGUE_FREE_PASS = 3,//3.有料報酬パス
		GOLD_CARD = 4,//4.ゴールドカード
		SILVER_CARD = 5,//5.シルバーカード
	}

    /// <summary>
    /// Both category-21 values fold into REAGUE_FREE_PASS here, whereas BONUS_ITEM keeps them apart
    /// as 2 and 3.
    /// </summary>
    public enum BONUS_TYPE
    {
        NONE = 0,
        ELEMENTAL_CARD = 1, //1.新属性召喚（非使用）
        REAGUE_FREE_PASS = 2,//2.無料2有料4
        GOLD_CARD = 3,//3.ゴールドカード
        SILVER_CARD = 4,//4.シルバーカード
    }

    private int m_purchaseId;
    private int m_AssetCategoryId;
    private int m_AssetValue;
    private string m_name;
    private int m_expireDays;
    private string m_discription;

    /// <summary>
    /// Set only by SetUserCardInfo and 0 until then. Expire and reuse times are compared below as
    /// unix seconds.
    /// </summary>
    private int m_expireTime;
    private int m_resaleTime;
    private int m_reuseTime;

    public UserBonusItem()
	{}


    /// <summary>
    /// Missing keys fall back to 0 or an empty string; json must be non-null. The three user times
    /// are not touched here.
    /// </summary>
    public UserBonusItem(JSONObject json)
    {
        m_purchaseId = json.GetInt("purchaseId", 0);
        m_AssetCategoryId = json.GetInt("category", 0);
        m_AssetValue = json.GetInt("value", 0);
        m_name = json.GetString("name", string.Empty);
        m_expireDays = json.GetInt("expire", 0);
        m_discription = json.GetString("description", string.Empty);
    }

    public int PurchaseId
    {
        get
        {
            return m_purchaseId;
        }
    }

    public int AssetCategoryId
    {
        get
        {
            return m_AssetCategoryId;
        }
    }

    public int AssetValue
    {
        get
        {
            return m_AssetValue;
        }
    }

    public string Name
    {
        get
        {
            return m_name;
        }
    }

    public int ExpireDays
    {
        get
        {
            return m_expireDays;
        }
    }

    public string Discription
    {
        get
        {
            return m_discription;
        }
    }

    public int ExpireTime
    {
        get
        {
            return m_expireTime;
        }
    }

    public int ResaleTime
    {
        get
        {
            return m_resaleTime;
        }
    }

    public int ReuseTime
    {
        get
        {
            return m_reuseTime;
        }
    }

    /// <summary>
    /// Overwrites all three times; a key missing from json resets that time to 0.
    /// </summary>
    public void SetUserCardInfo(JSONObject json)
    {
        m_expireTime = json.GetInt("expireTime", 0);
        m_resaleTime = json.GetInt("resaleTime", 0);
        m_reuseTime = json.GetInt("reuseTime", 0);
    }

    public BONUS_ITEM BonusItem
    {
        get
        {
            // For example, category 25 with value 2 gives SILVER_CARD; category 21 with value 3
            // falls through to NONE.
            if (m_AssetCategoryId == 21 && m_AssetValue == 1)
            {
                return BONUS_ITEM.REAGUE_FREE_PASS_FREE;
            }
            else if (m_AssetCategoryId == 21 && m_AssetValue == 2)
            {
                return BONUS_ITEM.REAGUE_FREE_PASS;
            }
            else if (m_AssetCategoryId == 25 && m_AssetValue == 1)
            {
                return BONUS_ITEM.GOLD_CARD;
            }
            else if (m_AssetCategoryId == 25 && m_AssetValue == 2)
            {
                return BONUS_ITEM.SILVER_CARD;
            }

            return BONUS_ITEM.NONE;
        }
    }

    public BONUS_TYPE BonusType
    {
        get
        {
            if (m_AssetCategoryId == 21 && m_AssetValue == 1)
            {
                return BONUS_TYPE.REAGUE_FREE_PASS;
            }
            else if (m_AssetCategoryId == 21 && m_AssetValue == 2)
            {
                return BONUS_TYPE.REAGUE_FREE_PASS;
            }
            else if (m_AssetCategoryId == 25 && m_AssetValue == 1)
            {
                return BONUS_TYPE.GOLD_CARD;
            }
            else if (m_AssetCategoryId == 25 && m_AssetValue == 2)
            {
                return BONUS_TYPE.SILVER_CARD;
            }

            return BONUS_TYPE.NONE;
        }
    }

    public string SpriteName
    {
        get
        {
            if (m_AssetCategoryId == 21 && m_AssetValue == 1)
            {
                // Both category-21 passes share the same sprite name.
                return "freePass"; //無料報酬パス
            }

            else if (m_AssetCategoryId == 21 && m_AssetValue == 2)
            {
                return "freePass"; //有料報酬パス
            }
            else if (m_AssetCategoryId == 25 && m_AssetValue == 1)
            {
                return "Premium_Card";
            }
            else if(m_AssetCategoryId == 25 && m_AssetValue == 2)
            {
                return "Silver_Card";
            }

            return string.Empty;
        }
    }

    public string ConfirmTexture
    {
        get
        {
            // Only the category-25 cards have a confirm texture; passes and unknown items get an
            // empty string.
            if (m_AssetCategoryId == 25 && m_AssetValue == 1)
            {
                return "Hdr_ShopItem_007";
            }
            else if (m_AssetCategoryId == 25 && m_AssetValue == 2)
            {
                return "Hdr_ShopItem_008";
            }

            return string.Empty;
        }
    }

	public string ExpirationDateString
	{
		get
		{
            return UIUtil.ConvertUnixTimeToDateTime(m_expireTime).ToString( "yyyy/MM/dd HH:mm" );
		}
	}

    public bool IsAlive
    {
        get
        {
            // Current unix seconds come from subtracting the 1970 epoch from UtcNow, truncated to
            // int. The item is alive only while expireTime is strictly later, so an expireTime of
            // 0 is never alive.
            TimeSpan timeSpan = DateTime.UtcNow - new System.DateTime(1970, 1, 1);
            int utime = (int)timeSpan.TotalSeconds;

            if (m_expireTime - utime > 0)
            {
                return true;
            }
            return false;
        }
    }

    public TimeSpan TimeSpan
    {
        get
        {
            DateTime expirationTime = UIUtil.ConvertUnixTimeToUtcDateTime( m_expireTime );
            // Turns negative once the expiry has passed.
            return expirationTime - DateTime.UtcNow;
        }
    }

    public int RemainingSec
    {
        get
        {

            TimeSpan timeSpan = DateTime.UtcNow - new System.DateTime(1970, 1, 1);
            int utime = (int)timeSpan.TotalSeconds;

            // Example: expireTime 1000 at current time 400 gives 600; the result is negative after
            // expiry.
            return m_expireTime - utime;
        }
    }

    public bool IsReuse
    {
        get
        {
            // Checks run in this order: an expired item is never reusable; a reuse time of 0 means
            // no wait. Otherwise reuse opens once that time arrives. With reuseTime 500, the
            // result is false at 400 and true at 500, since 500 − 500 is not greater than 0.
            if (IsAlive == false)
            {
                return false;
            }

            if (ReuseTime == 0)
            {
                return true;
            }

            TimeSpan timeSpan = DateTime.UtcNow - new System.DateTime(1970, 1, 1);
            int utime = (int)timeSpan.TotalSeconds;

            if (ReuseTime - utime > 0)
            {
                return false;
            }
            return true;
        }
    }

    public bool isActiveGacha(int gacahaThemeId)
    {
        // Only gold and silver cards qualify, and only while both alive and reusable. A theme
        // missing from gachaLists gives false. Otherwise the theme's matching gold or silver
        // setting decides.
        if (BonusType != BONUS_TYPE.GOLD_CARD && BonusType != BONUS_TYPE.SILVER_CARD)
        {
            return false;
        }

        if (IsAlive == false || IsReuse == false)
        {
            return false;
        }
        
        if (BonusType == BONUS_TYPE.GOLD_CARD
            && masterDataManager.Instance.gachaData.gachaLists.ContainsKey(gacahaThemeId))
        {
            return masterDataManager.Instance.gachaData.gachaLists[gacahaThemeId].IsSetting(GachaList.GachaSettings.IS_GOLD_CARD);
        }
        else if (BonusType == BONUS_TYPE.SILVER_CARD
            && masterDataManager.Instance.gachaData.gachaLists.ContainsKey(gacahaThemeId))
        {
            return masterDataManager.Instance.gachaData.gachaLists[gacahaThemeId].IsSetting(GachaList.GachaSettings.IS_SILVER_CARD);
        }

        return false;
    }

    public string ProductId
    {
        get
        {
            // Looked up from the shop master data on every read, not cached.
            return masterDataManager.Instance.shopData.getPruductId( PurchaseId);
        }
    }

    public bool IsAvailable
    {
        get
        {
            // True only when the remaining time is negative; a remaining time of exactly 0 still
            // counts as unavailable.
            int time = UIUtil.GetRemainingTime(ResaleTime);
            
            if (time < 0)
            {
                return true;
            }

            return false;
        }
    }

    public bool IsInStore
    {
        get
        {
            // A purchase id of 0 returns before the shop lookup runs; otherwise the shop must know
            // a non-empty product id.
            if (m_purchaseId == 0)
            {
                return false;
            }

            if (ProductId.Equals(string.Empty))
            {
                return false;
            }

            return true;
        }
    }

    public bool isSoldOut
    {
        get
        {
            // Only gold and silver cards consult a sold-out constant. Other items, or a constant
            // that is not found, give false. Any positive value means sold out.
            ConstantNumberTable.ConstantNumberData constantNumberData = null;
            if (BonusItem == BONUS_ITEM.GOLD_CARD)
            {
                constantNumberData = MasterDataAssets.GetConstantNumber("PURCHASE_GOLD_CARD_SOLDOUT");
            }
            else if (BonusItem == BONUS_ITEM.SILVER_CARD)
            {
                constantNumberData = MasterDataAssets.GetConstantNumber("PURCHASE_SILVER_CARD_SOLDOUT");
            }
            else
            {

            }

            if ( constantNumberData == null)
            {
                return false;
            }

            return (0 < constantNumberData.Value);
        }
    }
}
