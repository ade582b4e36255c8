/*
 * Parses one shop offer from JSON into ints (ids, cost, count, currency, purchase id, rarity
 * bounds), a description string and two lists built from "monsterList". For every monster entry
 * the monster id is added, but its "assetbundle" object is added only when it is present and not
 * JSON null. Because of this, pickUpMonsterAsset can be shorter than pickUpMonsterId, and the two
 * lists' indexes need not line up. SecretGachaMerchantInfo reads pickUpMonsterAsset to build its
 * asset-bundle version list.
 */
using UnityEngine;
using System.Collections.Generic;

//ガチャ限定商店の商品情報を格納するクラス
public class SecretGachaMerchantItem
{
    //ItemListから取得するための識別子
    private int item_id;
    //商品識別用
    private int theme_id;
    //商品カテゴリ、不要の可能性アリ
    private int category_id;

    //商品の消費価値(課金などは除外するので、パズドラコイン、マナ等)

    private int item_cost;
    //商品個数
    private int item_count;
    
    //商品の値段の単位
    private int currency;

    private int m_shopPurchaseId;

    //モンスターのレア度により、おまけマナを任意で変動させる必要のあるガチャかどうかの識別子
    private int minRare;
    /// <summary>
    /// Read from "maxRare" with fallback 0, alongside minRare; nothing here checks that minRare
    /// does not exceed it.
    /// </summary>
    private int maxRare;

    //ガチャ画面で売り文句として表示させるメッセージ
    private string buy_description;

    //ピックアップモンスターのモンスターID(gm表示の為の配列)
    public List<int> pickUpMonsterId = new List<int>();
	/// <summary>
	/// Holds the raw "assetbundle" JSON objects rather than parsed data; SecretGachaMerchantInfo
	/// converts each one into a version entry.
	/// </summary>
	public List<JSONObject> pickUpMonsterAsset = new List<JSONObject>();

    //デバッグ用
    public SecretGachaMerchantItem()
    {
        // theme_id is not assigned here and keeps the int default 0.
        item_id = 0;
        category_id = 0;
        item_cost = 5;
        item_count = 1;
        currency = 0;
        m_shopPurchaseId = 0;
        minRare = 0;
        maxRare = 0;
        buy_description = string.Empty;
        // Clearing the freshly initialized lists leaves them empty but not null, the same state
        // the JSON path starts from.
        pickUpMonsterId.Clear();
        pickUpMonsterAsset.Clear();
    }

    public SecretGachaMerchantItem(JSONObject json)
    {
        item_id = json.GetInt("itemId", 0);
        theme_id = json.GetInt("themeId", 0);
        category_id = json.GetInt("categoryId", 0);
        item_cost = json.GetInt("itemCost", 5);
        item_count = json.GetInt("itemCount", 1);
        currency = json.GetInt("currency", 0);
        m_shopPurchaseId = json.GetInt("shopPurchaseId", 0);
        minRare = json.GetInt("minRare", 0);
        maxRare = json.GetInt("maxRare", 0);
        buy_description = json.GetString("description", string.Empty);
        pickUpMonsterId.Clear();
		pickUpMonsterAsset.Clear();
        
        JSONObject pickupmonsterlist = json.GetJSONObject("monsterList");
        // A missing or JSON-null monsterList leaves both lists empty rather than null.
        if(pickupmonsterlist != null && !pickupmonsterlist.IsNull)
        {
            for (int i = 0; i < pickupmonsterlist.Count; i++)
            {
                // An entry without monsterId still adds 0, so the id list always has one value per
                // entry. For example, three entries where only the second has an asset give three
                // ids and one asset.
                pickUpMonsterId.Add( pickupmonsterlist[i].GetInt("monsterId",0) );
				
				var assetbundle = pickupmonsterlist[i].GetJSONObject("assetbundle");
				if(assetbundle != null && !assetbundle.IsNull)
				{
					pickUpMonsterAsset.Add(assetbundle);
				}
            }
        }
        
    }

    public int ItemId
    {
        get
        {
            return item_id;
        }
        set
        {
            item_id = value;
        }
    }

    public int ThemeId
    {
        get
        {
            return theme_id;
        }
        set
        {
            theme_id = value;
        }
    }

    public int CategoryId
    {
        get
        {
            return category_id;
        }
        set
        {
            category_id = value;
        }
    }

    public int ItemCost
    {
        get
        {
            return item_cost;
        }
        set
        {
            item_cost = value;
        }
    }

    public int ItemCount
    {
        get
        {
            return item_count;
        }
        set
        {
            item_count = value;
        }
    }

    public int Currency
    {
        get
        {
            return currency;
        }
        set
        {
            currency = value;
        }
    }

    public int ShopPurchaseId
    {
        get
        {
            return m_shopPurchaseId;
        }
        set
        {
            m_shopPurchaseId = value;
        }
    }

    public int MinRare
    {
        get
        {
            return minRare;
        }
        set
        {
            minRare = value;
        }
    }

    public int MaxRare
    {
        get
        {
            return maxRare;
        }
        set
        {
            maxRare = value;
        }
    }

    public string BuyDescription
    {
        get
        {
            return buy_description;
        }
        set
        {
            buy_description = value;
        }
    }

}
