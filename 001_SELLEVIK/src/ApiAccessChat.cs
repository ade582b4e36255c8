/*
 * Sets up a chat API access: it resets state, stores callbacks and options, builds the online
 * request or marks a local success, and then marks the access ready and hands it to APIAgent.
 */
using UnityEngine;


public class APIAccessChat : APIAccess
{
    public void SetAccess(APIAccessId.ID id, Component client, string strSuccessCB, string strErrorCB, APIAccessParameter param, bool isRetry = false)
    {
        Reset();

        base.SetAccess(client, strSuccessCB, strErrorCB);

        m_nId = id;
        m_oParam = param;
        SetOption(m_nId);

        m_bIsOnline = APIAgent.Instance.IsOnline && !CheckOption(1);

        ApiTimer_Start();

        // With option 32 or 64 set, no request is built and the request is marked as a local
        // success instead.
        if( !CheckOption(32) && !CheckOption(64) )
        {
            APIAccessOnline.SetAccessRequest(m_oRequest, m_nId, m_oParam);
        }
        else
        {
            m_oRequest.SetSuccessForLocal();
        }

        m_bIsRetryForError = isRetry;

        ApiTimer_DisplayTime(APIAccess.TimerState.SET_ACCESS_REQUEST);

        m_bIsReady = true;
        APIAgent.Instance.StartAccess(this);
    }

}
