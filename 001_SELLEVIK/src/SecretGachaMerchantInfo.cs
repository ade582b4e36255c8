/*
 * Builds a shop description from a JSONObject. It first reads status, type, attribute and
 * background type as ints. It then builds one SecretGachaMerchantItem for each key under
 * "shopInfo", and then one asset-bundle version entry for each pick-up asset of every item.
 * CreateAssetBundleVersionInfoDict later turns those entries into a dictionary keyed by file name.
 * A status of 0 stops parsing right after the scalar fields, which leaves the item list null and
 * the asset list empty. The parameterless constructor parses a fixed inline two-item sample
 * instead and never fills the asset list.
 */
using UnityEngine;
using System.Collections.Generic;


//ガチャ限定商店の情報を格納するクラス
public class SecretGachaMerchantInfo
{
    private int merchant_shop_status;
    private int merchant_shop_type;
    private int merchant_shop_attribute;
    /// <summary>
    /// Stays null until a constructor reaches the shopInfo step. After a status-0 response ItemList
    /// returns null for that instance, and AddItem needs this list to exist.
    /// </summary>
    private List<SecretGachaMerchantItem> m_itemList;
    private int background_type;
	/// <summary>
	/// Filled only by the JSON constructor, after all items are parsed, with one entry per pick-up
	/// asset in item order. Duplicates are kept here and are collapsed only in
	/// CreateAssetBundleVersionInfoDict.
	/// </summary>
	public List<response_GET_ASSET_BUNDLE_INFO_ITEM> assetBundleVersionList = new List<response_GET_ASSET_BUNDLE_INFO_ITEM>();

    //デバッグ用
    public SecretGachaMerchantInfo()
    {
        Debug.LogWarning("makign dummy merchant");

        JSONObject json = new JSONObject("{\"status\" : 1,\"type\" : 0,\"description\" : \"test description\",\"attribute\" : 1,\"shopInfo\" : {\t\"1\":{\t\"itemId\" : 1,\t\"categoryId\" : 39,\"itemCost\" : 30,\"itemType\" : 1,\"itemDescription\" : \"test description\",\"currency\" : 980, \"itemCount\" : 1, \"paymentType\" : 1 },\"2\":{\t\"itemId\" : 1,\t\"categoryId\" : 39,\"itemCost\" : 30,\"itemType\" : 1,\"itemDescription\" : \"test description\",\"currency\" : 980, \"itemCount\" : 1, \"paymentType\" : 1 }}}");

        merchant_shop_status        = json.GetInt("status",0);
        merchant_shop_type          = json.GetInt("type",0);
        merchant_shop_attribute     = json.GetInt("attribute",0);
        // The sample has no backgroundType key, so this takes the fallback 0.
        background_type             = json.GetInt("backgroundType",0);

        JSONObject list_object      = json.GetJSONObject("shopInfo");

        m_itemList = new List<SecretGachaMerchantItem>();
        // Items are appended in the order list_object.keys yields them, not sorted by the numeric
        // key text.
        if (list_object != null && list_object.keys != null)
        {
	        foreach( string key in list_object.keys ) {
                Debug.LogWarning("parsing item " + key);

		        JSONObject item_object = list_object.GetJSONObject(key);

		        m_itemList.Add(new SecretGachaMerchantItem( item_object ));
	        }
        }
    }

    public SecretGachaMerchantInfo(JSONObject json)
    {
        merchant_shop_status = json.GetInt("status", 0);
        merchant_shop_type = json.GetInt("type", 0);
        // Read before the status check so that a miss can log its reason; the value is not stored.
        var errorCode = json.GetInt("errorCode", 0);
        merchant_shop_attribute = json.GetInt("attribute", 0);
        background_type = json.GetInt("backgroundType",0);

        // The scalar fields above are kept, but neither the item list nor the asset list is built.
        if (merchant_shop_status == 0)
        {
            Debug.Log(string.Format("Shop miss, reason: {0}", errorCode));
            return;
        }

        JSONObject list_object = json.GetJSONObject("shopInfo");

        m_itemList = new List<SecretGachaMerchantItem>();
        if (list_object != null && list_object.keys != null)
        {
            foreach (string key in list_object.keys)
            {
                JSONObject item_object = list_object.GetJSONObject(key);
                
                m_itemList.Add(new SecretGachaMerchantItem(item_object));
            }
        }
		
		// Flattens every item's pick-up assets into one list. For example, two items holding 2 and
		// 1 assets produce 3 entries, first item first.
		for( int i = 0; i < m_itemList.Count; ++i )
		{
			for( int j = 0; j < m_itemList[i].pickUpMonsterAsset.Count; ++j )
			{
				assetBundleVersionList.Add(new response_GET_ASSET_BUNDLE_INFO_ITEM(m_itemList[i].pickUpMonsterAsset[j], false, 0));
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

    public int MerchantShopType
    {
        get
        {
            return merchant_shop_type;
        }
        set
        {
            merchant_shop_type = value;
        }
    }

    public int MerchantShopAttribute
    {
        get
        {
            return merchant_shop_attribute;
        }
        set
        {
            merchant_shop_attribute = value;
        }
    }

    public List<SecretGachaMerchantItem> ItemList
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

    public int BackgroundType
    {
        get
        {
            return background_type;
        }
        set
        {
            background_type = value;
        }
    }

	/// <summary>
	/// Builds a new dictionary on every call. Null entries are skipped, and only the first entry
	/// for each FileName is kept, so a repeat is dropped instead of making Dictionary.Add throw.
	/// For example, entries for files a, b, a give keys a and b, where a holds the first entry.
	/// </summary>
	public Dictionary<string, AssetBundleVersionInfo> CreateAssetBundleVersionInfoDict()
	{
		Dictionary<string, AssetBundleVersionInfo> result = new Dictionary<string, AssetBundleVersionInfo>();
		
		for (int i = 0; i < assetBundleVersionList.Count; ++i)
		{
		    if (assetBundleVersionList[i] != null)
		    {
		        var item = assetBundleVersionList[i].CreateAssetBundleVersionInfo();
		        if (!result.ContainsKey(item.FileName)) {
		            result.Add(item.FileName, item);
		        }
		    }
		}
		
		return result;
	}

    /// <summary>
    /// Appends without any check; m_itemList exists only after a non-zero status or after the
    /// sample constructor has run.
    /// </summary>
    public void AddItem(SecretGachaMerchantItem item)
    {
        m_itemList.Add(item);
    }

    public enum MERCHANT_GACHA_TYPE
    {
        A_TYPE = 0,
        B_TYPE,
    }
}
