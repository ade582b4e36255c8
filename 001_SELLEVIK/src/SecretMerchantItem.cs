/*
 * Stores one shop offer as shop item id, item id, item type, payment type, cost and count, either
 * read from JSON or set to fixed defaults. Item type and payment type are cast straight from ints,
 * so any number in the JSON is kept even when it matches no enum member.
 */
using UnityEngine;

//シークレットショップ商品情報を格納するクラス
public class SecretMerchantItem
{
    //GMから受け取った順序を表す番号
    private int shopItem_id;
    //itemの識別。モンスターの場合はモンスター固有の識別
    private int item_id;
    //商品のタイプ。マナ、などが想定されるがまだ詳細は不明。モンスターが来れば15と思って良い
    private ITEM_TYPE item_type;
    //MANAであればマナでの購入が必要。

    private PAYMENT_TYPE payment_type;

    //商品の消費価値(課金などは除外するので、パズドラコイン、マナ等)
    private int item_cost;

    //商品個数(マナなら10000、モンスターなら1以上を想定)
    private int item_count;

    //デバッグ用コンストラクタ
    public SecretMerchantItem()
    {
        shopItem_id = 0;
        item_id = 0;
        item_type = ITEM_TYPE.MONSTER;
        payment_type = PAYMENT_TYPE.MANA;
        item_cost = 0;
        item_count = 1;
    }

    //データ保存用コンストラクタ
    public SecretMerchantItem(JSONObject json)
    {
        shopItem_id = json.GetInt("shopItemId", 0);
        item_id = json.GetInt("itemId",0);
        // The fallback 0 is not a named ITEM_TYPE member, since only MONSTER = 15 exists, so a
        // missing itemType yields (ITEM_TYPE)0.
        item_type = (ITEM_TYPE)json.GetInt("itemType",0);
        // The fallback 0 equals PAYMENT_TYPE.MANA, so a missing paymentType reads as MANA.
        payment_type = (PAYMENT_TYPE)json.GetInt("paymentType",0);
        item_cost = json.GetInt("itemCost",0);
        // The JSON path falls back to a count of 0, while the parameterless constructor sets 1.
        item_count = json.GetInt("itemCount",0);
    }

    public int ShopItemId
    {
        get
        {
            return shopItem_id;
        }
        set
        {
            shopItem_id = value;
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

    public ITEM_TYPE ItemType
    {
        get
        {
            return item_type;
        }
        set
        {
            item_type = value;
        }
    }

    public PAYMENT_TYPE PaymentType
    {
        get
        {
            return payment_type;
        }
        set
        {
            payment_type = value;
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

    public enum ITEM_TYPE
    {
        MONSTER = 15,
    }

    public enum PAYMENT_TYPE
    {
        /// <summary>
        /// CRYSTALS gets the value 1 by implicit numbering after MANA = 0.
        /// </summary>
        MANA = 0,
        CRYSTALS,
    }

}
