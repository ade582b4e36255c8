/*
 * Wraps one row of the weapon growth table behind read-only properties and resolves the matching
 * weapon skill master on first use. Instances come only from makeInstance, since the constructor
 * is private.
 */
using UnityEngine;

/// <summary>
/// 武器成長マスターデータキャッシュクラス
/// WeaponGrowthTable 内包
/// </summary>
public class WeaponGrowthMasterCache
{
    /// <summary>キャッシュするマスターデータ</summary>
    private WeaponActionSkillMasterCache m_refWpnSkillMaster = null;
    /// <summary>
    /// Every property reads this row directly, so an instance made from null data throws on the
    /// first access.
    /// </summary>
    private WeaponGrowthTable.WeaponGrowthData m_refWpnGrowthData = null;
    
    
    // Private constructor.
    private WeaponGrowthMasterCache() {}
    
    
    /// <summary> 武器ID </summary>
    public int WpnId { get { return m_refWpnGrowthData.WeaponId; } }
    /// <summary> レア度 </summary>
    public int Soul { get { return m_refWpnGrowthData.Soul; } }
    /// <summary> 武器名 </summary>
    public string WpnName { get { return m_refWpnGrowthData.WeaponName; } }
    /// <summary> 武器スキルID </summary>
    public int SkillId { get { return m_refWpnGrowthData.WeaponSkillId; } }
    /// <summary> 武器/アクションスキルマスター </summary>
    public WeaponActionSkillMasterCache SkillMaster
    {
        get
        {
            // まだマスターから取得していない
            if (m_refWpnSkillMaster == null)
            {
                // Only a non-null result is cached; when the skill id has no master the lookup is
                // retried each time.
                m_refWpnSkillMaster = WeaponManager.Instance.GetWeaponSkillMaster(SkillId);
            }

            return m_refWpnSkillMaster;
        }
    }


    #region インスタンス化

    /// <summary>
    /// インスタンスを生成
    /// </summary>
    public static WeaponGrowthMasterCache makeInstance(WeaponGrowthTable.WeaponGrowthData data)
    {
        var instance = new WeaponGrowthMasterCache();

        instance.m_refWpnGrowthData = data;

        return instance;
    }

    #endregion インスタンス化


    #region デバッグ

    /// <summary>
    /// Calls are compiled only when DEBUG_WPN_GROWTH_MASTER_CACHE is defined.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG_WPN_GROWTH_MASTER_CACHE")]
    private static void _DebugLog(object message)
    {
        Debug.Log("<color=#e6add8ff>[WpnGrowthMasterCache] " + message + "</color>");
    }

    #endregion デバッグ
}
