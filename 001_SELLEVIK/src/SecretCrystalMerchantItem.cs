/*
 * Holds one shop entry as plain data: item id, cost, count, currency, a numeric purchase id, a
 * product id string, a description and sixteen free-text messages. It is filled either by the
 * parameterless constructor, which sets fixed values, or by the JSONObject constructor, which
 * reads one key per field. Both constructors use the same starting values: cost 5, count 1, and 0
 * or an empty string for everything else. Every property is a bare get/set over its field with no
 * validation, so any value can be overwritten after construction.
 */
using UnityEngine;

public class SecretCrystalMerchantItem
{
    /// <summary>
    /// Read from the "itemId" key with fallback 0; the parameterless constructor also uses 0.
    /// </summary>
    private int item_id;
    /// <summary>
    /// Read from "itemCost". Both constructors start it at 5 rather than 0, and the JSON path
    /// passes 5 as the fallback.
    /// </summary>
    private int item_cost;
    /// <summary>
    /// Read from "itemCount". Both constructors default it to 1, and the JSON path passes 1 as the
    /// fallback.
    /// </summary>
    private int item_count;
    /// <summary>
    /// Read from "currency" with fallback 0. The code attaches no unit or meaning to it; the value
    /// is only stored and returned.
    /// </summary>
    private int currency;
    
    private int m_shopPurchaseId; //ProductID for GGL purchase
	/// <summary>
	/// String read from "shopProductId", kept beside the numeric m_shopPurchaseId. The two are set
	/// independently, and nothing here checks that they refer to the same thing.
	/// </summary>
	private string m_shopProductId;

    /// <summary>
    /// Filled from the JSON key "description", not from a key named after the field.
    /// </summary>
    private string buy_description;

    /// <summary>
    /// message1 to message16 map by number to the JSON keys "mes1" to "mes16". The blank-line
    /// grouping of six, six and four is layout only and does not change parsing.
    /// </summary>
    private string message1;
    private string message2;
    private string message3;
    private string message4;
    private string message5;
    private string message6;

    private string message7;
    private string message8;
    private string message9;
    private string message10;
    private string message11;
    private string message12;

    private string message13;
    private string message14;
    private string message15;
    private string message16;

    //for GGL test
    public SecretCrystalMerchantItem()
    {
        // Sets the same values the JSON constructor passes as fallbacks, so a default-built entry
        // starts from the values a JSON entry gets for absent keys.
        item_id = 0;
        item_cost = 5;
        item_count = 1;
        currency = 0;
        m_shopPurchaseId = 0;
        m_shopProductId = string.Empty;
        buy_description = string.Empty;
        message1 = string.Empty;
        message2 = string.Empty;
        message3 = string.Empty;
        message4 = string.Empty;
        message5 = string.Empty;
        message6 = string.Empty;
        message7 = string.Empty;
        message8 = string.Empty;
        message9 = string.Empty;
        message10 = string.Empty;
        message11 = string.Empty;
        message12 = string.Empty;
        message13 = string.Empty;
        message14 = string.Empty;
        message15 = string.Empty;
        message16 = string.Empty;
    }

    /// <summary>
    /// Reads every field exactly once from the given object and keeps no reference to the
    /// JSONObject afterwards. Later changes to that object therefore do not reach this entry.
    /// </summary>
    public SecretCrystalMerchantItem(JSONObject json)
    {
        this.item_id = json.GetInt("itemId", 0);
        this.item_cost = json.GetInt("itemCost",5);
        this.item_count = json.GetInt("itemCount",1);
        this.currency = json.GetInt("currency",0);
        this.m_shopPurchaseId = json.GetInt("shopPurchaseId",0);
		// Besides the description and the sixteen messages, the product id is the only value read
		// as a string.
		this.m_shopProductId = json.GetString("shopProductId", string.Empty);
        this.buy_description = json.GetString("description", string.Empty);
        this.message1 = json.GetString("mes1", string.Empty);
        this.message2 = json.GetString("mes2", string.Empty);
        this.message3 = json.GetString("mes3", string.Empty);
        this.message4 = json.GetString("mes4", string.Empty);
        this.message5 = json.GetString("mes5", string.Empty);
        this.message6 = json.GetString("mes6", string.Empty);

        this.message7 = json.GetString("mes7", string.Empty);
        this.message8 = json.GetString("mes8", string.Empty);
        this.message9 = json.GetString("mes9", string.Empty);
        this.message10 = json.GetString("mes10", string.Empty);
        this.message11 = json.GetString("mes11", string.Empty);
        this.message12 = json.GetString("mes12", string.Empty);

        this.message13 = json.GetString("mes13", string.Empty);
        this.message14 = json.GetString("mes14", string.Empty);
        this.message15 = json.GetString("mes15", string.Empty);
        this.message16 = json.GetString("mes16", string.Empty);
    }

    /// <summary>
    /// Returns and stores item_id as given; a zero or negative id is accepted unchanged.
    /// </summary>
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

    /// <summary>
    /// The setter accepts any int, including 0 or negatives, so no minimum cost is enforced once
    /// the entry exists.
    /// </summary>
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

	public string ShopProductId
    {
        get
        {
            return m_shopProductId;
        }
        set
        {
            m_shopProductId = value;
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

    public string Message1
    {
        get
        {
            return message1;
        }
        set
        {
            message1 = value;
        }
    }

    public string Message2
    {
        get
        {
            return message2;
        }
        set
        {
            message2 = value;
        }
    }

    public string Message3
    {
        get
        {
            return message3;
        }
        set
        {
            message3 = value;
        }
    }

    public string Message4
    {
        get
        {
            return message4;
        }
        set
        {
            message4 = value;
        }
    }

    public string Message5
    {
        get
        {
            return message5;
        }
        set
        {
            message5 = value;
        }
    }

    public string Message6
    {
        get
        {
            return message6;
        }
        set
        {
            message6 = value;
        }
    }

    public string Message7
    {
        get
        {
            return message7;
        }
        set
        {
            message7 = value;
        }
    }

    public string Message8
    {
        get
        {
            return message8;
        }
        set
        {
            message8 = value;
        }
    }

    public string Message9
    {
        get
        {
            return message9;
        }
        set
        {
            message9 = value;
        }
    }

    public string Message10
    {
        get
        {
            return message10;
        }
        set
        {
            message10 = value;
        }
    }

    public string Message11
    {
        get
        {
            return message11;
        }
        set
        {
            message11 = value;
        }
    }

    public string Message12
    {
        get
        {
            return message12;
        }
        set
        {
            message12 = value;
        }
    }

    public string Message13
    {
        get
        {
            return message13;
        }
        set
        {
            message13 = value;
        }
    }

    public string Message14
    {
        get
        {
            return message14;
        }
        set
        {
            message14 = value;
        }
    }

    public string Message15
    {
        get
        {
            return message15;
        }
        set
        {
            message15 = value;
        }
    }

    public string Message16
    {
        get
        {
            return message16;
        }
        set
        {
            message16 = value;
        }
    }
}
