/*
 * Keeps a list of caught exceptions in PlayerPrefs under "errorList" as AES-encrypted JSON. Adding
 * an error reads, decrypts, appends to and rewrites the whole list. sendError is an iterator that
 * must run as a coroutine. It posts the decrypted list through an OAuth-wrapped WWW request and
 * clears the store when the reply's result is 1.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

public class NpErrorController:MonoBehaviour
{

    /// <summary>
    /// Serialized by JsonFx through its public fields, so renaming a field changes the stored and
    /// sent JSON.
    /// </summary>
    public class ErrorInfo
    {
        public string datetime;
        public string message;
        public string stacktrace;
    }

    public static void addError(Exception e)
    {
        // Read-modify-write of the whole list: each call re-serializes and re-encrypts every
        // stored error.
        List<ErrorInfo> errorList      = getErrorList();

        ErrorInfo errInfo              = new ErrorInfo();
        // Local time, formatted as text.
        errInfo.datetime               = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
        errInfo.message                = e.Message;
        errInfo.stacktrace             = e.StackTrace;

        errorList.Add(errInfo);

        string errJson                 = JsonWriter.Serialize(errorList);
        NpDebugLogController.Log("errJson:" + errJson);

        PlayerPrefs.SetString("errorList", NpAesController.EncryptRJ256(errJson));
    }

    public static void clearError()
    {
        // Leaves the key present, holding an empty string.
        PlayerPrefs.SetString("errorList", String.Empty);
    }

    public static List<ErrorInfo> getErrorList()
    {
        List<ErrorInfo> errList = new List<ErrorInfo>();

        string errJson          = NpAesController.DecryptRJ256(PlayerPrefs.GetString("errorList"));

        // Empty or null decrypted text yields an empty list rather than an exception.
        if (!string.IsNullOrEmpty(errJson))
        {
            ErrorInfo[] arrErrInfo  = JsonReader.Deserialize<ErrorInfo[]>(errJson);
            errList.AddRange(arrErrInfo);
        }

        return errList;
    }

    /// <summary>
    /// send error data
    /// </summary>
    public static IEnumerator sendError(){
        string url = NpAddrController.SEND_ERROR_API_URL;
        Dictionary<string, object> postData = new Dictionary<string,object>();
        // Sends the stored JSON as it is, not a list rebuilt from getErrorList.
        postData["error_json"] = NpAesController.DecryptRJ256(PlayerPrefs.GetString("errorList"));
        WWW www = NpOAuthController.WWWthroughOAuth(url, postData);
        yield return www;

        if (www.error != null){
            // An HTTP error ends the coroutine with an exception before the reply is parsed.
            throw new Exception(www.error);
        }

        NpDebugLogController.Log("www response:" + www.text);

        Dictionary<string, object> res = JsonReader.Deserialize<Dictionary<string, object>>(www.text);
        if (res.ContainsKey("result"))
        {
           NpDebugLogController.Log("result:" + res["result"]);

           // Only a result equal to 1 clears the stored list. Any other reply keeps the errors for
           // a later send.
           if ((int)res["result"] == 1){
                clearError();
           }
        }

        www.Dispose();
    }
}
