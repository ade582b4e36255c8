/*
 * Represents weapons the user owns, built in bulk from parallel arrays in the "userWeaponList"
 * JSON object. Master and growth entries are resolved through the WeaponManager singleton for each
 * weapon and soul. UpdateData refreshes an existing instance from a newer one of the same weapon.
 * CreateAssetBundleVersionInfoDict turns a list into asset bundle version info keyed by file name.
 * BattleWeaponData.CreateByUserWeaponData copies from these objects.
 */
using System.Collections.Generic;
using UnityEngine;

//
// ユーザの武器データ
//
public class UserWeaponData
{
	///
	/// public
	///
    public int WeaponId { get; private set; }
    public int UserWeaponId { get; private set; }
    public int Soul { get; private set; }
    public int UserMonsterId { get; private set; }
    public WeaponMasterCache Master { get; private set; }
    public WeaponGrowthMasterCache GrowthMaster { get; private set; }
    public WeaponActionSkillMasterCache SkillMaster { 
        get 
        {
            if (GrowthMaster == null) return null;
            return GrowthMaster.SkillMaster;
        }
    }
    /// <summary>
    /// Public field that this class never sets, so it stays false unless a caller assigns it.
    /// </summary>
    public bool Equipable;
    public string abHashMedium { get; private set; }
    public int abVersion { get; private set; }
    /// <summary>
    /// Changes only through SetNew.
    /// </summary>
    public bool IsNew { get; private set; }

	///
	/// Private.
	///

    private UserWeaponData() { }

    [System.Diagnostics.Conditional("DEBUG_USER_WEAPON_DATA")]
    static void _DebugLog(object message)
    {
        Debug.Log("<color=#e6add8ff>[UsrWpnData] " + message + "</color>");
    }

    /// <summary>
    /// Both UserWeaponId and WeaponId must match, or the method logs and leaves this instance
    /// unchanged. On a match it copies soul, owning monster, masters, and asset bundle hash and
    /// version. Equipable and IsNew keep their current values.
    /// </summary>
    public void UpdateData(UserWeaponData uwd)
    {
        if (this.UserWeaponId != uwd.UserWeaponId)
        {
            Debug.LogError("UserWeaponData NotMatch UsrWpnId update " + this.UserWeaponId); 
            return;
        }
        if (this.WeaponId != uwd.WeaponId)
        {
            Debug.LogError("UserWeaponData NotMatch WpnId update " + this.WeaponId); 
            return;
        }
        this.WeaponId = uwd.WeaponId;
        this.Soul = uwd.Soul;
        this.UserMonsterId = uwd.UserMonsterId;
        this.Master = uwd.Master;
        this.GrowthMaster = uwd.GrowthMaster;
        this.abHashMedium = uwd.abHashMedium;
        this.abVersion = uwd.abVersion;
    }

    /// <summary>
    /// Returns an empty list when "userWeaponList" is absent or lacks "weaponIds"; json itself must
    /// be non-null.
    /// </summary>
    public static List<UserWeaponData> CreateListByJson(JSONObject json)
    {
		List<UserWeaponData> ld = new List<UserWeaponData>();

        JSONObject jsonWl = json.GetJSONObject("userWeaponList");
        if(jsonWl != null && jsonWl.HasField("weaponIds"))
        {
            int[] arrWeaponId = jsonWl.GetIntArray("weaponIds");
            int[] arrUserWeaponId = jsonWl.GetIntArray("userWeaponIds");
            int[] arrSoul = jsonWl.GetIntArray("souls");
            int[] arrUserMonsterId = jsonWl.GetIntArray("userMonsterIds");
            string[] arrHash = null;
            // "hashs" is read but logged as the old style. "hashListAndroid", if present, replaces
            // it. With neither key, an empty array is used.
            if (jsonWl.HasField("hashs"))
            {
                arrHash = jsonWl.GetStringArray("hashs");
                Debug.LogError("UserWeaponData: using OLD hash style. use hashListAndroid and hashListIos");
            }
            if (jsonWl.HasField("hashListAndroid"))
                arrHash = jsonWl.GetStringArray("hashListAndroid");
            if (arrHash == null)
                arrHash = new string[0];

            int[] arrVersion = jsonWl.GetIntArray("vers");
            int _size = arrWeaponId.Length;
            // The four id, soul, monster and version arrays must match the weaponIds length; any
            // mismatch returns an empty list. The hash array is exempt: with 3 weapons and 2
            // hashes, the third weapon gets a null hash.
            if (arrUserWeaponId.Length != _size || arrSoul.Length != _size || arrUserMonsterId.Length != _size || arrVersion.Length != _size)
            {
                Debug.LogError("UserWeaponData NoMatch arr length");
                return ld;
            }

            for (int i = 0; i < _size; i++)
            {
                UserWeaponData uwd = new UserWeaponData();
                uwd.WeaponId = arrWeaponId[i];
                uwd.UserWeaponId = arrUserWeaponId[i];
                uwd.Soul = arrSoul[i];
                uwd.UserMonsterId = arrUserMonsterId[i];
                uwd.Master = Singleton<WeaponManager>.Instance.GetWeaponMaster(uwd.WeaponId);
                uwd.abHashMedium = arrHash.Length > i ? arrHash[i] : null;
                uwd.abVersion = arrVersion[i];
                // The growth entry depends on both weapon id and soul, so two copies of one weapon
                // at different souls resolve to different entries.
                uwd.GrowthMaster = Singleton<WeaponManager>.Instance.GetWeaponGrowthMaster(uwd.WeaponId, uwd.Soul);

                ld.Add(uwd);
            }
        }
        else
        {
            return ld;
        }

        return ld;
    }

    public void SetNew(bool _isNew)
    {
        this.IsNew = _isNew;
    }

    public static Dictionary<string, AssetBundleVersionInfo> CreateAssetBundleVersionInfoDict(List<UserWeaponData> wdList)
    {
        Dictionary<string, AssetBundleVersionInfo> dict = new Dictionary<string, AssetBundleVersionInfo>();
        for (int i = 0; i < wdList.Count; i++)
        {
            UserWeaponData uwd = wdList[i];
            response_GET_ASSET_BUNDLE_INFO_ITEM abInfoItm = response_GET_ASSET_BUNDLE_INFO_ITEM.CreateWeapon(uwd.abHashMedium, uwd.abVersion, uwd.WeaponId);
            AssetBundleVersionInfo abInfo = abInfoItm.CreateAssetBundleVersionInfo();
            // Only the first entry per file name is kept, so two owned weapons whose info yields
            // the same FileName produce one dictionary entry.
            if (!dict.ContainsKey(abInfo.FileName)) 
                dict.Add(abInfo.FileName, abInfo);
        }
        return dict;
    }
}
