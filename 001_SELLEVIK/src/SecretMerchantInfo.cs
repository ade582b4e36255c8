/*
 * Parses a shop response into a status int and a list of SecretMerchantItem, one per key under
 * "shopInfo", in the order the keys are enumerated. When status is 0, the constructor logs
 * errorCode and returns before creating the list, so ItemList is null for that instance. The
 * parameterless constructor instead parses a fixed inline three-item sample and logs each key as
 * it parses it.
 */
using UnityEngine;
using System.Collections.Generic;

public class SecretMerchantInfo
{
    private int merchant_shop_status;
    private List<SecretMerchantItem> m_itemList;

    //デバッグ用
    public SecretMerchantInfo()
    {  
        Debug.LogWarning("makign dummy merchant");

        JSONObject json = new JSONObject("{\"status\" : 1,\"shopInfo\" : {\t\"1\":{\t\"shopItemId\" : 1,\t\"itemId\" : 37,\"itemType\" : 0,\"paymentType\" : 0,\"itemCost\" : 10000,\"itemCount\" : 1},\"2\":{\"shopItemId\" : 2,\"itemId\" : 175,\"itemType\" : 0,\"paymentType\" : 0,\"itemCost\" : 55000,\"itemCount\" : 2},\"3\":{\"shopItemId\" : 3,\"itemId\" : 367,\"itemType\" : 0,\"paymentType\" : 1,\"itemCost\" : 30,\"itemCount\" : 10}}}");
        
        merchant_shop_status        = json.GetInt("status",0);

        var list_object = json.GetJSONObject("shopInfo");
        
        m_itemList = new List<SecretMerchantItem>();
        if (list_object != null && list_object.keys != null)
        {
	        foreach( string key in list_object.keys ) { 
                Debug.LogWarning("parsing item "+key);

		        var item_object = list_object.GetJSONObject(key);
		
		        m_itemList.Add(new SecretMerchantItem( item_object ));
	        }
        }
        
    }
	
	public SecretMerchantInfo(JSONObject json)
	{
		merchant_shop_status = json.GetInt("status",0);

		// Read only for the log line below and not stored.
		var errorCode = json.GetInt("errorCode",0);
		
		if (merchant_shop_status == 0)
	    {
            Debug.Log(string.Format("Shop miss, reason: {0}", errorCode));
	        return;
		}		
		
		var list_object = json.GetJSONObject("shopInfo");
		
		m_itemList = new List<SecretMerchantItem>();
		// A missing shopInfo, or one without keys, gives an empty but non-null list.
		if (list_object != null && list_object.keys != null)
		{
			foreach( string key in list_object.keys ) { 
			
				var item_object = list_object.GetJSONObject(key);
				
				m_itemList.Add(new SecretMerchantItem( item_object ));
			}
		}
		
	}

    public int MerchantShopStatus
    {
        get
        {
            return merchant_shop_status;
        }
        set
        {
            merchant_shop_status = value;
        }
    }

    public List<SecretMerchantItem> ItemList
    {
        get
        {
            return m_itemList;
        }
        set
        {
            m_itemList = value;
        }
    }

    /// <summary>
    /// Appends directly to m_itemList, which exists only when status was non-zero or the sample
    /// constructor ran.
    /// </summary>
    public void AddItem(SecretMerchantItem item)
    {
        m_itemList.Add(item);
    }
}
