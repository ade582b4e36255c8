using System.Collections.Generic;

/// <summary>
/// 武器関連
/// </summary>
public class APIAccessForWeapon
{
	/// <summary>
	/// Whether WEAPON_EQUIP puts weapons on ("eqType" EQUIP) or takes them off (UNEQUIP).
	/// </summary>
	public enum EQUIP_TYPE
	{
		EQUIP = 1,
		UNEQUIP = 2,
	}

	/// <summary>
	/// Sends the equip type and the weapon and monster of the change: one pair ("eqUWpnId",
	/// "eqUMonsId") or parallel arrays of them ("eqUWpnIds", "eqUMonsIds").
	/// </summary>
	public static void setRequestOnline_WEAPON_EQUIP(APIRequest request, APIAccessParameter param)
	{
		Dictionary<string, object> dict = param.m_parameterDictionary;
		request.AddRequestParam("eqType", (int)UIUtil.GetData<EQUIP_TYPE>(dict, "eqType", EQUIP_TYPE.EQUIP));
		foreach (string key in new string[] { "eqUWpnId", "eqUMonsId", "eqUWpnIds", "eqUMonsIds" })
		{
			if (dict.ContainsKey(key))
			{
				request.AddRequestParam(key, dict[key]);
			}
		}
		request.SetRequestId(APIRequest.REQUEST_ID.WEAPON_EQUIP);
	}

	/// <summary>
	/// The reply lists the weapons the change touched, each with the monster it is on now.
	/// </summary>
	public static void updateOnline_WEAPON_EQUIP(APIRequestResult result)
	{
		JSONObject jOnRes = result.GetActivityResponse(APIRequest.REQUEST_ID.WEAPON_EQUIP);
		if (jOnRes == null) { return; }

		List<UserWeaponData> userWeapons = UserWeaponData.CreateListByJson(jOnRes);
		Singleton<WeaponManager>.Instance.SetUserWeaponDataList(userWeapons, false);
	}
}
