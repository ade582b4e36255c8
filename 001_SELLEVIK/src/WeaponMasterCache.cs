/*
 * Wraps one row of the weapon table, building movie addresses from localized base strings and
 * looking up the weapon's first growth entry for its name. The private constructor leaves
 * makeInstance as the only way to build one, and all properties read the stored row.
 */
using UnityEngine;
using System;

/// <summary>
/// 武器マスターデータキャッシュクラス
/// WeaponTable 内包
/// </summary>
public class WeaponMasterCache
{
    /// <summary>キャッシュするマスターデータ</summary>
    private WeaponTable.WeaponData m_refWpnData = null;
    private WeaponGrowthMasterCache m_refFirstGrowthMaster = null;
    
    
    // Private constructor.
    private WeaponMasterCache() {}
    
    
    /// <summary> 武器ID </summary>
    public int WpnId { get { return m_refWpnData.WeaponId; } }
    /// <summary> レア度 </summary>
    public int Rarity { get { return m_refWpnData.Rarity; } }
    /// <summary> 属性 </summary>
    public int Attribute { get { return m_refWpnData.Attribute; } }
    /// <summary> トパーズ交換数 </summary>
    public int ExchangeTopazNum { get { return m_refWpnData.ExchangeTopazNum; } }
    /// <summary> 動画URL </summary>
    public string MovieUrl { get { return MovieBaseUrl + m_refWpnData.MovieUrl; } }
    /// <summary>
    /// The file address joins the localized file base with the value parsed from the movie address,
    /// not with the whole stored string.
    /// </summary>
    public string MovieFileUrl { get { return MovieFileBaseUrl + MovieFileParameter(); } }
    public bool IsValidMovieUrl { get { return !string.IsNullOrEmpty(m_refWpnData.MovieUrl); } }
    /// <summary>
    /// Valid whenever the stored address contains '=', because the appended ".mp4" keeps the result
    /// non-empty even if nothing follows it.
    /// </summary>
    public bool IsValidMovieFileUrl { get { return !string.IsNullOrEmpty(MovieFileParameter()); } }

    private string MovieBaseUrl
    {
        get
        {
            return UIManager.LocalizeKey("MOVIE_BASE_URL", string.Empty);
        }
    }

    private string MovieFileBaseUrl
    {
        get
        {
            return UIManager.LocalizeKey("MOVIE_FILE_BASE_URL", string.Empty);
        }
    }

    private string MovieFileParameter()
    {
        // Only the part between the first and second '=' is used: "v=abc" gives "abc.mp4", and
        // "a=b=c" gives "b.mp4".
        string[] splittedUrl = m_refWpnData.MovieUrl.Split('=');

        //文字列が分かれていなかったらURLが取得できていないので空を返す
        if (splittedUrl.Length < 2)
        {
            return string.Empty;
        }

        return splittedUrl[1] + ".mp4";
    }

    /// <summary> レア度１の武器名 </summary>
    public string FirstWpnName
    {
        get
        {
            //まだマスターから取得していなかったら取得。取得してもnullの場合は空を返す
            if (m_refFirstGrowthMaster == null)
            {
                // A null lookup is not cached, so it is retried on each access and returns an
                // empty name meanwhile.
                m_refFirstGrowthMaster = WeaponManager.Instance.GetWeaponGrowthMasterFirst(WpnId);
                if (m_refFirstGrowthMaster == null)
                {
                    return string.Empty;
                }
            }

            return m_refFirstGrowthMaster.WpnName;
        }
    }

    #region インスタンス化

    /// <summary>
    /// インスタンスを生成
    /// </summary>
    public static WeaponMasterCache makeInstance(WeaponTable.WeaponData data)
    {
        var instance = new WeaponMasterCache();

        instance.m_refWpnData = data;

        return instance;
    }

    #endregion インスタンス化


    #region デバッグ

    [System.Diagnostics.Conditional("DEBUG_WPN_MASTER_CACHE")]
    private static void _DebugLog(object message)
    {
        Debug.Log("<color=#e6add8ff>[WpnMasterCache] " + message + "</color>");
    }

    #endregion デバッグ
}
