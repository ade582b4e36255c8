/*
 * Base for one API access. It holds the client component and the names of that component's success
 * and error methods, plus per-ID reserved clients that are notified as well. SetAccess stores the
 * names and points the end callback at the error one. A subclass calls SetCallbackForSuccess when
 * the call succeeds, which switches every end name to its success name. CallbackForClient then
 * closes the spinner and sends the chosen names through SendMessage, and Reset clears the
 * single-client state between calls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class APIAccessBase
{
    static public readonly int RETRY_LIMIT = 3;
    static public readonly string QUIT_BUTON_STR = "アプリを終了";

    /// <summary>
    /// Receives the end callback through SendMessage, so the callback names must be methods on this
    /// component's GameObject.
    /// </summary>
    protected Component	m_oClient;
    protected string	m_strCallbackForSuccess;
    protected string	m_strCallbackForError;
    /// <summary>
    /// The name actually sent by CallbackForClient; SetAccess sets it to the error name and only
    /// SetCallbackForSuccess replaces it with the success name.
    /// </summary>
    protected string	m_strCallbackForEnd;
    /// <summary>
    /// Incremented for each dialog shown by SetDialog and zeroed by SetCallbackForSuccess.
    /// </summary>
    int m_iRetryCnt;
    
    protected bool	m_hasDownloadingContent = false;

    /// <summary>
    /// Reserve maps keyed by access ID. SetReserve fills client, success and error, and the end map
    /// is filled only when SetCallbackForSuccess or SetCallbackForError copies into it.
    /// </summary>
    protected Dictionary<APIAccessId.ID, Component>	m_oReserveClient		= new Dictionary<APIAccessId.ID, Component>();
    protected Dictionary<APIAccessId.ID, string>	m_strReserveForSuccess	= new Dictionary<APIAccessId.ID, string>();
    protected Dictionary<APIAccessId.ID, string>	m_strReserveForError	= new Dictionary<APIAccessId.ID, string>();
    protected Dictionary<APIAccessId.ID, string>	m_strReserveForEnd		= new Dictionary<APIAccessId.ID, string>();


    public virtual void Reset()
    {
        // Checked before the fields are cleared, so a forced collection runs only when a client
        // had actually been set.
        bool isClientValid = (m_oClient != null);

        m_oClient = null;
        m_strCallbackForSuccess = null;
        m_strCallbackForError	= null;
        m_strCallbackForEnd		= null;
        m_hasDownloadingContent = false;

        if (isClientValid)
        {
            // Optimization GC.Collect
            if (!APIAgent.Instance.IsJsonGcOff)
            {
                System.GC.Collect();
            }
        }
    }

    public virtual void SetAccess(Component client, string strSuccessCB, string strErrorCB)
    {
        m_oClient				= client;
        m_strCallbackForSuccess	= strSuccessCB;
        m_strCallbackForError	= strErrorCB;

        SetCallbackForError();
    }


    /// <summary>
    /// A second call with the same ID replaces the earlier client and names for that ID.
    /// </summary>
    public void SetReserve(APIAccessId.ID id, Component client, string strSuccessCB, string strErrorCB)
    {
        m_oReserveClient[id]		= client;
        m_strReserveForSuccess[id]	= strSuccessCB;
        m_strReserveForError[id]	= strErrorCB;
    }


    protected void SetCallbackForSuccess()
    {
        m_iRetryCnt = 0;
        m_strCallbackForEnd = m_strCallbackForSuccess;
        // Every reserved ID gets its success name as its end name, overwriting the error name that
        // SetAccess copied in.
        foreach (APIAccessId.ID id in m_strReserveForSuccess.Keys)
        {
            m_strReserveForEnd[id] = m_strReserveForSuccess[id];
        }
    }


    protected void SetCallbackForError()
    {
        m_strCallbackForEnd = m_strCallbackForError;
        foreach (APIAccessId.ID id in m_strReserveForError.Keys)
        {
            m_strReserveForEnd[id] = m_strReserveForError[id];
        }
    }


    public virtual bool IsValid()
    {
        return false;
    }


    public virtual bool IsBlockUI()
    {
        return false;
    }


    public virtual IEnumerator Update()
    {
        return null;
    }

    /// <summary>
    /// ダウンロードが始まるかを通知するイベント. base.Update()をoverrideしているなら呼び出すこと.
    /// </summary>
    public void SetHasDownloadableContent(bool download)
    {
        m_hasDownloadingContent = download;
    }

    protected virtual void SetDialog(string strTitle, string strMess, string errorCode, System.Action<Dictionary<string, object>> act, bool isCloseBtnOn = true, bool isRetryBtn = false, bool isStoreBtn = false)
    {
        // Counts shown dialogs; a later success resets the count to 0.
        m_iRetryCnt++;


        // The message has the form "text|url". A second part switches to a help dialog whose
        // confirm button opens that URL and then invokes act. For example, "Try later|X" shows
        // "Try later" and opens X.
        string[] message = strMess.Split( '|' );

        var userData = new Dictionary<string,object>();

        userData.Add("Title",   strTitle);
        userData.Add("Message", message[0]);

        string dialogType = "ModalMessage";
        if ( message.Length > 1 )
        {
            userData.Add("ConfirmText", UIManager.LocalizeKey("HELP_BUTTON", "お問い合わせ"));
            var wnd = (UIWindow)UIManager.ShowModal("ModalMessage", userData,(cb)=>{
                Application.OpenURL(message[1]);
                act.Invoke(cb);
            },false);
            wnd.CloseOnOutsideTouch = false;
        }
        else
        {
            // Without a URL the confirm label is the retry or store text. The store case switches
            // to ModalUpdateMessage with LockClose set and closes the spinner first. With neither
            // flag, the modal keeps its default label.
            if (isRetryBtn)
            {
                userData.Add("ConfirmText", UIManager.LocalizeKey("RETRY_BTN", "リトライ"));
            }
            else if (isStoreBtn)
            {
                userData.Add("ConfirmText", UIManager.LocalizeKey("STORE_BTN", "ストアーへ"));
                userData.Add("LockClose", true);
                dialogType = "ModalUpdateMessage";
                UIManager.CloseOverlay("SpinnerBottomLeft");

            }
            var wndModal = (UIWindow)UIManager.ShowModal(dialogType, userData,act, false);
            wndModal.CloseOnOutsideTouch = false;
        }

        // ガチャ終了メンテナンスのための一時データ
        masterDataManager.Instance.gachaData.isDataReload = APIAccessCheckError.CheckErrorCodeGachaEnd(errorCode);

    }
    
    protected virtual void CallbackForClient()
    {
        UIManager.CloseOverlay("SpinnerBottomLeft");

        if(m_oClient != null && m_strCallbackForEnd != null)
        {
            // The main client gets an argument with ID 0 and no result.
            APIAccessCallbackArgument argument = new APIAccessCallbackArgument(0, null);
            m_oClient.SendMessage(m_strCallbackForEnd, argument);
        }

        // The keys are copied into a list because matching entries are removed inside the loop,
        // and removing them while enumerating the dictionary itself would throw.
        foreach (APIAccessId.ID id in new List<APIAccessId.ID>(m_strReserveForEnd.Keys))
        {
            if(m_oReserveClient.ContainsKey(id))
            {
                // Entries with a null client or a null end name stay in the maps. Dispatched ones
                // are removed, so each reserved client is notified once.
                if(m_oReserveClient[id] != null && m_strReserveForEnd[id] != null)
                {
                    m_oReserveClient[id	].SendMessage(m_strReserveForEnd[id]);
                    m_oReserveClient.Remove(id);
                    m_strReserveForEnd.Remove(id);
                }
            }
        }
    }

}

/// <summary>
/// Payload sent with the end callback: the access ID and the request result.
/// </summary>
public class APIAccessCallbackArgument : Object
{
    public APIAccessId.ID m_nId;
    public APIRequestResult m_oResult;

    public APIAccessCallbackArgument(APIAccessId.ID id, APIRequestResult result)
    {
        m_nId = id;
        m_oResult = result;
    }
}
