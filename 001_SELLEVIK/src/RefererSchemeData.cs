/*
 * Wraps a parameter string in an object that can only be created through decode, and that only for
 * a non-empty string. A caller can attach a status, a title key and a message key later through
 * setResponseData and read them back through getResultResponse.
 */
using UnityEngine;

public class RefererSchemeData
{
    private string m_param = null;

    public string Param
    {
        get { return m_param; }
    }

    public struct ResultResponse
    {
        public int status;
        public string titleKey;
        public string messageKey;

        public ResultResponse(int _status, string _title, string _message)
        {
            status = _status;
            titleKey = _title;
            messageKey = _message;
        }
    }

    private RefererSchemeData.ResultResponse m_resultResponse;
    public RefererSchemeData.ResultResponse getResultResponse
    {
        get { return m_resultResponse; }
    }

    public void setResponseData(int status, string titleKey, string messageKey)
    {
        m_resultResponse = new RefererSchemeData.ResultResponse(status, titleKey, messageKey);
    }

    private RefererSchemeData() { }
    protected RefererSchemeData(string param)
    {
        m_param = param;
    }

    /// <summary>
    /// Logs an error and returns false, leaving data null, when param is null or empty. Otherwise
    /// data wraps param unchanged and the result is true, so callers should check the return value
    /// before using data.
    /// </summary>
    public static bool decode(string param, out RefererSchemeData data)
    {
        data = null;

        if (string.IsNullOrEmpty(param))
        {
            Debug.LogError("RefererSchemeData decode: code is null");
            return false;
        }

        data = new RefererSchemeData(param);

        return (data != null);
    }
}
