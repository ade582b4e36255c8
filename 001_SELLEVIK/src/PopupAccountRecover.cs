/*
 * Sends the text in m_entryCode as a SEND_ADDRESS_TRANSFER_CODE request, with Success and Error
 * passed by name as the callbacks. m_isLock is set in OnPush and cleared by whichever callback
 * runs, so presses in between are ignored. Success shows the PopupAccountRecoverClose modal and
 * hides this popup, while Error only releases the lock so the user can press again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupAccountRecover : UIWindow
{
    //----------------------------------------------------------------
    #region	event

    [SerializeField]
    private UILabel m_entryCode;

    private bool m_isLock = false;
    
	#endregion	//event

    //----------------------------------------------------------------
    //
    // OnPush
    //
    //----------------------------------------------------------------
    public void OnPush()
    {
        // Empty input returns before the lock is taken, so it never leaves the popup locked.
        if (m_entryCode.text.Length == 0)
            return;

        if (m_isLock)
            return;
        m_isLock = true;

        APIAccessParameter wParam   = new APIAccessParameter();
        // The entry text travels in m_oStrNewPlayerName, the same field PopupAccountEntry fills
        // for its request.
        wParam.m_oStrNewPlayerName  = m_entryCode.text;

        APIAgent.Instance.Access( APIAccessId.ID.SEND_ADDRESS_TRANSFER_CODE, this, "Success", "Error", wParam );
    }

    //----------------------------------------------------------------
    //
    // OnBack
    //
    //----------------------------------------------------------------
    override public void OnBack()
    {
    }


    //----------------------------------------------------------------
    //
    // Initialize
    //
    //----------------------------------------------------------------
    public override void Initialize( Dictionary<string, object> data, Action<Dictionary<string, object>> cb )
    {
        base.Initialize( data, cb );
    }

    //----------------------------------------------------------------
    //
    // Success
    //
    //----------------------------------------------------------------
    private void Success()
    {
        UIManager.ShowModal( "PopupAccountRecoverClose" );
        Hide();

        m_isLock = false;
    }

    //----------------------------------------------------------------
    //
    // Error
    //
    //----------------------------------------------------------------
    private void Error()
    {
        m_isLock = false;
    }
}
