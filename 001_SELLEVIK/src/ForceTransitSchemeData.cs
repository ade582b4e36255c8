/*
 * Holds the target of a forced screen transition started from a link or push notification: which
 * kind of transition it is, the user code it concerns, a hold flag and the list of routes already
 * taken. One of the initFor methods, usually reached through decodePassCode, sets the type and the
 * code. Callers then call transitedRoute once per route and, for push calls, endHold when the held
 * invitation is used. encodePassCode and decodePassCode turn the object into a bare user code and
 * back, so the transition type has to be passed along separately.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class ForceTransitSchemeData
{
    // リンク経路 => 招待 or to-do?
    public enum TransitType
    {
        UNKNOWN,
        MULTIJOIN,
        ARENAJOIN,
        BROTHERAPPLY,
        PUSHMULTICALL,
    }
    /// <summary>
    /// Stays UNKNOWN until an initFor method runs; decodePassCode turns away both UNKNOWN and
    /// ARENAJOIN.
    /// </summary>
    private TransitType m_transitType = TransitType.UNKNOWN;

    // マルチ通信とチャットで一貫性がないが...
    // 招待を一時的に受けておくためのフラグですぜ

    private bool m_isHold = false;

    // ホストのユーザコード(マルチ打合せ主者と、呼び出しから飛んできた人の二名を保持)
    private string m_hostUserCode = null;

    // 承認申請者のユーザコード
    private string m_applyerUserCode = null;

    // 遷移済みのルート記録
    private List<string> m_transitedRoute = new List<string>();


    public string HostUserCode
    {
        get { return m_hostUserCode; }
    }
    public TransitType GetTransitType
    {
        get { return m_transitType; }
    }
    public string ApplyerUserCode
    {
        get { return m_applyerUserCode; }
    }
    public bool IsHold
    {
        get { return m_isHold; }
    }

    public bool initForMultiJoin(string hostUserCode)
    {
        m_hostUserCode = hostUserCode;
        m_transitType = TransitType.MULTIJOIN;

        return true;
    }
    public bool initForBrotherApply(string applyerUserCode)
    {
        m_applyerUserCode = applyerUserCode;
        m_transitType = TransitType.BROTHERAPPLY;

        return true;
    }
    /// <summary>
    /// Only this initializer sets the hold flag, so only push multi-call transitions start out
    /// held.
    /// </summary>
    public bool initForPushMultiCall(string hostUserCode)
    {
        m_hostUserCode = hostUserCode;
        m_transitType = TransitType.PUSHMULTICALL;
        m_isHold = true;

        return true;
    }

    /// <summary>
    /// 今回の遷移済みルートの保存。
    /// 戻り値は、遷移済みルートだった場合はfalse
    /// </summary>
    public bool transitedRoute(string routeName)
    {
        // Returns true the first time a route name is seen and false on every repeat, e.g. "A",
        // "B", "A" gives true, true, false; the shown code never removes entries, so each route is
        // taken at most once per instance.
        if (m_transitedRoute.Contains(routeName)) { 
            // 今回の遷移済みリストにすでに入ってるので、再遷移しない
            return false;
        }
        m_transitedRoute.Add(routeName);
        return true;
    }

    public bool isHostEqualSelf()
    {
        // False while the manager is not created or no user data is loaded; otherwise compares the
        // player's own user code with the stored host code.
        if(masterDataManager.isInstance
        && masterDataManager.Instance.userDataInfo != null
        && masterDataManager.Instance.userDataInfo.UserCode.Equals(m_hostUserCode)) { 
            return true;
        }
        return false;
    }

    public void endHold()
    {
        // Only push multi-call transitions are held, so for any other type an error is logged and
        // the flag is left as it was.
        if (m_transitType == TransitType.PUSHMULTICALL)
        {
            m_isHold = false;
        }
        else
        {
            Debug.LogError("endHold at illegular transitType=" + m_transitType);
        }
    }

    static public string encodePassCode(ForceTransitSchemeData data)
    {
        string code;
        // The result is the user code itself and carries no type, so decodePassCode must be given
        // the type again.
        if (TransitType.BROTHERAPPLY == data.GetTransitType)
        {
            // 兄弟承認チャットは申請者が先方の場合がある
            code = data.ApplyerUserCode;
        }
        else
        {
            code = data.HostUserCode;
        }
        // An empty code is still returned after the error is logged.
        if (string.IsNullOrEmpty(code))
        {
            Debug.LogError("encodePassCode code is nullempty");
        }
        return code;
    }

    static public bool decodePassCode(string encodedCode, TransitType transitType, out ForceTransitSchemeData data)
    {
        data = null;

        if (string.IsNullOrEmpty(encodedCode))
        {
            Debug.LogError("decodePassCode: encodedCode is null");
            return false;
        }

        // The code is used unchanged, so decoding the output of encodePassCode with the same type
        // puts the same user code back into the matching field.
        string code = encodedCode;

        data = new ForceTransitSchemeData();
        switch (transitType)
        {
            case TransitType.BROTHERAPPLY:
                data.initForBrotherApply(code);
                break;
            case TransitType.MULTIJOIN:
                data.initForMultiJoin(code);
                break;
            case TransitType.PUSHMULTICALL:
                data.initForPushMultiCall(code);
                break;
            // UNKNOWN and ARENAJOIN end here; false is returned, but data has already been set to
            // a new object whose type is UNKNOWN.
            default:
                Debug.LogError("decodePassCode: irregular transitType=" + transitType);
                return false;
        }
        return true;
    }

    /// <summary>
    /// Conditional removes calls to this method unless DEV_BUILD is defined where it is called.
    /// </summary>
    [Conditional("DEV_BUILD")]
    public void dumpTransitedRoute()
    {
        string dump = "<color=aqua>ForceTransitSchemeData dumpTransitedRoute-----------";
        foreach (string route in m_transitedRoute)
        {
            dump += "\n+--" + route;
        }
        dump += "</color>";
        Debug.Log(dump);
    }
}
