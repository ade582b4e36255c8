/*
 * Holds a non-empty code string together with its reward-code type, and can only be built through
 * decode. A caller attaches a status, title key and message key later through setResponseData. The
 * type is never checked against the code; decode stores whatever pair it is given.
 */
using UnityEngine;

public class RewardCodeSchemeData
{
    /// <summary>
    /// NONE shares the value 0 with UNKNOWN, so FRIEND_INVITED, CAMPAIGN and BROTHER_APPLY take 1,
    /// 2 and 3. A switch cannot have separate case labels for NONE and UNKNOWN.
    /// </summary>
    public enum REWARD_CODE_TYPE
    {
        UNKNOWN = 0,
        /// <summary>
        /// No reward code (the same as UNKNOWN).
        /// </summary>
        NONE = UNKNOWN,
        FRIEND_INVITED,
        CAMPAIGN,
        BROTHER_APPLY,
    }

    private REWARD_CODE_TYPE m_rewardCodeType = REWARD_CODE_TYPE.UNKNOWN;
    private string m_code = null;

    public string Code
    {
        get { return m_code; }
    }

    public REWARD_CODE_TYPE RewardCodeType
    {
        get { return m_rewardCodeType; }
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

    private RewardCodeSchemeData.ResultResponse m_resultResponse;
    public RewardCodeSchemeData.ResultResponse getResultResponse
    {
        get { return m_resultResponse; }
    }

    public void setResponseData(int status, string titleKey, string messageKey)
    {
        m_resultResponse = new RewardCodeSchemeData.ResultResponse(status, titleKey, messageKey);
    }

    private RewardCodeSchemeData() { }
    protected RewardCodeSchemeData(string code, REWARD_CODE_TYPE rcType)
    {
        m_code = code;
        m_rewardCodeType = rcType;
    }

    /// <summary>
    /// A null or empty code logs an error and returns false with data left null. Any other code,
    /// even whitespace only, yields true and an object holding the code and rcType as given.
    /// </summary>
    public static bool decode(string code, REWARD_CODE_TYPE rcType, out RewardCodeSchemeData data)
    {
        data = null;

        if (string.IsNullOrEmpty(code))
        {
            Debug.LogError("decode: code is null");
            return false;
        }

        data = new RewardCodeSchemeData(code, rcType);

        return (data != null);
    }
}
