/*
 * Maps server error codes to named conditions. Each check returns false for a null code and true
 * only on an exact, case-sensitive match.
 */
using UnityEngine;

public class APIAccessCheckError
{

    public APIAccessCheckError()
    {

    }

    public static bool IsPlayerDataBroken(string errorCode)
    {
        if (errorCode != null)
            if (errorCode.Equals("E-AL999")) return true;
        return false;
    }

    public static bool IsPlayerAlreadyTransfered(string errorCode)
    {
        if (errorCode != null)
            if (errorCode.Equals("E-AL99")) return true;
        return false;
    }

    public static bool IsPlayerLoginFail(string errorCode)
    {
        if (errorCode != null)
            if (errorCode.Equals("E-AL90")) return true;
        return false;
    }

    public static bool IsNotLatestUserDevice(string errorCode)
    {
        if (errorCode != null)
            if (errorCode.Equals("E-AL91")) return true;
        return false;
    }

    /// <summary>
    /// ガチャ終了メンテナンスのエラーコード
    /// </summary>
    public static bool CheckErrorCodeGachaEnd(string errorCode)
    {
        // SetDialog stores this result in gachaData.isDataReload for every dialog, so any other
        // code clears the flag.
        if(errorCode != null)
        {
            if(errorCode.Equals("E-GA05")) return true;
        }
        return false;
    }
}
