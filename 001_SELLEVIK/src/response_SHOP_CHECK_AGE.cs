/*
 * Reads the purchase age check reply. IsAgeError reports an error unless purchaseEnabled is
 * exactly 1, so a missing field (read as 0) counts as an error.
 */
using UnityEngine;

public class response_SHOP_CHECK_AGE : responseBase
{
	public string limitationPrice;
	public string priceThisMonth;
	public int purchaseEnabled;
	
	public response_SHOP_CHECK_AGE( JSONObject json )
	{
		// The two price strings come from the nested debugInfo object, while purchaseEnabled is
		// read from the top level.
		JSONObject d = json.GetJSONObject("debugInfo");
		limitationPrice = d.GetString("limitationPrice", string.Empty);
		priceThisMonth = d.GetString("priceThisMonth", string.Empty);
		purchaseEnabled = json.GetInt("purchaseEnabled", 0);
	}

	public bool IsAgeError()
	{
		return ( purchaseEnabled == 1 ? false : true );
	}
}
