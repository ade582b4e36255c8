/*
 * Builds battle-side weapon records and resolves their master data. A record comes either from a
 * JSON pair of weapon id and soul, or by copying an owned UserWeaponData. The JSON path looks up
 * the master and growth-master entries through the WeaponManager singleton. CreateAssetBundleInfo
 * is a separate path: it reads a "wpnAb" string array of a version and an optional medium hash,
 * and turns it into an asset bundle info item for a given weapon id.
 */
using UnityEngine;

//
// 武器データ
//
public class BattleWeaponData
{
	///
	/// public
	///
    public int WeaponId { get; private set; }
    public int Soul { get; private set; }
    public WeaponMasterCache Master { get; private set; }
    public WeaponGrowthMasterCache GrowthMaster { get; private set; }
    public WeaponActionSkillMasterCache SkillMaster
    {
        get
        {
            if (GrowthMaster == null) return null;
            return GrowthMaster.SkillMaster;
        }
    }
    /// <summary>
    /// True only when both lookups returned an entry; SkillMaster is also null whenever
    /// GrowthMaster is missing.
    /// </summary>
    public bool IsValid { get { return (Master != null && GrowthMaster != null); } }

    /// <summary>
    /// Indices into the "wpnAb" array: element 0 holds the version and element 1 the medium hash,
    /// so MAX equals 2.
    /// </summary>
    private enum IDX_AB
    {
        VERSION=0,
        HASH_MEDIUM,
        MAX
    }

    private enum IDX_BASE
    {
        WPN_ID=0,
        SOUL,
        MAX
    }

    private BattleWeaponData() { }

    [System.Diagnostics.Conditional("DEBUG_BATTLE_WEAPON_DATA")]
    static void _DebugLog(object message)
    {
        Debug.Log("<color=#e6add8ff>[BattleAfData]" + message + "</color>");
    }


    /// <summary>
    /// isShortKey reads key "wp" instead of "weapon". The method returns null for null json, an
    /// empty array, or any length other than 2. For [101, 3], WeaponId is 101 and Soul is 3. The
    /// master lookups may still come back null, so callers check IsValid.
    /// </summary>
    public static BattleWeaponData CreateByJson(JSONObject json, bool isShortKey=false)
    {
        if (json == null) return null;
        int[] arrInt;
        if (!isShortKey)
            arrInt = json.GetIntArray("weapon");
        else
            arrInt = json.GetIntArray("wp");
        
        if (arrInt.Length <= 0) return null;
        if (arrInt.Length != (int)IDX_BASE.MAX)
        {
            Debug.LogError("irregular weapon base " + arrInt.Length);
            return null;
        }

        BattleWeaponData ld = new BattleWeaponData();
        ld.WeaponId = arrInt[(int)IDX_BASE.WPN_ID];
        ld.Soul = arrInt[(int)IDX_BASE.SOUL];

        ld.Master = Singleton<WeaponManager>.Instance.GetWeaponMaster(ld.WeaponId);
        ld.GrowthMaster = Singleton<WeaponManager>.Instance.GetWeaponGrowthMaster(ld.WeaponId, ld.Soul);

        return ld;
    }

    /// <summary>
    /// Reuses the Master and GrowthMaster references already held by the user data instead of
    /// looking them up again.
    /// </summary>
    public static BattleWeaponData CreateByUserWeaponData(UserWeaponData _uwd)
    {
        return new BattleWeaponData
        {
            WeaponId = _uwd.WeaponId,
            Soul = _uwd.Soul,
            Master = _uwd.Master,
            GrowthMaster = _uwd.GrowthMaster,
        };
    }

    public static response_GET_ASSET_BUNDLE_INFO_ITEM CreateAssetBundleInfo(JSONObject json, int _weaponId)
    {
		if(json == null)
			return null;
		
        string[]            arrstrAb = json.GetStringArray("wpnAb");

        int                 version = 0;
        string              hashMedium = string.Empty;
        int                 idxAbMax = arrstrAb.Length;
        if (arrstrAb.Length <= 0) return null;
        // Accepts one or two elements. With ["12"], version becomes 12 and hashMedium stays the
        // empty string. Three or more elements log an error and return null.
        if( arrstrAb.Length <= (int)IDX_AB.MAX )
        {
            string _strAb = arrstrAb[(int)IDX_AB.VERSION];
            int _vesionParsed;
            // A version string that is not an integer logs an error and yields null instead of a
            // default version.
            if (!int.TryParse(_strAb, out _vesionParsed))
            {
                _vesionParsed = 0;
                UnityEngine.Debug.LogError("int parse error " + _strAb);
                return null;
            }
            version = _vesionParsed;
            if ((int)IDX_AB.HASH_MEDIUM < idxAbMax)
            {
                hashMedium = arrstrAb[(int)IDX_AB.HASH_MEDIUM];
            }
        }
        else
        {
            Debug.LogError("irregular abArray " + arrstrAb.Length);
            return null;
        }

        return response_GET_ASSET_BUNDLE_INFO_ITEM.CreateWeapon(hashMedium, version, _weaponId);
    }
}
